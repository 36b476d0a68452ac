/*
 * Stores the language, the four game settings and a flag in PlayerPrefs under fixed keys. Every
 * Save writes at once through PlayerPrefs.Save. Every Load uses GetInt without a default, so a key
 * that was never saved reads as 0.
 */
using UnityEngine;

/// <summary>
/// 設定の保存と読み込み
/// </summary>
public static class GameSetting
{
    //0→日本語
    //1→英語
    public static void Save_Language(int num)
    {
        PlayerPrefs.SetInt("Language", num);
        PlayerPrefs.Save();
    }

    public static int Load_Language()
    {
        // Returns 0 until a language has been saved, which selects Japanese under the numbering
        // above.
        return PlayerPrefs.GetInt("Language");
    }

    //保存されていないときは0 (GameManager側で標準値になる)
    public static void Save_Setting(int pl_num, int hexSize, int clearScore, int difficultyNum)
    {
        PlayerPrefs.SetInt("PL_Num", pl_num);
        PlayerPrefs.SetInt("HexSize", hexSize);
        PlayerPrefs.SetInt("ClearScore", clearScore);
        PlayerPrefs.SetInt("Difficulty", difficultyNum);
        PlayerPrefs.Save();
    }

    public static int[] Load_Setting()
    {
        // The element order matches Save_Setting's parameters: [0] PL_Num, [1] HexSize, [2]
        // ClearScore, [3] Difficulty.
        return new int[] { PlayerPrefs.GetInt("PL_Num"), PlayerPrefs.GetInt("HexSize"), PlayerPrefs.GetInt("ClearScore"), PlayerPrefs.GetInt("Difficulty") };
    }

    //セッティングモーダルから始めたかどうか
    public static void Save_ChangeSetting_isON(int num)
    {
        PlayerPrefs.SetInt("ChangeSetting_isON", num);
        PlayerPrefs.Save();
    }

    public static int Load_ChangeSetting_isON()
    {
        return PlayerPrefs.GetInt("ChangeSetting_isON");
    }
}
