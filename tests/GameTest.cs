/*
 * Sets up each test in one shared world: saved settings are wiped, the random seed is fixed, the
 * Load scene is built and half a second passes so GameMain's settings screen is showing. Helpers
 * find the current GameManager and MapGenerator by name, start games, and edit the hex board
 * directly, either wiping it or forcing one block onto a chosen cell through the game's own
 * generation code.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using TileType = MapGenerator.TileType;

//スタンドインのエンジンは1つの世界なので並列実行しない
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// 各テストはexampleと同じシーンでLoadシーンから起動し、GameMainの設定画面から始める
/// </summary>
public abstract class GameTest
{
    //方向0～5の隣のマス(q, r)
    protected static readonly int[,] dirOffset = { { 1, 0 }, { 0, 1 }, { -1, 1 }, { -1, 0 }, { 0, -1 }, { 1, -1 } };

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
        Boot();
        // Half a second is past the switch from Load to GameMain, which J01 pins between 0.06 and
        // 0.16 seconds.
        Engine.Advance(0.5f);
    }

    //Loadシーンの最初のフレームまで
    protected static void Boot()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("Load");
        // LoadScene only records the name, so this frame is what builds the Load scene.
        Engine.Frame();
    }

    /// <summary>
    /// Found anew on each use, so after a scene reload it returns the new GameManager rather than
    /// the removed one.
    /// </summary>
    protected static GameManager gm { get { return GameObject.Find("GameManager").GetComponent<GameManager>(); } }
    protected static MapGenerator map { get { return gm.GetComponent<MapGenerator>(); } }

    protected static void Click(string name)
    {
        GameObject.Find(name).GetComponent<Button>().Click();
    }

    protected static bool Playing(string sound)
    {
        return GameObject.Find(sound).GetComponent<CriAtomSource>().playing;
    }

    protected static void StartGame(int players, int size, int clearScore)
    {
        gm.ChoiceImage_plnum(players);
        gm.ChoiceImage_hxsiz(size);
        gm.ChoiceImage_clscr(clearScore);
        Click("ButtonGameStart");
        Engine.Frame();
    }

    //ボールを消して盤を空にする
    protected static void ClearBoard()
    {
        foreach (BallManager ball in Object.FindObjectsOfType<BallManager>()) Object.Destroy(ball.gameObject);
        TileType[,] hex = map.hexagonArray;
        for (int x = 0; x < hex.GetLength(0); x++)
        {
            for (int y = 0; y < hex.GetLength(1); y++)
            {
                if (hex[x, y] >= TileType.BLOCK0) hex[x, y] = TileType.GROUND;
            }
        }
        // The frame lets the destroyed balls actually go before the test carries on.
        Engine.Frame();
    }

    //中心から方向dirへkマス、さらに方向dir2へk2マスのマス
    protected static Vector3Int At(int dir, int k, int dir2 = 0, int k2 = 0)
    {
        int n = gm.hexSize;
        // The centre is array index (hexSize, hexSize): with hexSize 6, At(2, 2, 1, 3) is (6 - 2 +
        // 0, 6 + 2 + 3) = (4, 11).
        return new Vector3Int(n + dirOffset[dir, 0] * k + dirOffset[dir2, 0] * k2, n + dirOffset[dir, 1] * k + dirOffset[dir2, 1] * k2, 0);
    }

    //ほかの地面を一時的にふさいで、ゲームの生成処理でposにブロックを出す
    protected static void Place(Vector3Int pos, TileType type)
    {
        TileType[,] hex = map.hexagonArray;
        TileType[,] saved = (TileType[,])hex.Clone();
        for (int x = 0; x < hex.GetLength(0); x++)
        {
            for (int y = 0; y < hex.GetLength(1); y++)
            {
                // Only pos stays open, so the generation call below can land nowhere else.
                if (x != pos.x || y != pos.y) hex[x, y] = TileType.WALL;
            }
        }
        int q = pos.x - gm.hexSize, r = pos.y - gm.hexSize;
        // Blocks get the cell's hex distance from the centre, e.g. At(4, 2) has q 0, r -2, giving
        // (0 + 2 + 2) / 2 = 2.
        if (type >= TileType.BLOCK_REVERSE) map.GenerateItem(gm.hexSize - 1, type - TileType.BLOCK_REVERSE);
        else map.ReGenerateBlock((System.Math.Abs(q) + System.Math.Abs(r) + System.Math.Abs(q + r)) / 2, type - TileType.BLOCK0, false);
        for (int x = 0; x < hex.GetLength(0); x++)
        {
            for (int y = 0; y < hex.GetLength(1); y++)
            {
                if (x != pos.x || y != pos.y) hex[x, y] = saved[x, y];
            }
        }
    }

    //プレイヤー1が右に回して(ブロックは方向1へ落ちる)ソートする
    protected static void RotR_Sort(float wait)
    {
        Click("ButtonRotR");
        Engine.Advance(0.7f);
        Click("ButtonSort");
        Engine.Advance(wait);
    }
}
