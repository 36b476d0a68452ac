/*
 * Plays sound sources that are assigned from outside, with one method per sound; each method calls
 * Play on its field.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    //設定変更のボイス 0-2:人数 3-5:マップ 6-8:クリアスコア 9-11:難易度
    public CriAtomSource[] se_SettingChange;
    public CriAtomSource se_Rot;
    public CriAtomSource se_Sort;
    public CriAtomSource se_isGoal;
    public CriAtomSource se_ScoreUpdate;
    public CriAtomSource se_Win;
    public CriAtomSource se_Lose;

    public void SE_SettingChange(int n)
    {
        // n must be in the range 0 to 11 for the twelve voices that Scenes fills. Any other value
        // throws IndexOutOfRangeException.
        se_SettingChange[n].Play();
    }

    public void SE_Rot()
    {
        se_Rot.Play();
    }

    public void SE_Sort()
    {
        se_Sort.Play();
    }

    public void SE_isGoal()
    {
        se_isGoal.Play();
    }

    public void SE_ScoreUpdate()
    {
        se_ScoreUpdate.Play();
    }

    public void SE_Win()
    {
        se_Win.Play();
    }

    public void SE_Lose()
    {
        se_Lose.Play();
    }
}
