/*
 * Reads the saved language, syncs two toggles and a pair of texts to it, and writes the value
 * straight back. It then hides the first-setting panel and schedules the scene change. Because
 * Start always calls GameStart, the change is scheduled without waiting for input. The toggle
 * handlers keep exactly one language selected and save each change.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadManager : MonoBehaviour
{
    public GameObject panelFirstSetting;
    public Toggle toggleJp, toggleEn;

    public GameObject textJp, textEn;

    int num_syokai;

    int language_select;


    // Start is called before the first frame update
    void Start()
    {
        
        language_select=GameSetting.Load_Language();
        SetToggle(language_select);
        SetTextLanguage(language_select);

        // Writes the loaded value back unchanged, so storage holds an explicit language after this
        // scene runs.
        GameSetting.Save_Language(language_select);
        
        panelFirstSetting.SetActive(false);
        GameStart();

    }

    private void SetToggle(int num)
    {
        if(num==0)
        {
           toggleJp.isOn = true;
           toggleEn.isOn = false; 
        }
        else
        {
           toggleJp.isOn = false;
           toggleEn.isOn = true; 
        }
    }

    private void SetTextLanguage(int num)
    {
        if(num==0)
        {
            textJp.SetActive(true);
            textEn.SetActive(false);
        }
        else
        {
            textJp.SetActive(false);
            textEn.SetActive(true);
        }
    }

    /// <summary>
    /// If the JP toggle was switched off, EN is forced on and 1 is chosen, so turning off one
    /// language never leaves neither selected.
    /// </summary>
    public void PushToggleJP()
    {
        if(toggleJp.isOn == true)
        {
            toggleEn.isOn = false;
            language_select=0;
            SetTextLanguage(language_select);

            GameSetting.Save_Language(language_select);
        }
        else
        {
            toggleEn.isOn = true;
            language_select=1;
            SetTextLanguage(language_select);

            GameSetting.Save_Language(language_select);
        }
    }


    /// <summary>
    /// Mirror of PushToggleJP: turning EN off forces JP on and selects 0.
    /// </summary>
    public void PushToggleEN()
    {
        if(toggleEn.isOn == true)
        {
            toggleJp.isOn = false;
            language_select=1;
            SetTextLanguage(language_select);
            GameSetting.Save_Language(language_select);
        }
        else
        {
            toggleJp.isOn = true;
            language_select=0;
            SetTextLanguage(language_select);
            GameSetting.Save_Language(language_select);
        }
    }


    public void Push_GameStart()
    {
        GameStart();
    }


    private void GameStart()
    {
        // DOTween's DelayedCall runs the callback after 0.1 seconds rather than loading the scene
        // in the same frame.
        DOVirtual.DelayedCall(0.1f,() =>
        {
           LoadTitle(); 
        });

    }
    /// <summary>
    /// タイトルに遷移する
    /// </summary>
    private void LoadTitle()
    {
        LoadScene.Load_GameMain();
    }
}
