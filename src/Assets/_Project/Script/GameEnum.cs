//ゲーム内で使う列挙型

//CPUの難易度
public enum DifficultyNum
{
    easy,
    normal,
    hard
}

//セッティングモーダルから始めたかどうか
public enum result_SettingIsON
{
    first
}

//マップの大きさ
public enum HexSizeType
{
    small,
    medium,
    huge
}

//プレイヤー番号
public enum ThisGamePlayerNum
{
    player1,
    player2,
    player3,
    player4
}

//ミニコントローラーの画像(プレイヤーごとに3枚)
public enum MiniChrController_Anim_state
{
    pushButton_Right,
    pushButton_left,
    pushButton_ChrSort
}

//降ってくるアイテムの種類
public enum GenerateItemNumber
{
    /// <summary>
    /// The order matters if these values are given to MapGenerator.GenerateItem, which adds them to
    /// BLOCK_REVERSE: reverse, skip and BubleBonus give BLOCK_REVERSE, BLOCK_SKIP and BLOCK_DOUBLE.
    /// </summary>
    reverse,
    skip,
    BubleBonus
}
