/*
 * Controls a set of CRI Atom sources, one per child of musicParent, collected into musicFiles at
 * Start. Start also attaches faders, sets 500 attack and release envelopes, stops and loops each
 * source, and snapshots every volume into listVol. Muting sets every source to 0 while listVol
 * keeps the levels to restore. Play, pause and restart act on the source at musicNumber, which
 * Music_Play sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class CriMusicManager : MonoBehaviour
{
    public List<GameObject> musicFiles = new List<GameObject>();
    /// <summary>
    /// Volumes in the same order as musicFiles; restoring relies on that alignment.
    /// </summary>
    private List<float> listVol = new List<float>();
    
    //子オブジェクトのパス("musicParent/***")
    [SerializeField]
    private GameObject musicParent;
    public int musicNumber;
    public bool isMusicPause;
    public float musicVolume;
    public bool isMusicMute;

    // Start is called before the first frame update
    void Start()
    {
        // The list must be filled first, since the fader setup and the volume snapshot both
        // iterate musicFiles.
        GetChildList_ChildName();
        Music_AttachFader();

        SaveSetting_ListVol();
        isMusicPause = false;
        isMusicMute = false;
    }

    /// <summary>
    /// CRI楽曲を再生するのに必要
    /// </summary>
    public void Music_AttachFader()
    {
        foreach (var item in musicFiles)
        {
            // The component is fetched by its type name and cast.
            CriAtomSource criAtom = (CriAtomSource)item.GetComponent("CriAtomSource");

            criAtom.player.AttachFader();
            criAtom.player.ResetFaderParameters();
            criAtom.Stop();

            criAtom.player.SetEnvelopeAttackTime(500);
            criAtom.player.SetEnvelopeReleaseTime(500);
            criAtom.loop = true;

        }
    }

    private void SaveSetting_ListVol()
    {
        // Cleared first so each entry stays at the same index as its source.
        listVol.Clear();

        foreach (var item in musicFiles)
        {
            CriAtomSource criAtom = (CriAtomSource)item.GetComponent("CriAtomSource");
            listVol.Add(criAtom.volume);

        }
    }

    /// <summary>
    /// セーブのデータを引っ張り出して、曲の設定をする
    /// 起動時に引っ張り出す用
    /// </summary>
    /// <param name="isMute">ムートのオンオフ</param>
    public void Music_LoadSetting_Mute(bool isMute)
    {
        if(isMute)
        {
            //セーブデータでムートがオンの場合は
            //ムート状態にする
            isMusicMute = isMute;
            foreach (var item in musicFiles)
            {
                CriAtomSource criAtom = (CriAtomSource)item.GetComponent("CriAtomSource");
                criAtom.volume = 0;
            }
        }
        else
        {
            isMusicMute = false;
            int count = 0;
            foreach (var item in musicFiles)
            {
                CriAtomSource criAtom = (CriAtomSource)item.GetComponent("CriAtomSource");
                // Needs one listVol entry per source, as filled at Start.
                criAtom.volume = listVol[count];

                ++count;
            }
        }
    }

    public void Music_MuteSetting()
    {
        // Toggles mute: muted restores the saved levels, unmuted zeroes every source.
        if(isMusicMute)
        {
            isMusicMute = false;
            int count = 0;
            foreach (var item in musicFiles)
            {
                CriAtomSource criAtom = (CriAtomSource)item.GetComponent("CriAtomSource");
                criAtom.volume = listVol[count];

                ++count;
            }
        }
        else
        {
            isMusicMute = true;
            foreach (var item in musicFiles)
            {
                CriAtomSource criAtom = (CriAtomSource)item.GetComponent("CriAtomSource");
                criAtom.volume = 0;
            }
        }
    }

    /// <summary>
    /// 曲の音量を変更する時に
    /// </summary>
    /// <param name="vol">変更したスライダーの値</param>
    public void Music_ChangeVolume(float vol)
    {
        musicVolume = vol;
        foreach (var item in musicFiles)
        {
            CriAtomSource criAtom = (CriAtomSource)item.GetComponent("CriAtomSource");
            criAtom.volume = vol;
        }

        // The snapshot is taken after the write so listVol holds vol. If muted, the sources then
        // drop back to 0; for example, a slider at 0.7 while muted gives listVol 0.7 and sources
        // 0.
        SaveSetting_ListVol();
        //ムート中は音量を覚えたまま0に戻す
        if (isMusicMute) Music_LoadSetting_Mute(true);
    }

    public void Music_Pause()
    {
        // Toggles both the flag and the pause state, for the current track only.
        CriAtomSource criAtom = (CriAtomSource)musicFiles[musicNumber].GetComponent("CriAtomSource");
        if (isMusicPause)
        {
            isMusicPause = !isMusicPause;
            criAtom.Pause(false);
        }
        else
        {
            isMusicPause = !isMusicPause;
            criAtom.Pause(true);
        }
    }

    /// <summary>
    /// ポーズシーンに移る際の処理
    /// </summary>
    /// <param name="isPause">ポーズ中かどうか</param>
    public void Music_Pause_Check(bool isPause)
    {
        CriAtomSource criAtom = (CriAtomSource)musicFiles[musicNumber].GetComponent("CriAtomSource");
        // Assigns the flag directly rather than toggling, so it follows the caller's state.
        isMusicPause = isPause;
        criAtom.Pause(isPause);
    }

    public void Music_Random_Play()
    {
        // The int overload excludes Count, so any index from 0 to Count-1 can be picked.
        int random_number = Random.Range(0, musicFiles.Count);
        Music_Play(random_number);
    }


    public void Music_Play(int num)
    {
        //他のファイルの曲を先に止める
        foreach (var item in musicFiles)
        {
            CriAtomSource otherCAtom = (CriAtomSource)item.GetComponent("CriAtomSource");
            otherCAtom.Stop();
        }

        //指定した引数が、リストのサイズよりも大きいエラー回避
        if (num < musicFiles.Count)
        {
            musicNumber = num;
            CriAtomSource nowCAtom = (CriAtomSource)musicFiles[musicNumber].GetComponent("CriAtomSource");
            nowCAtom.Play();
        }
        else
        {
            Debug.Log("指定した曲のファイル番号が大きすぎる");
        }
    }

    /// <summary>
    /// 起動中の曲を止める
    /// </summary>
    public void Music_Stop()
    {
        foreach (var item in musicFiles)
        {
            CriAtomSource playCAtom = (CriAtomSource)item.GetComponent("CriAtomSource");
            playCAtom.Stop();
        }
    }
    /// <summary>
    /// ポーズシーンから戻った際に
    /// 曲を再びスタートさせる場合
    /// </summary>
    public void Music_ReStart()
    {
        // Uses musicNumber from the last successful Music_Play.
        CriAtomSource playCAtom = (CriAtomSource)musicFiles[musicNumber].GetComponent("CriAtomSource");
        playCAtom.Play();
    }

    /// <summary>
    /// Hierarchy上で置いたファイル名を取得して、
    /// musicFilesに格納する
    /// </summary>
    void GetChildList_ChildName()
    {
        // Sibling order in the hierarchy sets each track's index.
        foreach (Transform child in musicParent.transform)
        {
            GameObject childObject = child.gameObject;
            musicFiles.Add(childObject);
        }
    }


}
