/*
 * Runs a turn-based hex-tile game in Unity: it loads, shows and saves the pre-game settings,
 * builds the board through MapGenerator, CameraManager and ChrAnimation, and then drives each
 * turn. A turn rotates a tile panel in 60-degree steps tracked by nowDir, then sorts through
 * MapGenerator.Sort_Check; after that, GoalChecker checks for a winner, raises the clear line on
 * ties, moves pl_turn with the skip and reverse state, and drops new blocks and items. Seat 0
 * plays through buttons enabled in TurnMoving_Update. Every other seat runs CPU_Routine, which
 * picks a direction with CPU_ChoiceDir. CPU_ChoiceDir simulates sorts through ScoreAfter, which
 * returns the freshly zeroed _pl_score_Check array that ScoreCheck_Update adds to.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    // プレハブなどをインスペクターから代入します。
    public GameObject cameraManager;
    public GameObject image_background;
    public GameObject panelHexTile;
    /// <summary>
    /// Game_Setup reads MAX_PL_NUM entries from this array, so four score texts, each with an
    /// Animator, are needed even in smaller games.
    /// </summary>
    public GameObject[] text_PL_Score;
    public GameObject text_ClearScore;
    public GameObject panelGameEnd;
    public GameObject textGameWinner;
    public GameObject Image_isSuddenDeath;
    public GameObject image_isReverse;
    public GameObject particleParent;
    public GameObject buttonSorting;
    public GameObject buttonRotR;
    public GameObject buttonRotL;
    /// <summary>
    /// Indexed as pl_turn * 3 + a MiniChrController_Anim_state value, so each seat owns three
    /// consecutive entries.
    /// </summary>
    public GameObject[] buttonMiniChr_Controll;
    /// <summary>
    /// Only the player1 and player2 entries are used: the first is shown on seat 0's turn and the
    /// second on any other seat's turn.
    /// </summary>
    public GameObject[] Image_XXTurn;
    public GameObject buttonNewGame;
    /// <summary>
    /// Indexed by player number up to pl_num; Process_GameEnd shows exactly one of emo_win or
    /// emo_lose for each player.
    /// </summary>
    public GameObject[] emo_win;
    public GameObject[] emo_lose;
    public GameObject soundManager;
    public GameObject criManager;

    // ゲームの状態など
    public int hexSize;
    /// <summary>
    /// Kept at 2, 3 or 4; View_SetteingImage replaces any other value with 4.
    /// </summary>
    public int pl_num;
    /// <summary>
    /// Size of the score text and animator arrays, independent of pl_num, so seats that are not
    /// playing still get a "--" label.
    /// </summary>
    private const int MAX_PL_NUM = 4;
    /// <summary>
    /// Index of the acting player, from 0 to pl_num - 1; seat 0 (player1) is the one driven by
    /// buttons, every other seat by the CPU.
    /// </summary>
    public int pl_turn;
    public GameObject turnImage;
    /// <summary>
    /// Value of nowDir at the last sort; a sort is not offered while nowDir still equals it, and
    /// the CPU excludes the matching direction.
    /// </summary>
    public int backDir;
    /// <summary>
    /// Tile rotation in steps of 60 degrees, from 0 to 5; a right turn adds 5 (one step back) and a
    /// left turn adds 1, both mod 6.
    /// </summary>
    public int nowDir;
    public GameObject turnData;
    public bool isSuddenDeath;
    public bool isReverse;
    /// <summary>
    /// Set by Status_Skip_Update and cleared when the turn advances; skipCount makes the next
    /// advance move 2 * skipCount seats instead of one.
    /// </summary>
    public bool isSkip;
    public int skipCount;
    public int[] pl_score;
    /// <summary>
    /// Current winning line; Check_GameEnd raises it above clearScore_def on a tie, which switches
    /// on sudden death.
    /// </summary>
    public int clearScore;
    /// <summary>
    /// Clear score chosen in settings; it is not raised by ties, so it is the value saved on quit.
    /// </summary>
    public int clearScore_def;
    /// <summary>
    /// Winner's index, written by Check_GameEnd only when a single player leads at or above the
    /// line.
    /// </summary>
    private int clearPLnumber;

    /// <summary>
    /// Tween and wait durations in seconds, all reset by Game_Setup.
    /// </summary>
    public float rotTime;
    public float fallTime;
    public float flyEffect_time;
    public float cpu_Interval;

    /// <summary>
    /// Percent chances out of 100, each drawn separately once per turn in ItemGenerator.
    /// </summary>
    public int generateProbability_reverse;
    public int generateProbability_skip;
    public int generateProbability_double;

    public int difficultyNum;

    // 外部Transformの値格納
    private RectTransform tileTran;
    private Text[] textScore;
    private Animator[] textScoreAnim;   //スコア加算時、テキストエフェクトを発生させる
    private RectTransform turnImgTran;
    private Text textClearScoreview;
    private Animator textClearScore_Anim;

    //初期設定の値格納
    public GameObject panelStartSetting;
    //Pl_number
    public GameObject[] Image_PL_Number;
    //hexSize
    public GameObject[] Image_HexSize;
    //Clear_Score
    public GameObject[] Image_ClearScore;
    //Difficulty
    public GameObject[] Image_Difficulty;

    //シミュレーション用スコア
    public int[] _pl_score_Check;
    /// <summary>
    /// Panel rotation at nowDir 0; TileRot_Coroutine adds 60 degrees per step to this z angle.
    /// </summary>
    private Vector3 tileDeg_initial = new Vector3(0, 0, 270f);

    // セッティング設定を保存
    private void OnApplicationQuit()
    {
        // Storing the "first" flag makes Start show the settings panel again on the next launch.
        GameSetting.Save_ChangeSetting_isON((int)result_SettingIsON.first);
        // clearScore_def is saved instead of clearScore, so a line raised by a tie does not carry
        // over to the next launch.
        GameSetting.Save_Setting(pl_num, hexSize, clearScore_def, difficultyNum);
    }

    // セッティング読み込み
    private void Load_GameSetting()
    {
        // Load_Setting's array holds player count, hex size, clear score and difficulty at indices
        // 0 to 3; the clear score seeds both the live line and its default.
        int[] stt = GameSetting.Load_Setting();
        pl_num = stt[0];
        hexSize = stt[1];
        clearScore = stt[2];
        clearScore_def = stt[2];
        difficultyNum = stt[3];
    }

    // セッティング情報反映
    private void View_SetteingImage()
    {
        //PL_number
        switch (pl_num)
        {
            // Each setting group lights exactly one of its three images. A value outside the known
            // options lights the default image and is overwritten: 4 players, size 8, score 6,
            // easy.
            case 2:
                Image_PL_Number[0].GetComponent<Image>().enabled = true;
                Image_PL_Number[1].GetComponent<Image>().enabled = false;
                Image_PL_Number[2].GetComponent<Image>().enabled = false;
                break;
            case 3:
                Image_PL_Number[0].GetComponent<Image>().enabled = false;
                Image_PL_Number[1].GetComponent<Image>().enabled = true;
                Image_PL_Number[2].GetComponent<Image>().enabled = false;
                break;
            case 4:
                Image_PL_Number[0].GetComponent<Image>().enabled = false;
                Image_PL_Number[1].GetComponent<Image>().enabled = false;
                Image_PL_Number[2].GetComponent<Image>().enabled = true;
                break;
            // Any count other than 2, 3 or 4 is replaced with 4, and the final Save_Setting stores
            // the correction.
            default:
                Image_PL_Number[0].GetComponent<Image>().enabled = false;
                Image_PL_Number[1].GetComponent<Image>().enabled = false;
                Image_PL_Number[2].GetComponent<Image>().enabled = true;
                pl_num = 4;
                break;
        }

        //hexSize
        switch (hexSize)
        {
            case 6:
                Image_HexSize[0].GetComponent<Image>().enabled = true;
                Image_HexSize[1].GetComponent<Image>().enabled = false;
                Image_HexSize[2].GetComponent<Image>().enabled = false;
                break;
            case 8:
                Image_HexSize[0].GetComponent<Image>().enabled = false;
                Image_HexSize[1].GetComponent<Image>().enabled = true;
                Image_HexSize[2].GetComponent<Image>().enabled = false;
                break;
            case 10:
                Image_HexSize[0].GetComponent<Image>().enabled = false;
                Image_HexSize[1].GetComponent<Image>().enabled = false;
                Image_HexSize[2].GetComponent<Image>().enabled = true;
                break;
            // Any size other than 6, 8 or 10 falls back to 8.
            default:
                Image_HexSize[0].GetComponent<Image>().enabled = false;
                Image_HexSize[1].GetComponent<Image>().enabled = true;
                Image_HexSize[2].GetComponent<Image>().enabled = false;
                hexSize = 8;
                break;
        }

        //ClearScore
        switch (clearScore)
        {
            case 3:
                Image_ClearScore[0].GetComponent<Image>().enabled = true;
                Image_ClearScore[1].GetComponent<Image>().enabled = false;
                Image_ClearScore[2].GetComponent<Image>().enabled = false;
                break;
            case 6:
                Image_ClearScore[0].GetComponent<Image>().enabled = false;
                Image_ClearScore[1].GetComponent<Image>().enabled = true;
                Image_ClearScore[2].GetComponent<Image>().enabled = false;
                break;
            case 12:
                Image_ClearScore[0].GetComponent<Image>().enabled = false;
                Image_ClearScore[1].GetComponent<Image>().enabled = false;
                Image_ClearScore[2].GetComponent<Image>().enabled = true;
                break;
            // Both the live line and its default are reset to 6, so they stay equal after a
            // correction.
            default:
                Image_ClearScore[0].GetComponent<Image>().enabled = false;
                Image_ClearScore[1].GetComponent<Image>().enabled = true;
                Image_ClearScore[2].GetComponent<Image>().enabled = false;
                clearScore = 6;
                clearScore_def = 6;
                break;
        }

        //Difficulty
        switch (difficultyNum)
        {
            case (int)DifficultyNum.easy:
                Image_Difficulty[0].GetComponent<Image>().enabled = true;
                Image_Difficulty[1].GetComponent<Image>().enabled = false;
                Image_Difficulty[2].GetComponent<Image>().enabled = false;
                break;
            case (int)DifficultyNum.normal:
                Image_Difficulty[0].GetComponent<Image>().enabled = false;
                Image_Difficulty[1].GetComponent<Image>().enabled = true;
                Image_Difficulty[2].GetComponent<Image>().enabled = false;
                break;
            case (int)DifficultyNum.hard:
                Image_Difficulty[0].GetComponent<Image>().enabled = false;
                Image_Difficulty[1].GetComponent<Image>().enabled = false;
                Image_Difficulty[2].GetComponent<Image>().enabled = true;
                break;
            // Any unknown difficulty falls back to easy.
            default:
                Image_Difficulty[0].GetComponent<Image>().enabled = true;
                Image_Difficulty[1].GetComponent<Image>().enabled = false;
                Image_Difficulty[2].GetComponent<Image>().enabled = false;
                difficultyNum = (int)DifficultyNum.easy;
                break;
        }

        // Saves right away, so every ChoiceImage_* call persists the choice and any correction
        // made above.
        GameSetting.Save_Setting(pl_num, hexSize, clearScore, difficultyNum);
    }

    /// <summary>
    /// Plays one of three sounds (0 to 2) only when the count really changes, then stores the value
    /// and redraws; an unsupported value ends up as 4 via View_SetteingImage.
    /// </summary>
    public void ChoiceImage_plnum(int plnm)
    {
        if (pl_num != plnm)
        {
            SoundManager sm = soundManager.GetComponent<SoundManager>();
            if (plnm == 2)
            {
                sm.SE_SettingChange(0);
            }
            else if (plnm == 3)
            {
                sm.SE_SettingChange(1);
            }
            else if (plnm == 4)
            {
                sm.SE_SettingChange(2);
            }
        }
        pl_num = plnm;
        View_SetteingImage();
    }

    /// <summary>
    /// Same pattern as ChoiceImage_plnum, with sounds 3 to 5 for sizes 6, 8 and 10.
    /// </summary>
    public void ChoiceImage_hxsiz(int sz)
    {
        if (hexSize != sz)
        {
            SoundManager sm = soundManager.GetComponent<SoundManager>();
            if (sz == 6)
            {
                sm.SE_SettingChange(3);
            }
            else if (sz == 8)
            {
                sm.SE_SettingChange(4);
            }
            else if (sz == 10)
            {
                sm.SE_SettingChange(5);
            }
        }
        hexSize = sz;
        View_SetteingImage();
    }

    /// <summary>
    /// Sounds 6 to 8 map to scores 3, 6 and 12; both clearScore and clearScore_def take the new
    /// value so the next game starts from it.
    /// </summary>
    public void ChoiceImage_clscr(int clscr)
    {
        if (clearScore != clscr)
        {
            SoundManager sm = soundManager.GetComponent<SoundManager>();
            if (clscr == 3)
            {
                sm.SE_SettingChange(6);
            }
            else if (clscr == 6)
            {
                sm.SE_SettingChange(7);
            }
            else if (clscr == 12)
            {
                sm.SE_SettingChange(8);
            }
        }
        clearScore = clscr;
        clearScore_def = clscr;
        View_SetteingImage();
    }

    /// <summary>
    /// Sounds 9 to 11 map to easy, normal and hard.
    /// </summary>
    public void ChoiceImage_df(int df)
    {
        if (difficultyNum != df)
        {
            SoundManager sm = soundManager.GetComponent<SoundManager>();
            if (df == (int)DifficultyNum.easy)
            {
                sm.SE_SettingChange(9);
            }
            else if (df == (int)DifficultyNum.normal)
            {
                sm.SE_SettingChange(10);
            }
            else if (df == (int)DifficultyNum.hard)
            {
                sm.SE_SettingChange(11);
            }
        }
        difficultyNum = df;
        View_SetteingImage();
    }

    public void Push_GameStartButton()
    {
        bool activeAds = false;
        GameObject adManager = GameObject.Find("ADS");
        if (adManager != null) activeAds = true;
        // Hiding the panel before Game_Setup makes the board visible as soon as it is built.
        panelStartSetting.SetActive(false);
        Game_Setup();
    }

    void Start()
    {
        // These objects are looked up by name at start, replacing any inspector value; the
        // settings sounds and the turn coroutines all read soundManager.
        soundManager = GameObject.Find("SoundManager");
        criManager = GameObject.Find("CRI");

        // UI setup runs before the settings are loaded and drawn.
        UIManager ui = GetComponent<UIManager>();
        ui.UI_Setup();

        //汎用セッティングデータの読み込み
        Load_GameSetting();

        //読み込んだデータをセッティング初期画像に反映
        View_SetteingImage();

        //ゲーム終了モーダル非表示
        panelGameEnd.SetActive(false);

        //セッティング情報が保存されていないとき　&& 一度もセッティングモーダルから初めていない場所は「0」が格納されている
        if (GameSetting.Load_ChangeSetting_isON() == (int)result_SettingIsON.first)
        {
            //ゲーム前設定画面表示
            panelStartSetting.SetActive(true);
        }
        else
        {
            //ゲーム前設定画面非表示
            panelStartSetting.SetActive(false);
            //ゲームセットアップ
            Game_Setup();
        }
    }

    /// <summary>
    /// Resets all per-game state and rebuilds the board, so it can run again on the same component
    /// for a new game.
    /// </summary>
    private void Game_Setup()
    {
        //カメラマネージャー格納
        CameraManager camMg = cameraManager.GetComponent<CameraManager>();
        //マップのセットアップ
        MapGenerator mapGene = GetComponent<MapGenerator>();
        //キャラアニメーション
        ChrAnimation chrAm = GetComponent<ChrAnimation>();

        //ターン初期化
        pl_turn = 0;

        //プレイヤー人数に合わせ、スコア保存配列を初期化
        #region sore_Initialization
        pl_score = new int[pl_num];
        #endregion

        //misc
        isSuddenDeath = false;
        // Each game starts with no special rule, no reverse or skip pending, and both rotations at
        // 0, so backDir equals nowDir and sorting is off until a rotation.
        isReverse = false;
        isSkip = false;
        backDir = 0;
        nowDir = 0;

        // These values overwrite any inspector values on every setup; the three item chances below
        // are 12, 10 and 8 percent.
        rotTime = 0.6f;
        fallTime = 0.2f;
        flyEffect_time = 0.4f;
        cpu_Interval = 0.5f;

        //アイテムの抽選確率
        generateProbability_reverse = 12;
        generateProbability_skip = 10;
        generateProbability_double = 8;

        //貼り付け用変数の初期化
        tileTran = panelHexTile.GetComponent<RectTransform>();
        // The sudden death badge is hidden so a new game does not show the previous game's state.
        Image_isSuddenDeath.SetActive(false);

        //ゲーム終了モーダル非表示
        panelGameEnd.SetActive(false);

        //貼り付け用変数の初期化
        turnImgTran = turnImage.GetComponent<RectTransform>();
        // Texts and animators for all four seats are cached, including seats outside pl_num.
        textScore = new Text[MAX_PL_NUM];
        textScoreAnim = new Animator[MAX_PL_NUM];
        for (int i = 0; i < MAX_PL_NUM; i++)
        {
            textScore[i] = text_PL_Score[i].GetComponent<Text>();
            textScoreAnim[i] = text_PL_Score[i].GetComponent<Animator>();
        }

        ////プレイヤー人数に合わせて、UIの表示とスコアを初期化
        for (int i = 0; i < MAX_PL_NUM; i++)
        {
            // Only seats below pl_num get an avatar and a "0" score; the rest are hidden and show
            // "--".
            if (i < pl_num)
            {
                //ゲーム機にあるプレイヤーアバターの表示
                chrAm.chrAvatar[i].GetComponent<Image>().enabled = true;
                //スコア表示の初期化
                textScore[i].text = "0";
            }
            else//この人数のゲームには参加しないプレイヤー
            {
                //ゲーム機にあるプレイヤーアバターの非表示
                chrAm.chrAvatar[i].GetComponent<Image>().enabled = false;
                //スコア表示の初期化
                textScore[i].text = "--";
            }
        }

        //ClearScore
        textClearScoreview = text_ClearScore.GetComponent<Text>();
        // Shows the line loaded from settings, which equals clearScore_def at this point.
        textClearScoreview.text = clearScore.ToString();
        textClearScore_Anim = text_ClearScore.GetComponent<Animator>();

        //ソートボタンを押せなく
        buttonSorting.GetComponent<Button>().interactable = false;
        //リバース中表示オフ
        image_isReverse.SetActive(false);

        //ゲームが始まり、試合が進行するものとして、アバターの色を標準色へ
        foreach (GameObject obj in buttonMiniChr_Controll)
        {
            // Gray is the resting colour that MiniCon_Anim returns a pressed controller to.
            obj.GetComponent<Image>().color = Color.gray;
        }

        // pl_turn is 0 here, so this enables player 1's rotation buttons and leaves sort disabled,
        // because backDir equals nowDir; no CPU turn starts from setup.
        TurnMoving_Update(pl_turn);

        //ゲームモードにあったマップの設定
        int size = 0;
        // Maps the hex size to a HexSizeType value for MapGenerator; an unknown size is forced to
        // 8 with the raw value 2.
        if (hexSize == 6) size = (int)HexSizeType.small;
        else if (hexSize == 8) size = (int)HexSizeType.medium;
        else if (hexSize == 10) size = (int)HexSizeType.huge;
        else
        {
            hexSize = 8;
            size = 2;
        }
        // Receives the corrected size, the player count, the difficulty and the size type.
        mapGene.MapGenerator_Setup(hexSize, pl_num, difficultyNum, size);

        //カメラのサイズ調整
        camMg.AdjustCameraSize(hexSize * 2 + 1);

        //カメラの座標リセット
        camMg.Camera_Tracking(Vector3.zero);

        //画面下のタイルの大きさ調整
        float tileSize = 14.0f / (hexSize + 1);
        // Scales the bottom tile inversely with board size: 14 / 7 = 2.0 for size 6, about 1.56
        // for 8 and about 1.27 for 10.
        tileTran.localScale = new Vector3(tileSize, tileSize, 1.0f);
        //画面下のタイルの角度初期化
        tileTran.localRotation = Quaternion.Euler(tileDeg_initial);
        //画面下の背景の位置初期化
        image_background.GetComponent<RectTransform>().localPosition = Vector3.zero;

        //キャラアニメーション初期化
        chrAm.ChrAnim_Setup();
        chrAm.AnimTest();
    }

    //CPUの動作ルーチン
    private void CPU_Routine()
    {
        //CPUの方向選択アルゴリズム
        int next = (6 - CPU_ChoiceDir()) % 6;
        //決められた時間でタイルを回転させる
        StartCoroutine(CPU_MoveCoroutine(nowDir, next));
    }

    //決められた時間で回転をする。
    private IEnumerator CPU_MoveCoroutine(int now, int next)
    {
        // next is a target value for nowDir; CPU_Routine turns the chosen evaluation direction d
        // into (6 - d) % 6.
        SoundManager sm = soundManager.GetComponent<SoundManager>();

        yield return new WaitForSeconds(0.1f);

        int _countErr = 0;
        int nDir = now;
        int df = next;
        // Unwraps the target so df - nDir is the forward (left) distance; for example, now 4 and
        // next 1 give df 7, a distance of 3.
        if (nDir > df)
        {
            df += 6;
        }
        // Distances 1 and 2 turn left (+1 per step); 3 to 5 turn right (-1 per step). In the
        // example above, the right path visits 3, 2 and 1, three steps.
        if (df - nDir < 3)
        {
            do
            {
                // Stops after ten steps, printing "err" and ending the coroutine without a sort.
                if (++_countErr > 10)
                {
                    print("err");
                    yield break;
                }
                Tile_Rotation(false, false);
                sm.SE_Rot();
                // Waiting cpu_Interval between steps spaces out each rotation tween and sound.
                yield return new WaitForSeconds(cpu_Interval);
                nDir++;
                nDir %= 6;
            } while (nDir != next);
            // The sort runs only after the last step has moved nowDir to the target.
            Tile_Sort();
            sm.SE_Sort();
        }
        else
        {
            do
            {
                if (++_countErr > 10)
                {
                    print("err");
                    yield break;
                }
                Tile_Rotation(true, false);
                sm.SE_Rot();
                yield return new WaitForSeconds(cpu_Interval);
                nDir += 5;
                nDir %= 6;
            } while (nDir != next);
            Tile_Sort();
            sm.SE_Sort();
        }
    }

    // 評価値計算
    public int CPU_ChoiceDir()
    {
        // 評価値の計算
        MapGenerator map = GetComponent<MapGenerator>();

        //プレイヤー情報  (cpuから見たとして という話になる)
        int checkPL = pl_turn;
        // For each tile rotation i, stores at evaluation direction d = (6 - i) % 6 the player who
        // acts next; for example, i = 1 lands at d = 5.
        int[] nextPls = new int[6];
        for (int i = 0; i < 6; i++)
        {
            int d = (6 - i) % 6; //回転方向z の値を逆に受け取る回転方向aに変換
            nextPls[d] = map.Cal_NextPlayerNumber(checkPL, pl_num, i, isReverse);
        }
        //評価値を格納する配列をつくる
        float[,] q = new float[6, 6];
        // One-step value for each direction. The direction matching backDir gets -1 because a sort
        // there is not allowed; the others come from Check_Evaluation: 1 for a sure win, 0 for
        // another player's lone finish, otherwise a ratio.
        float[] ers = new float[6];
        for (int i = 0; i < 6; i++)
        {
            List<int> ctr = new List<int> { i };

            if (i == ((6 - backDir) % 6)) ers[i] = -1;
            else ers[i] = Check_Evaluation(ctr, pl_score, clearScore, checkPL, nextPls[i]);
        }
        // Copies each one-step value across its row so the next loop can keep decided rows
        // unchanged.
        for (int i = 0; i < ers.Length; i++)
        {
            for (int j = 0; j < 6; j++) q[i, j] = ers[i];
        }

        //6×6の評価マトリクスを生成
        bool[,] isDecided = new bool[6,6];
        // Two-step matrix: the diagonal and any row already at -1, 0 or 1 are fixed; every other
        // cell simulates the CPU sorting at i and the next player sorting at j.
        for (int i = 0; i < q.GetLength(0); i++)
        {
            for (int j = 0; j < q.GetLength(1); j++)
            {
                
                float evalVal = 0;
                if (q[i, j] == -1)
                {
                    evalVal = -1;
                    isDecided[i, j] = true;
                }
                if (i == j)
                {
                    evalVal = -1;
                    isDecided[i, j] = true;
                }
                if (q[i, j] == 1)
                {
                    evalVal = 1;
                    isDecided[i, j] = true;
                }
                if (q[i, j] == 0)
                {
                    evalVal = 0;
                    isDecided[i, j] = true;
                }
                if (!isDecided[i, j])
                {
                    List<int> ctr = new List<int> { i, j };
                    evalVal = Check_Evaluation(ctr, pl_score, clearScore, checkPL, nextPls[i]);
                }
                q[i, j] = evalVal;
            }
        }

        //ソートする回転方向候補をまずは全方向としておく
        List<int> movableDirection = new List<int> { 0, 1, 2, 3, 4, 5 };
        //選べない-1評価値を持つ方向を選択肢から除外する
        for (int i = 0; i < 6; i++)
        {
            // Drops the direction that may not be sorted.
            if (ers[i] == -1) movableDirection.Remove(i);
        }

        //勝利が確定している評価値持つ方向以外を選択肢から除外する
        for (int i = 0; i < 6; i++)
        {
            // A sure win wins out over every other candidate; if several directions score 1, the
            // last one in index order stays.
            if (ers[i] == 1)
            {
                movableDirection.Clear();
                movableDirection.Add(i);
            }
        }

        //勝敗に関わらない0評価値を持つ方向を選択肢から除外する（もしくはsortフラグをtrue）
        if (movableDirection.Count > 1)
        {
            // With several candidates left, directions that only help another player are dropped;
            // this can empty the list.
            for (int i = 0; i < 6; i++)
            {
                if (ers[i] == 0) movableDirection.Remove(i);
            }
        }

        //全方向の回転候補が消えた時は(回転方向にしか該当しない)回転方向選択に戻す
        if (movableDirection.Count == 0)
        {
            // With nothing left, picks at random among the five directions other than the one
            // matching backDir.
            List<int> dirs = new List<int> { 0, 1, 2, 3, 4, 5 };
            dirs.Remove((6 - backDir) % 6);
            int rnd = Random.Range(0, dirs.Count);
            movableDirection.Clear();
            movableDirection.Add(dirs[rnd]);
        }


        //(6×6)マトリクスの敗北回避（相手の勝利回避）を探して不適切な回転方向を削る
        bool[] removebool = new bool[6];
        // For each direction with a positive one-step value, checks every reply that scored 0. If
        // that reply lets the next player alone reach the lowest distance at or under the line,
        // the direction is marked.
        if (movableDirection.Count > 1)
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (ers[i] > 0 && q[i, j] == 0)
                    {
                        List<int> ctr = new List<int> { i, j };
                        //ソートしたと仮定したスコア
                        int[] addScore = ScoreAfter(checkPL, nextPls[i], ctr); //この回転方向でソートした場合の結果スコアを算出

                        //現在のスコアを足す
                        for (int w = 0; w < addScore.Length; w++)
                        {
                            addScore[w] += pl_score[w];
                        }

                        int[] clearAfter = new int[pl_num];
                        for (int w = 0; w < addScore.Length; w++)
                        {
                            clearAfter[w] = clearScore - addScore[w];
                        }
                        // A minimum at or below zero means someone has reached the clear line in
                        // this simulation.
                        int minValue = Mathf.Min(clearAfter);
                        if (minValue <= 0)
                        {
                            List<int> numbers = new List<int>();
                            for (int u = 0; u < clearAfter.Length; u++)
                            {
                                if (minValue == clearAfter[u])
                                {
                                    numbers.Add(u);
                                }
                            }
                            if (numbers.Count == 1 && numbers[0] == nextPls[i])
                            {
                                removebool[i] = true;
                            }
                        }
                    }
                }
            }
        }

        // Marked directions get their value and whole row set to 0. The candidate list itself is
        // not filtered again, so this only changes the difficulty pick below.
        for (int i = 0; i < 6; i++)
        {
            if (removebool[i])
            {
                ers[i] = 0;
                for (int j = 0; j < 6; j++)
                {
                    q[i, j] = 0;
                }

            }
        }

        // Easy and normal both keep the candidate with the highest one-step value; hard keeps the
        // one whose row of two-step values has the largest non-negative sum.
        switch (difficultyNum)
        {
            case (int)DifficultyNum.easy:
                //いくら条件を緩めても勝てない手を打つ場合がある。

                if (movableDirection.Count > 1)
                {
                    // evl starts at 0, so when no candidate scores above 0 the first candidate in
                    // the list is kept, and on ties the earlier one wins.
                    float evl = 0;
                    int maxIndex = movableDirection[0];
                    foreach (int i in movableDirection)
                    {
                        if (evl < ers[i])
                        {
                            evl = ers[i];
                            maxIndex = i;
                        }
                    }
                    movableDirection.Clear();
                    movableDirection.Add(maxIndex);

                }
                break;

            case (int)DifficultyNum.normal:
                //いくら条件を緩めても勝てない手を打つ場合がある。

                if (movableDirection.Count > 1)
                {
                    float evl = 0;
                    int maxIndex = movableDirection[0];
                    foreach (int i in movableDirection)
                    {
                        if (evl < ers[i])
                        {
                            evl = ers[i];
                            maxIndex = i;
                        }
                    }
                    movableDirection.Clear();
                    movableDirection.Add(maxIndex);

                }

                break;

            case (int)DifficultyNum.hard:
                //可能性の多い手を打つ方向に調整する
                if (movableDirection.Count > 1)
                {
                    // Example row [-1, 0.4, 0.5, 0, -1, 0.3] sums to 1.2, since the -1 cells are
                    // skipped.
                    float maxPlus = 0;
                    int maxIndex = movableDirection[0];
                    foreach (int i in movableDirection)
                    {
                        float plus = 0;
                        for (int j = 0; j < q.GetLength(1); j++)
                        {
                            if (q[i, j] >= 0)
                            {
                                plus += q[i, j];
                            }
                        }
                        if (maxPlus < plus)
                        {
                            maxPlus = plus;
                            maxIndex = i;
                        }
                    }
                    movableDirection.Clear();
                    movableDirection.Add(maxIndex);

                }

                break;
            default:
                break;
        }

        //最終的に決定した回転方向（整数）
        int choiceDir = 0;
        // One candidate is taken directly; an empty list gets a random allowed direction, and a
        // list still holding several picks one of them at random.
        if (movableDirection.Count == 1)
        {
            choiceDir = movableDirection[0];
        }
        //候補が残っていない場合は戻り方向以外から強制的に1つ決める
        else if (movableDirection.Count == 0)
        {
            List<int> dirs = new List<int> { 0, 1, 2, 3, 4, 5 };
            dirs.Remove((6 - backDir) % 6);
            int rnd = Random.Range(0, dirs.Count);
            choiceDir = dirs[rnd];
        }
        //複数の回転方向が残ってしまう場合はこの中から強制的に1つ決める
        else
        {
            int rnd = Random.Range(0, movableDirection.Count);
            choiceDir = movableDirection[rnd];
        }

        return choiceDir;
    }

    //評価値の算出
    public float Check_Evaluation(List<int> controll, int[] nowScore, int clScore, int nowPL, int nextPL)
    {
        float checkScore = 0; // 評価値格納変数
        bool isReachGoal = false; // 回転後リーチ者が出ているかのフラグ

        // ScoreAfter returns only the points gained in the simulation, which is why the current
        // scores are added next.
        int[] sortAfter = ScoreAfter(nowPL, nextPL, controll);

        //シュミレートした結果のスコアに、回転前のスコアを加算する（一度回転した前提でスコアが加算されるのを避ける）
        for (int i = 0; i < sortAfter.Length; i++)
        {
            sortAfter[i] += nowScore[i];
        }

        //何点滑空とゴールまで進んだかを確認
        int[] withoutValue = new int[pl_num];
        for (int i = 0; i < sortAfter.Length; i++)
        {
            //ゴールまで残り何点か、0点でクリアしたことになる
            withoutValue[i] = clScore - sortAfter[i];
        }

        //最も0クリアに近いプレイヤーの数字を返す
        int minValue = Mathf.Min(withoutValue);
        // A minimum at or below zero means someone reaches the line.
        if (minValue <= 0)
        {
            List<int> numbers = new List<int>();
            for (int i = 0; i < withoutValue.Length; i++)
            {
                if (minValue == withoutValue[i])
                {
                    numbers.Add(i); //一番クリアに近いプレイヤーの番号保存
                }
            }
            // A single closest player decides the result outright, and the ratio below is skipped.
            if (numbers.Count == 1)
            {
                if (numbers[0] == nowPL)
                {
                    checkScore = 1; //参照者が一番進んでいる場合は、確認された回転方向で勝利が確定したので評価値は１
                    isReachGoal = true;
                }
                else
                {
                    checkScore = 0; //ゴールしたのは相手なので参照者にとって得策ではない。
                    isReachGoal = true;
                }
            }
            else if (numbers.Count > 1)
            {
                //判定用の最小値の中から全員のスコアを引いて、一番清算したプレイヤーの差を革新させる(一番小さい数が0でクリア、ゴールまでの距離を表している)
                for (int i = 0; i < withoutValue.Length; i++)
                {
                    //プレイヤーの番号にゴールまでの距離を代入した状態の配列
                    //もし、ゴールまで2のプレイヤーが2人いたら、(2,2,1,5)とかになる
                    withoutValue[i] = withoutValue[i] - minValue + 1;
                }
            }
        }

        float sum = 0;
        float clearAve = 0;
        for (int i = 0; i < pl_num; i++)
        {
            sum += withoutValue[i];
            clearAve += withoutValue[i];
        }
        // Seat numbers outside the distance array are read as seat 0.
        if (nowPL >= withoutValue.Length) nowPL = 0;
        if (nextPL >= withoutValue.Length) nextPL = 0;
        sum -= withoutValue[nowPL];
        //クリアまで残りの手数が少ない人にあわせて、人数分の精算に近づけおり、攻めの即とする
        sum += (withoutValue[nextPL] * 3);
        // The ratio grows as the next player's distance grows; nowPL's own distance only adds to
        // the denominator.
        clearAve += withoutValue[nowPL] * 4 + withoutValue[nextPL] * 3;
        if (!isReachGoal) checkScore = sum / clearAve;

        return checkScore;
    }

    //シュミレート　回転方向を指定して、回転後のスコアを算出する
    public int[] ScoreAfter(int checkPL, int nextPL, List<int> plControll)
    {
        // Works on map.hexagonArray through MapGenerator's check sort, which returns a board; the
        // second sort, when present, runs on the first one's result.
        MapGenerator map = GetComponent<MapGenerator>();

        // A new zeroed array per call, so an array returned earlier keeps its values when
        // ScoreAfter is called again.
        _pl_score_Check = new int[pl_num];
        MapGenerator.TileType[,] hex = map.hexagonArray;
        hex = map.Block_Sort_toCheckScore(checkPL, plControll[0], hex);
        if (plControll.Count > 1)
        {
            hex = map.Block_Sort_toCheckScore(nextPL, plControll[1], hex);
        }

        return _pl_score_Check;
    }

    public void ScoreCheck_Update(int plNum, bool isDouble)
    {
        if (!isDouble)
        {
            // Adds 1, or 2 for a double, to the simulation tally; plNum must be below pl_num.
            _pl_score_Check[plNum]++;
        }
        else
        {
            _pl_score_Check[plNum] += 2;
        }

    }


    ////////////////////////Sort//////////////////////////////////

    /*
	 *Sortボタンに対応した
	 */
    //バラバラのブロックをゴールに向ける処理の声掛け
    public void Tile_Sort()
    {
        //ソートする前はボタンを押せなくする
        buttonSorting.GetComponent<Button>().interactable = false;
        //ソート時はボタンを押せないようにしている　↓↓　ボタンを押したらを起動している
        StartCoroutine(GoalChecker());
    }

    private IEnumerator GoalChecker()
    {
        // Starts the sort animation for the acting seat, then lights its sort controller after 0.1
        // seconds.
        SoundManager sm = soundManager.GetComponent<SoundManager>();

        ChrAnimation chrAnim = this.GetComponent<ChrAnimation>();
        chrAnim.PushAnyButton(pl_turn, true);

        yield return new WaitForSeconds(0.1f);

        // Each seat's three controller images start at pl_turn * 3.
        ImageMiniController_Anim(pl_turn * 3 + (int)MiniChrController_Anim_state.pushButton_ChrSort);

        MapGenerator mapGene = this.GetComponent<MapGenerator>();

        //ソーティング処理(Mapマネージャーへ)
        bool isAnyoneGoal = mapGene.Sort_Check((6 - nowDir) % 6, fallTime);

        //落下し終わるまで待つ
        yield return new WaitForSeconds(fallTime + 0.05f);

        //Hexタイル上のブロックが回転している間に行われるゴール処理。キャラクターがブロックを叩く
        if (isAnyoneGoal)
        {
            // The goal and score sounds are spaced by flyEffect_time to follow the flying effect.
            sm.SE_isGoal();
            yield return new WaitForSeconds(flyEffect_time);
            sm.SE_ScoreUpdate();
            yield return new WaitForSeconds(0.1f);

        }

        // Records the rotation of this sort, so the next player has to rotate away before sorting
        // and the CPU excludes this direction.
        backDir = nowDir;

        //疑似ターンエンドメソッド

        //ゲーム終了判定
        bool gameEnd = Check_GameEnd();

        //通常ゲームの際は、進行終了ラインを超えたら、突然死ルールに切り替わる
        if (clearScore > clearScore_def)
        {
            // Check_GameEnd raises clearScore on a tie, so a line above the default means sudden
            // death is now on.
            isSuddenDeath = true;
            Image_isSuddenDeath.SetActive(true);
        }

        //ゲーム終了中にスコアが足されたとき、こうラグを出さないために、リーチ判定だけ先にやっておく。
        bool[] sudenPl = new bool[pl_num];




        // On a win, the seat does not advance and no new blocks or items drop.
        if (gameEnd)
        {
            //ゲームの結果を表示する処理へ(仮)
            Process_GameEnd(clearPLnumber);
        }
        else
        {
            // A skip moves 2 * skipCount seats, otherwise one seat. Example: 4 players, pl_turn 1,
            // one skip gives n = 2 and the next seat is 3.
            int n = 0;
            if (isSkip)
            {
                n = skipCount * 2;
            }
            else
            {
                n += 1;
            }

            isSkip = false;
            skipCount = 0;
            if (!isReverse)
            {
                pl_turn += n;
                pl_turn %= pl_num;
            }
            else
            {
                // Moving backwards adds pl_num minus n mod pl_num to stay non-negative. Example: 3
                // players, pl_turn 0, n = 1 gives seat 2; an n that is a multiple of pl_num leaves
                // the seat unchanged.
                pl_turn += (pl_num - n % pl_num);
                pl_turn %= pl_num;
            }

            // Sets the buttons for the new seat, or starts the CPU routine if the new seat is not
            // seat 0.
            TurnMoving_Update(pl_turn);

            //くるくる回るゾーンを右へと移動させて、次の人がゲーム進行する
            Sequence seq = DOTween.Sequence();
            // Slides the turn marker to x = -375 + 250 * seat, from -375 for seat 0 to 375 for
            // seat 3.
            Vector3 tgt = new Vector3(-375 + 250 * pl_turn, 50);
            seq.Append(turnImgTran.DOLocalMove(tgt, 0.2f).SetEase(Ease.OutQuad));
            seq.Play();

            yield return new WaitForSeconds(0.1f);

            bool corner = false;
            // Only the size 6 board passes the corner flag to block regeneration.
            if (hexSize == 6) corner = true;
            mapGene.ReGenerateBlock(hexSize - 1, pl_turn, corner);

            yield return new WaitForSeconds(0.1f);

            //新しいアイテムが降ってくる処理
            ItemGenerator();
        }
        // The reach flags are refreshed after both branches, including after a win.
        sudenPl = ReachClear();
        for (int j = 0; j < pl_num; j++)
        {
            chrAnim.SuddenDeathPlayers(sudenPl);
        }
    }

    //アイテムを降らせるルーチン
    private void ItemGenerator()
    {
        // Each item type gets its own roll of 0 to 99, so a value of 12 means a 12 percent chance,
        // and more than one item can drop in one turn.
        MapGenerator map = GetComponent<MapGenerator>();
        if (Random.Range(0, 100) < generateProbability_reverse) map.GenerateItem(hexSize - 1, (int)GenerateItemNumber.reverse);
        if (Random.Range(0, 100) < generateProbability_skip) map.GenerateItem(hexSize - 1, (int)GenerateItemNumber.skip);
        if (Random.Range(0, 100) < generateProbability_double) map.GenerateItem(hexSize - 1, (int)GenerateItemNumber.BubleBonus);
    }

    //クリアまであと1点のプレイヤーを判定しフラグを返す
    private bool[] ReachClear()
    {
        bool[] b = new bool[pl_num];

        for (int i = 0; i < pl_num; i++)
        {
            if (pl_score[i] + 1 == clearScore) b[i] = true;
        }
        return b;
    }

    /*
	 *回転ボタン（タイルごと回転させるボタン）
	 */
    //回転ボタンの処理、裏側で回転する側のプレイヤどの人数を合わせている
    //必要になるのは、タイルの角度の変数と、向いている角度fromPosNumへの加算のレスポンス処理（ボタン押して回る回る）
    public void Tile_Rotation(bool isR, bool isAnim_R)
    {
        //回るパネルについていく形で、キャラを回す
        StartCoroutine(TileRot_Coroutine(isR, isAnim_R));
    }

    //外部スクリプトから操作していたタイルの回転処理
    private IEnumerator TileRot_Coroutine(bool isR, bool isAnim_R)
    {
        //回転させるときに、キャラクターのアニメーション
        ChrAnimation chrAnim = this.GetComponent<ChrAnimation>();
        // Starts the rotation animation; isAnim_R picks its direction separately from isR.
        chrAnim.PushAnyButton(pl_turn, isAnim_R);

        yield return new WaitForSeconds(0.1f);

        //回っている間、回っている向きのボタンを押したようにハイライト化
        int imagejuji = 0; //ボタン番号に合わせてアニメーションを再生
        int pushButton = 0;
        // Lights the right or left controller image of the acting seat.
        if (isR) pushButton = (int)MiniChrController_Anim_state.pushButton_Right;
        else pushButton = (int)MiniChrController_Anim_state.pushButton_left;
        imagejuji = pl_turn * 3 + pushButton;

        ImageMiniController_Anim(imagejuji);

        // Example: nowDir 0 turned right becomes 5, and turned left becomes 1.
        if (isR) nowDir += 5;
        else nowDir += 1;
        nowDir %= 6;

        // Only seat 0 can get the sort button; it turns on once the rotation differs from the one
        // at the last sort.
        if (pl_turn == (int)ThisGamePlayerNum.player1)
        {
            if (backDir == nowDir)
            {
                //回転させて、ソートできないならソートボタンは押せない
                buttonSorting.GetComponent<Button>().interactable = false;
            }
            else
            {
                //回転させているから、ソートボタンは押せる
                buttonSorting.GetComponent<Button>().interactable = true;
            }
        }
        else buttonSorting.GetComponent<Button>().interactable = false;


        //実際のタイルの回転処理
        Sequence seq = DOTween.Sequence();
        // Tweens to the absolute angle 270 + nowDir * 60 rather than adding to the current angle;
        // RotateMode.Fast takes the shortest way there.
        seq.Append(tileTran.DOLocalRotate(new Vector3(0, 0, tileDeg_initial.z + nowDir * 60), rotTime, RotateMode.Fast));
        seq.Play();
    }

    //ゲーム終了を検知する処理
    public bool Check_GameEnd()
    {
        bool ret = false;

        //クリアラインを超えているプレイヤーがいるかをチェック、いるならその最大値をmax変数に保存
        int clearCheckValue = Mathf.Max(pl_score);
        // Nothing ends below the line; otherwise every player tied at the top score is collected.
        if (clearCheckValue >= clearScore)
        {
            List<int> cs = new List<int>();
            int number = 0;
            for (int i = 0; i < pl_num; i++)
            {
                //クリアラインを超えている人のなかで最大値を取っている人を見つける
                if (pl_score[i] == clearCheckValue)
                {
                    cs.Add(pl_score[i]);
                    // number ends as the last tied index, which is used only when exactly one
                    // player holds the top score.
                    number = i;
                }
            }
            //人数が1である場合は
            if (cs.Count == 1)
            {
                //勝利フラグを立てる
                ret = true;
                clearPLnumber = number;
            }
            //人数が２人以上の場合は
            else if (cs.Count > 1)
            {
                //クリアラインを最高点＋１にする
                clearScore = clearCheckValue + 1;
                textClearScoreview.text = clearScore.ToString();

                TextClearScore_LightEffect();
            }
        }

        return ret;
    }

    //ゲーム終了時の処理（仮段階）
    public void Process_GameEnd(int clearPLnum)
    {
        //ゲーム進行不能状態へ
        ChrAnimation chrAnim = this.GetComponent<ChrAnimation>();
        // The winner's index must be below pl_num so the emote loop shows one winner.
        chrAnim.Pose_Win_Lose(clearPLnum, pl_num);

        //勝者のアバター表示
        for (int i = 0; i < pl_num; i++)
        {
            if (i == clearPLnum)
            {
                emo_win[i].SetActive(true);
                emo_lose[i].SetActive(false);
            }
            else
            {
                emo_win[i].SetActive(false);
                emo_lose[i].SetActive(true);
            }
        }

        //勝敗ジングル
        SoundManager sm = soundManager.GetComponent<SoundManager>();
        // The win jingle plays only when player 1 wins; any other winner gives the lose jingle.
        if (clearPLnum == (int)ThisGamePlayerNum.player1) sm.SE_Win();
        else sm.SE_Lose();

        //勝者の番号を表示
        string tx = "Winner\nis\n";
        // Player 1 to 4 are named and coloured blue, green, red and yellow.
        switch (clearPLnum)
        {
            case (int)ThisGamePlayerNum.player1: tx += "Blue!"; break;
            case (int)ThisGamePlayerNum.player2: tx += "Green!"; break;
            case (int)ThisGamePlayerNum.player3: tx += "Red!"; break;
            case (int)ThisGamePlayerNum.player4: tx += "Yellow!"; break;
        }

        //勝者の色を設定
        Color wColor = Color.white;
        switch (clearPLnum)
        {
            case (int)ThisGamePlayerNum.player1: wColor = Color.blue; break;
            case (int)ThisGamePlayerNum.player2: wColor = Color.green; break;
            case (int)ThisGamePlayerNum.player3: wColor = Color.red; break;
            case (int)ThisGamePlayerNum.player4: wColor = Color.yellow; break;
        }
        textGameWinner.GetComponent<Text>().text = tx;
        textGameWinner.GetComponent<Text>().color = wColor;

        //ニューゲームボタンの非表示
        buttonNewGame.SetActive(false);

        //タイルのボタンを押せなくする
        buttonRotR.GetComponent<Button>().interactable = false;
        // Disabling both rotation buttons and hiding the turn marker stops further play until a
        // new game.
        buttonRotL.GetComponent<Button>().interactable = false;

        //回っている矢印を消す
        turnImage.SetActive(false);

        //パネル演出
        panelGameEnd.SetActive(true);

        //ニューゲームボタンの表示
        buttonNewGame.SetActive(true);
    }

    private IEnumerator GameEndCoroutine()
    {
        yield return new WaitForSeconds(1.8f);
    }

    //ゲームリスタートの声がけ
    public void Score_Reset()
    {
        // Zeroes only the first pl_num scores.
        for (int i = 0; i < pl_num; i++)
        {
            pl_score[i] = 0;
        }
    }

    //スコア加算と、テキストへの変更反映を内部で行う。
    public void Score_Update(int getPLnumber, bool isDouble)
    {
        // Adds 2 for a double and 1 otherwise, then redraws that seat's text and plays its score
        // animation; getPLnumber must be below pl_num.
        if (isDouble)
        {
            pl_score[getPLnumber] += 2;
            TextScore_Update(getPLnumber);
        }
        else
        {
            pl_score[getPLnumber] += 1;
            TextScore_Update(getPLnumber);
        }

        TextScore_LightEffect(getPLnumber);

    }

    //スコア増えたら、テキストを温かみをつける演出
    private void TextScore_LightEffect(int num)
    {
        textScoreAnim[num].Play("getScore");
    }

    //クリアスコアが変わったときの演出
    private void TextClearScore_LightEffect()
    {
        textClearScore_Anim.Play("getScore");
    }

    //スコアの変更時のテキスト反映
    private void TextScore_Update(int num)
    {
        textScore[num].text = pl_score[num].ToString();
    }

    //回っているゾーンを回す処理
    private void TurnMoving_Update(int num)
    {
        // Seat 0 gets the rotation buttons, plus the sort button if it has already rotated away
        // from backDir.
        if (num == (int)ThisGamePlayerNum.player1)
        {
            Image_XXTurn[(int)ThisGamePlayerNum.player1].SetActive(true);
            Image_XXTurn[(int)ThisGamePlayerNum.player2].SetActive(false);

            //プレイヤ1の場合は、回転ボタンを押せるようにする。
            buttonRotR.GetComponent<Button>().interactable = true;
            buttonRotL.GetComponent<Button>().interactable = true;
            if (backDir == nowDir)
            {
                //回転させて、ソートできないならソートボタンは押せない
                buttonSorting.GetComponent<Button>().interactable = false;

            }
            else
            {
                //回転させているから、ソートボタンは押せる
                buttonSorting.GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            // Any other seat disables every button and starts the CPU's choice right away.
            buttonRotR.GetComponent<Button>().interactable = false;
            buttonRotL.GetComponent<Button>().interactable = false;
            buttonSorting.GetComponent<Button>().interactable = false;

            Image_XXTurn[(int)ThisGamePlayerNum.player1].SetActive(false);
            Image_XXTurn[(int)ThisGamePlayerNum.player2].SetActive(true);

            CPU_Routine();
        }
    }

    //リバースステータス変動
    public void Status_Reverse_Update()
    {
        // Each call flips the direction, so two reverse items cancel out.
        isReverse = !isReverse;
        image_isReverse.SetActive(isReverse);
    }

    //スキップステータス変更
    public void Status_Skip_Update()
    {
        // Skips build up until the next seat change; two skips move 4 seats.
        isSkip = true;
        skipCount++;
    }

    //SortボタンのMiniChrController アニメーション再生
    public void ImageMiniController_Anim(int pushNum)
    {
        StartCoroutine(MiniCon_Anim(pushNum));
    }

    //プッシュした際に、一定時間待ってボタンが戻るルーチン。必ず待たせます。
    private IEnumerator MiniCon_Anim(int pushNum)
    {
        // The pressed controller shows white for 0.15 seconds, then goes back to gray.
        buttonMiniChr_Controll[pushNum].GetComponent<Image>().color = Color.white;
        yield return new WaitForSeconds(0.15f);
        buttonMiniChr_Controll[pushNum].GetComponent<Image>().color = Color.gray;
    }

    /////////////////////////////////////////////////////////////////////////////Hint

    public int CPU_Hint()
    {
        // 評価値の計算
        MapGenerator map = GetComponent<MapGenerator>();

        //プレイヤー情報  (cpuから見たとして という話になる)
        int checkPL = pl_turn;
        // Builds the same one-step and two-step values as CPU_ChoiceDir for the acting seat, then
        // always applies the hard rule whatever the difficulty.
        int[] nextPls = new int[6];
        for (int i = 0; i < 6; i++)
        {
            int d = (6 - i) % 6; //回転方向z の値を逆に受け取る回転方向aに変換
            nextPls[d] = map.Cal_NextPlayerNumber(checkPL, pl_num, i, isReverse);
        }
        //評価値を格納する配列をつくる
        float[] ers = new float[6];
        for (int i = 0; i < 6; i++)
        {
            List<int> ctr = new List<int> { i };

            if (i == ((6 - backDir) % 6)) ers[i] = -1;
            else ers[i] = Check_Evaluation(ctr, pl_score, clearScore, checkPL, nextPls[i]);
        }
        //6×6評価マトリクスをつくるのに必要なコード
        float[,] q = new float[6, 6];
        for (int i = 0; i < ers.Length; i++)
        {
            for (int j = 0; j < 6; j++) q[i, j] = ers[i];
        }

        //6×6の評価マトリクスを生成
        bool[,] isDecided = new bool[6, 6];

        for (int i = 0; i < q.GetLength(0); i++)
        {
            for (int j = 0; j < q.GetLength(1); j++)
            {

                float evalVal = 0;
                if (q[i, j] == -1)
                {
                    evalVal = -1;
                    isDecided[i, j] = true;
                }
                if (i == j)
                {
                    evalVal = -1;
                    isDecided[i, j] = true;
                }
                if (q[i, j] == 1)
                {
                    evalVal = 1;
                    isDecided[i, j] = true;
                }
                if (q[i, j] == 0)
                {
                    evalVal = 0;
                    isDecided[i, j] = true;
                }
                if (!isDecided[i, j])
                {
                    List<int> ctr = new List<int> { i, j };
                    evalVal = Check_Evaluation(ctr, pl_score, clearScore, checkPL, nextPls[i]);
                }
                q[i, j] = evalVal;
            }
        }

        //ソートする回転方向候補をまずは全方向としておく
        List<int> movableDirection = new List<int> { 0, 1, 2, 3, 4, 5 };
        //選べない-1評価値を持つ方向を選択肢から除外する
        for (int i = 0; i < 6; i++)
        {
            if (ers[i] == -1) movableDirection.Remove(i);
        }

        //勝利が確定している評価値持つ方向以外を選択肢から除外する
        for (int i = 0; i < 6; i++)
        {
            if (ers[i] == 1)
            {
                movableDirection.Clear();
                movableDirection.Add(i);
            }
        }

        //勝敗に関わらない0評価値を持つ方向を選択肢から除外する（もしくはsortフラグをtrue）
        if (movableDirection.Count > 1)
        {
            for (int i = 0; i < 6; i++)
            {
                if (ers[i] == 0) movableDirection.Remove(i);
            }
        }

        //全方向の回転候補が消えた時は(回転方向にしか該当しない)回転方向選択に戻す
        if (movableDirection.Count == 0)
        {
            // Prints when no useful direction is left before falling back to a random allowed one.
            print("詰み");
            List<int> dirs = new List<int> { 0, 1, 2, 3, 4, 5 };
            dirs.Remove((6 - backDir) % 6);
            int rnd = Random.Range(0, dirs.Count);
            movableDirection.Clear();
            movableDirection.Add(dirs[rnd]);
        }

        //(6×6)マトリクスの敗北回避（相手の勝利回避）を探して不適切な回転方向を削る
        bool[] removebool = new bool[6];
        if (movableDirection.Count > 1)
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (ers[i] > 0 && q[i, j] == 0)
                    {
                        List<int> ctr = new List<int> { i, j };
                        //ソートしたと仮定したスコア
                        int[] addScore = ScoreAfter(checkPL, nextPls[i], ctr); //この回転方向でソートした場合の結果スコアを算出

                        //現在のスコアを足す
                        for (int w = 0; w < addScore.Length; w++)
                        {
                            addScore[w] += pl_score[w];
                        }

                        // As in CPU_ChoiceDir, each entry is the clear score minus the simulated
                        // total.
                        int[] clearAfter = new int[pl_num];
                        for (int w = 0; w < addScore.Length; w++)
                        {
                            if (w == checkPL)
                            {
                                clearAfter[w] = clearScore - addScore[w];
                            }
                            else
                            {
                                clearAfter[w] = clearScore - addScore[w];
                            }
                        }

                        int minValue = Mathf.Min(clearAfter);
                        if (minValue <= 0)
                        {
                            List<int> numbers = new List<int>();
                            for (int u = 0; u < clearAfter.Length; u++)
                            {
                                if (minValue == clearAfter[u])
                                {
                                    numbers.Add(u);
                                }
                            }
                            if (numbers.Count == 1 && numbers[0] == nextPls[i])
                            {
                                removebool[i] = true;
                            }
                        }
                    }
                }
            }
        }

        for (int i = 0; i < 6; i++)
        {
            if (removebool[i])
            {
                ers[i] = 0;
                for (int j = 0; j < 6; j++)
                {
                    q[i, j] = 0;
                }

            }
        }


        for (int i = 0; i < q.GetLength(0); i++)
        {
            for (int j = 0; j < q.GetLength(1); j++)
            {
                List<int> ctr = new List<int> { i, j };

                int[] addScore = ScoreAfter(checkPL, nextPls[i], ctr);

                string scoreLog = "";
                for (int u = 0; u < addScore.Length; u++)
                {
                    addScore[u] += pl_score[u];
                    scoreLog += addScore[u] + ",";
                }
            }
        }


        // The pick always sums the non-negative two-step values in each candidate's row.
        if (movableDirection.Count > 1)
        {
            float maxPlus = 0;
            int maxIndex = movableDirection[0];
            foreach (int i in movableDirection)
            {
                float plus = 0;
                for (int j = 0; j < q.GetLength(1); j++)
                {
                    if (q[i, j] >= 0)
                    {
                        plus += q[i, j];
                    }
                }
                if (maxPlus < plus)
                {
                    maxPlus = plus;
                    maxIndex = i;
                }
            }
            movableDirection.Clear();
            movableDirection.Add(maxIndex);

        }

        //最終的に決定した回転方向（整数）
        int choiceDir = 0;
        // Earlier steps always leave at least one candidate and the rule above trims the list to
        // one, so this returns that candidate.
        if (movableDirection.Count == 1)
        {
            choiceDir = movableDirection[0];
        }

        return choiceDir;
    }
}
