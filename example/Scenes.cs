/*
 * Builds the Load and GameMain scenes entirely in code and fills the public fields that components
 * would otherwise get from the inspector. Register hands the two builder methods to SceneManager,
 * which looks them up by scene name and runs the matching one when that scene loads. Each builder
 * creates GameObjects through the small helpers at the bottom (Make, Many, Text, Sound, Sprites)
 * and assigns them to LoadManager, SoundManager, CriMusicManager, GameManager, ChrAnimation,
 * MapGenerator, BallManager, HexTile and LanguageSetting. Objects created with a null parent stay
 * at the root of the scene.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// LoadシーンとGameMainシーンをコードで組み立てる(シーンファイルの代わり)
/// インスペクターで設定する値もここで入れる
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before either scene is loaded, because the builders are stored in a dictionary
    /// keyed by name and loading looks the name up there. Registering the same name again replaces
    /// the earlier builder.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("Load", Build_Load);
        SceneManager.Register("GameMain", Build_GameMain);
    }

    private static void Build_Load()
    {
        Make("FireBase", null, typeof(FireBase));

        //言語選択
        LoadManager lm = Make("LoadManager", null, typeof(LoadManager)).GetComponent<LoadManager>();
        // The panel is a bare GameObject with no components; only its active state and children
        // can matter.
        lm.panelFirstSetting = Make("PanelFirstSetting", null);
        lm.toggleJp = Make("ToggleJP", null, typeof(Toggle)).GetComponent<Toggle>();
        lm.toggleEn = Make("ToggleEN", null, typeof(Toggle)).GetComponent<Toggle>();
        // This is set before the listeners below are attached, so the change fires onValueChanged
        // with no listener yet and PushToggleJP is not called here. toggleEn keeps its default of
        // off.
        lm.toggleJp.isOn = true;
        // The lambdas ignore the new value, so turning a toggle on and turning it off both call
        // the same Push method.
        lm.toggleJp.onValueChanged.AddListener(isOn => lm.PushToggleJP());
        lm.toggleEn.onValueChanged.AddListener(isOn => lm.PushToggleEN());
        lm.textJp = Text("TextJP", null, "日本語");
        lm.textEn = Text("TextEN", null, "English");

        //効果音(シーンをまたいで残る)
        GameObject sound = Make("SoundManager", null, typeof(SoundManager), typeof(DoNotDestroy));
        SoundManager sm = sound.GetComponent<SoundManager>();
        // The array order fixes the indices SoundManager expects: 0-2 player count, 3-5 map size,
        // 6-8 clear score, 9-11 difficulty. For example, SE_SettingChange(4) plays the child named
        // Voice_Size8.
        string[] voices = { "2Players", "3Players", "4Players", "Size6", "Size8", "Size10", "Score3", "Score6", "Score12", "Easy", "Normal", "Hard" };
        sm.se_SettingChange = new CriAtomSource[voices.Length];
        // The array is sized from voices, so adding a name here adds a slot without any other
        // change.
        for (int i = 0; i < voices.Length; i++) sm.se_SettingChange[i] = Sound("Voice_" + voices[i], sound);
        sm.se_Rot = Sound("SE_Rot", sound);
        sm.se_Sort = Sound("SE_Sort", sound);
        sm.se_isGoal = Sound("SE_isGoal", sound);
        sm.se_ScoreUpdate = Sound("SE_ScoreUpdate", sound);
        sm.se_Win = Sound("SE_Win", sound);
        sm.se_Lose = Sound("SE_Lose", sound);

        //BGM(シーンをまたいで残る)
        GameObject cri = Make("CRI", null, typeof(CriMusicManager), typeof(DoNotDestroy));
        GameObject musicParent = Make("musicParent", cri);
        float[] volumes = { 0.8f, 0.5f, 1.0f };
        // Each index pairs a child with its volume, giving BGM0 at 0.8, BGM1 at 0.5 and BGM2 at
        // 1.0. The two arrays must stay the same length.
        for (int i = 0; i < volumes.Length; i++) Sound("BGM" + i, musicParent).volume = volumes[i];
        // The field is non-public, so it is set through reflection. If the field is renamed or
        // made static or public, GetField returns null and SetValue throws a
        // NullReferenceException.
        typeof(CriMusicManager).GetField("musicParent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cri.GetComponent<CriMusicManager>(), musicParent);
    }

    private static void Build_GameMain()
    {
        // All four components sit on one object. ChrAnimation and MapGenerator are fetched from
        // gmObj further down, so they must stay in this list.
        GameObject gmObj = Make("GameManager", null, typeof(GameManager), typeof(MapGenerator), typeof(ChrAnimation), typeof(UIManager));
        GameManager gm = gmObj.GetComponent<GameManager>();
        gm.cameraManager = Make("MainCamera", null, typeof(Camera), typeof(CameraManager));
        gm.image_background = Make("BackGround", null, typeof(Image), typeof(BackGround));
        // Eight placeholder sprites, named bg0 to bg7.
        gm.image_background.GetComponent<BackGround>().bgImg = Sprites("bg", 8);
        gm.panelHexTile = Make("PanelHexTile", null);
        gm.text_PL_Score = new GameObject[4];
        // Names count from 1 (TextScore1 to TextScore4) while array indices run 0 to 3. This
        // differs from Many, whose names start at 0.
        for (int i = 0; i < 4; i++) gm.text_PL_Score[i] = Make("TextScore" + (i + 1), null, typeof(Text), typeof(Animator));
        gm.text_ClearScore = Make("TextClearScore", null, typeof(Text), typeof(Animator));
        gm.panelGameEnd = Make("PanelGameEnd", null);
        // TextGameWinner and ButtonNewGame are children of the end panel, so they show and hide
        // with it.
        gm.textGameWinner = Make("TextGameWinner", gm.panelGameEnd, typeof(Text));
        gm.buttonNewGame = Make("ButtonNewGame", gm.panelGameEnd, typeof(Button));
        gm.Image_isSuddenDeath = Make("ImageSuddenDeath", null, typeof(Image));
        gm.image_isReverse = Make("ImageReverse", null, typeof(Image));
        gm.particleParent = Make("ParticleParent", null);
        gm.buttonSorting = Make("ButtonSort", null, typeof(Button));
        gm.buttonRotR = Make("ButtonRotR", null, typeof(Button));
        gm.buttonRotL = Make("ButtonRotL", null, typeof(Button));
        // Twelve objects, MiniController0 to MiniController11.
        gm.buttonMiniChr_Controll = Many("MiniController", 12, null, typeof(Image));
        // Index 0 is the player-turn image and index 1 is the CPU-turn image.
        gm.Image_XXTurn = new GameObject[] { Make("ImagePlayerTurn", null, typeof(Image)), Make("ImageCPUTurn", null, typeof(Image)) };
        gm.turnImage = Make("TurnImage", null, typeof(Image));
        gm.emo_win = Many("EmoWin", 4, null, typeof(Image));
        gm.emo_lose = Many("EmoLose", 4, null, typeof(Image));

        //ゲーム前設定画面
        gm.panelStartSetting = Make("PanelStartSetting", null);
        // Three choices for each setting, each under the start panel, for example ImagePlNum0 to
        // ImagePlNum2.
        gm.Image_PL_Number = Many("ImagePlNum", 3, gm.panelStartSetting, typeof(Image));
        gm.Image_HexSize = Many("ImageHexSize", 3, gm.panelStartSetting, typeof(Image));
        gm.Image_ClearScore = Many("ImageClearScore", 3, gm.panelStartSetting, typeof(Image));
        gm.Image_Difficulty = Many("ImageDifficulty", 3, gm.panelStartSetting, typeof(Image));
        // The button is not kept in a field; its only link to the game is this listener, which
        // calls GameManager.Push_GameStartButton.
        Make("ButtonGameStart", gm.panelStartSetting, typeof(Button)).GetComponent<Button>().onClick.AddListener(gm.Push_GameStartButton);

        //キャラアニメーション
        ChrAnimation chr = gmObj.GetComponent<ChrAnimation>();
        chr.chrAvatar = Many("Avatar", 4, null, typeof(Image), typeof(Animator));
        chr.chrLever = Many("Lever", 4, null, typeof(Animator));
        chr.chrButton = Many("LeverButton", 4, null, typeof(Animator));

        //プレハブ(非アクティブな親の下に置く)
        GameObject prefabs = Make("Prefabs", null);
        // The parent is made inactive before the templates are created under it, so Ball, HexTile
        // and FlyEffect are never active in the hierarchy themselves. MapGenerator receives Ball
        // and HexTile as hexTilePrefab and ballPrefab.
        prefabs.SetActive(false);
        // FlyEffect reaches the game only through ball.flyEffectObj.
        GameObject fly = Make("FlyEffect", prefabs, typeof(SpriteRenderer), typeof(FlyEffect));
        BallManager ball = Make("Ball", prefabs, typeof(Image), typeof(BallManager)).GetComponent<BallManager>();
        ball.itemType = Make("ItemType", ball.gameObject, typeof(Text));
        // Seven placeholder sprites, named ball0 to ball6.
        ball.ballImage = Sprites("ball", 7);
        ball.flyEffectObj = fly;
        HexTile tile = Make("HexTile", prefabs, typeof(Image), typeof(HexTile)).GetComponent<HexTile>();
        // Six vertices and six sides, Vertex0 to Vertex5 and Side0 to Side5, all children of the
        // tile template.
        tile.vertexObj = Many("Vertex", 6, tile.gameObject, typeof(Image));
        tile.sideObj = Many("Side", 6, tile.gameObject, typeof(Image));
        tile.imageHole = Make("ImageHole", tile.gameObject, typeof(Image));
        MapGenerator map = gmObj.GetComponent<MapGenerator>();
        map.hexTilePrefab = tile.gameObject;
        map.ballPrefab = ball.gameObject;

        //言語設定
        LanguageSetting ls = Make("LanguageSetting", null, typeof(LanguageSetting)).GetComponent<LanguageSetting>();
        // Each language list holds a single entry. The settings texts hang under panelStartSetting
        // and the end-of-game texts under panelGameEnd, so they appear with those panels.
        ls.textJP_StatUP = new List<GameObject> { Text("TextJP_StatUP", null, "スコア") };
        ls.textEN_StatUP = new List<GameObject> { Text("TextEN_StatUP", null, "Score") };
        ls.textJP_GameSetting = new List<GameObject> { Text("TextJP_GameSetting", gm.panelStartSetting, "ゲーム設定") };
        ls.textEN_GameSetting = new List<GameObject> { Text("TextEN_GameSetting", gm.panelStartSetting, "Game Settings") };
        ls.imgJP_GS = Make("ImageJP_GS", gm.panelStartSetting, typeof(Image));
        ls.imgEN_GS = Make("ImageEN_GS", gm.panelStartSetting, typeof(Image));
        ls.textJP_WinScene = new List<GameObject> { Text("TextJP_WinScene", gm.panelGameEnd, "ゲーム終了") };
        ls.textEN_WinScene = new List<GameObject> { Text("TextEN_WinScene", gm.panelGameEnd, "Game Over") };
    }

    /// <summary>
    /// The listed component types are added as the object is constructed. SetParent with false
    /// keeps the new object's local position, rotation and scale rather than its world values. A
    /// null parent leaves the object at the scene root.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject obj = new GameObject(name, components);
        if (parent != null) obj.transform.SetParent(parent.transform, false);
        return obj;
    }

    //name0, name1, ... とcount個つくる
    private static GameObject[] Many(string name, int count, GameObject parent, params Type[] components)
    {
        // A count of 0 gives an empty array. Every object gets the same parent and the same
        // component types.
        GameObject[] objs = new GameObject[count];
        for (int i = 0; i < count; i++) objs[i] = Make(name + i, parent, components);
        return objs;
    }

    private static GameObject Text(string name, GameObject parent, string text)
    {
        // The text is assigned after the Text component is added. The component comes from the
        // GameObject constructor, so GetComponent finds it at once.
        GameObject obj = Make(name, parent, typeof(Text));
        obj.GetComponent<Text>().text = text;
        return obj;
    }

    private static CriAtomSource Sound(string name, GameObject parent)
    {
        return Make(name, parent, typeof(CriAtomSource)).GetComponent<CriAtomSource>();
    }

    //空の画像
    private static Sprite[] Sprites(string name, int count)
    {
        // The array length is count, and names run from name0 to name(count-1); for example,
        // Sprites("bg", 8) gives bg0 to bg7.
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + i };
        return sprites;
    }
}
