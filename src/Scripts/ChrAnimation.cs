/*
 * Caches Animator components for the avatars, levers and buttons by index, which ChrAnim_Setup
 * must do before any other call. The other methods set bool parameters on those animators by
 * player index for pushes, sudden-death state and win or lose poses.
 */
using UnityEngine;

public class ChrAnimation : MonoBehaviour
{
    //キャラアバター
    public GameObject[] chrAvatar;
    //レバーアニメーション
    public GameObject[] chrLever;
    //押すアニメ
    public GameObject[] chrButton;

    //それぞれのアニメーター
    private Animator[] chrAnim;
    private Animator[] leverAnim;
    private Animator[] buttonAnim;

    //それぞれの動きに対する変数
    private const string key_isWin = "isWin";
    private const string key_isLose = "isLose";
    private const string key_isPushR = "isPushR";
    private const string key_isPuchL = "isPushL";
    private const string key_isIdle = "isIdle";
    private const string key_isSuddenDeath = "isSD";
    private const string key_isLever = "isLever";
    private const string key_isLeverButton = "isLeverButton";

    public void ChrAnim_Setup()
    {
        // Each animator array matches the length of its inspector array, so index i refers to the
        // same player's object.
        chrAnim = new Animator[chrAvatar.Length];
        leverAnim = new Animator[chrLever.Length];
        buttonAnim = new Animator[chrButton.Length];


        for (int i = 0; i < chrAvatar.Length; ++i)
        {
            chrAnim[i] = chrAvatar[i].GetComponent<Animator>();
        }

        for(int i = 0; i < chrLever.Length; ++i)
        {
            leverAnim[i] = chrLever[i].GetComponent<Animator>();
        }

        for(int i = 0; i < chrButton.Length; ++i)
        {
            buttonAnim[i] = chrButton[i].GetComponent<Animator>();
        }
    }

    /// <summary>
    /// ブロック押したときのアニメーション
    /// </summary>
    /// <param name="pl">誰が押したか</param>
    /// <param name="isR">右も左も同じアニメなのでTrueかFalseでアニメ選択</param>
    public void PushAnyButton(int pl, bool isR)
    {

        // A right push drives the button animator and a left push drives the lever animator; both
        // also set a flag on the avatar. Nothing here sets these flags back to false.
        if(isR)
        {
            chrAnim[pl].SetBool(key_isPushR, true);
            buttonAnim[pl].SetBool(key_isLeverButton, true);
        }
        else
        {
            chrAnim[pl].SetBool(key_isPuchL, true);
            leverAnim[pl].SetBool(key_isLever, true);
        }
    }

    /// <summary>
    /// 長押しによるサドンデス中に反応する
    /// </summary>
    /// <param name="pl_isSD">上から順番にBool値で格納</param>
    public void SuddenDeathPlayers(bool[] pl_isSD)
    {
        // Player i ends up either idle or in sudden death; for example, {true, false} sets isSD on
        // player 0 and isIdle on player 1.
        for(int i = 0; i < pl_isSD.Length; ++i)
        {
            chrAnim[i].SetBool(key_isIdle, !pl_isSD[i]);
            chrAnim[i].SetBool(key_isSuddenDeath, pl_isSD[i]);
        }
    }

    /// <summary>
    /// ポーズに反応する
    /// </summary>
    /// <param name="winPL">ゴールした人</param>
    /// <param name="plnum">人数</param>
    public void Pose_Win_Lose(int winPL, int plnum)
    {
        // Only the first plnum avatars get a pose; a winPL outside 0 to plnum-1 makes every one of
        // them lose.
        for(int i = 0; i < plnum; ++i)
        {
            if(i == winPL)
            {
                chrAnim[i].SetBool(key_isWin, true);
                continue;
            }
            chrAnim[i].SetBool(key_isLose, true);
        }
    }

    /// <summary>
    /// Has no body, so calling it does nothing.
    /// </summary>
    public void AnimTest()
    {

    }
}
