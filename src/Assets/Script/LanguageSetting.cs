/*
 * Switches the UI between Japanese and English by turning one group of objects on and its
 * counterpart off, covering stat-up texts, settings-screen texts and an image pair, and win-scene
 * texts. Start applies the stored language on load, and Push_LanguSetting stores a new choice
 * first and then applies it. Both paths go through ChangeLanguageSetting, which reads lange_set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSetting : MonoBehaviour
{
    [Header("ステータスアップTextの複数設定")]
    public List<GameObject> textJP_StatUP;
    public List<GameObject> textEN_StatUP;


    [Header("設定画面での表記を複数設定")]
    public List<GameObject> textJP_GameSetting;
    public List<GameObject> textEN_GameSetting;

    /// <summary>
    /// This pair is switched through its Image component's enabled flag rather than SetActive, so
    /// both objects stay active and each needs an Image.
    /// </summary>
    public GameObject imgJP_GS;
    public GameObject imgEN_GS;


    [Header("WinシーンのTextの複数設定")]
    public List<GameObject> textJP_WinScene;
    public List<GameObject> textEN_WinScene;

    
    //0→日本語
    //1→英語
    public int lange_set;

    void Start()
    {
        // The saved value has to be read before applying it, or the scene would show whatever
        // lange_set held in the Inspector.
        lange_set = GameSetting.Load_Language();
        ChangeLanguageSetting();
    }

    /// <summary>
    /// Saving comes before applying, so the stored choice matches the screen even if applying fails
    /// partway; e.g. num = 1 stores 1 and then shows every EN list.
    /// </summary>
    public void Push_LanguSetting(int num)
    {
        lange_set = num;
        GameSetting.Save_Language(lange_set);
        ChangeLanguageSetting();
    }


    private void ChangeLanguageSetting()
    {
        // Only 0 selects Japanese; every other value, including out-of-range ones, takes the
        // English branch.
        if(lange_set==0)
        {
            foreach(GameObject obj in textJP_StatUP)
            {
                obj.SetActive(true);
            }
            foreach(GameObject obj in textEN_StatUP)
            {
                obj.SetActive(false);
            }

            foreach(GameObject obj in textJP_GameSetting)
            {
                obj.SetActive(true);
            }
            foreach(GameObject obj in textEN_GameSetting)
            {
                obj.SetActive(false);
            }
            imgJP_GS.GetComponent<Image>().enabled = true;
            imgEN_GS.GetComponent<Image>().enabled = false;


            foreach(GameObject obj in textJP_WinScene)
            {
                obj.SetActive(true);
            }
            foreach(GameObject obj in textEN_WinScene)
            {
                obj.SetActive(false);
            }
        }
        else
        {
            foreach(GameObject obj in textJP_StatUP)
            {
                obj.SetActive(false);
            }
            foreach(GameObject obj in textEN_StatUP)
            {
                obj.SetActive(true);
            }

            foreach(GameObject obj in textJP_GameSetting)
            {
                obj.SetActive(false);
            }
            foreach(GameObject obj in textEN_GameSetting)
            {
                obj.SetActive(true);
            }

            imgJP_GS.GetComponent<Image>().enabled = false;
            imgEN_GS.GetComponent<Image>().enabled = true;


            foreach(GameObject obj in textJP_WinScene)
            {
                obj.SetActive(false);
            }
            foreach(GameObject obj in textEN_WinScene)
            {
                obj.SetActive(true);
            }




        }
    }


}
