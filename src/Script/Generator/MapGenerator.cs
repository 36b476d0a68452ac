/*
 * Keeps the hex board as a square grid of tile kinds in axial coordinates shifted by hexSize, with
 * a parallel grid of the ball objects on occupied cells. MapGenerator_Setup builds walls, ground
 * and the centre hole, makes the tile objects and deals the first blocks. Sort is the one movement
 * rule: Sort_Check applies it to the live board and moves the balls, while the score and
 * next-player checks run it on copies. Setup has to run first, because every other public method
 * reads hexagonArray or hexSize.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ヘックスマップの生成とブロックの落下処理
/// </summary>
public class MapGenerator : MonoBehaviour
{
    /// <summary>
    /// Order matters: everything from BLOCK0 up counts as a block, BLOCK0 to BLOCK3 are reached as
    /// BLOCK0 plus a player number, and the items as BLOCK_REVERSE plus an item number.
    /// </summary>
    public enum TileType
    {
        WALL,
        GROUND,
        SELF,
        HOLE,
        BLOCK0,
        BLOCK1,
        BLOCK2,
        BLOCK3,
        BLOCK_REVERSE,
        BLOCK_SKIP,
        BLOCK_DOUBLE
    }

    //プレハブ
    public GameObject hexTilePrefab;
    public GameObject ballPrefab;

    //マスの種類(ブロックがあるマスはブロックの種類)
    public TileType[,] hexagonArray;
    //マスの上のボール
    private BallManager[,] ballArray;
    /// <summary>
    /// Board radius; the grid is 2 * hexSize + 1 cells square, with the hole at (hexSize, hexSize).
    /// </summary>
    private int hexSize;
    private Transform panel;

    //方向0～5の隣のマス(q, r)　方向iは60*i度
    private static readonly int[,] dirOffset = { { 1, 0 }, { 0, 1 }, { -1, 1 }, { -1, 0 }, { 0, -1 }, { 1, -1 } };

    /// <summary>
    /// マップ生成　外周は壁、中心は穴
    /// </summary>
    public void MapGenerator_Setup(int hexSize, int pl_num, int difficultyNum, int size)
    {
        this.hexSize = hexSize;
        panel = GetComponent<GameManager>().panelHexTile.transform;

        //前のゲームのタイルとボールを消す
        foreach (Transform child in panel)
        {
            Destroy(child.gameObject);
        }

        // For example, hexSize 3 gives a 7 by 7 grid.
        int n = hexSize * 2 + 1;
        hexagonArray = new TileType[n, n];
        ballArray = new BallManager[n, n];
        for (int x = 0; x < n; x++)
        {
            for (int y = 0; y < n; y++)
            {
                // With hexSize 3: distance 0 is the hole, 1 and 2 are ground and 3 is the wall
                // ring. Cells beyond 3 are the square's corners; they stay WALL in the array but
                // get no tile.
                int d = Distance(x, y);
                if (d == 0) hexagonArray[x, y] = TileType.HOLE;
                else if (d < hexSize) hexagonArray[x, y] = TileType.GROUND;
                else hexagonArray[x, y] = TileType.WALL;
                if (d > hexSize) continue;

                //壁か盤の外の方向はつながっていない
                bool[] connect = new bool[6];
                for (int i = 0; i < 6; i++)
                {
                    // A side connects only toward ground or the hole. Distance only does
                    // arithmetic, so a neighbour past the array edge is safe to test here.
                    connect[i] = Distance(x + dirOffset[i, 0], y + dirOffset[i, 1]) < hexSize;
                }
                GameObject tile = Instantiate(hexTilePrefab);
                tile.transform.SetParent(panel, false);
                tile.transform.localPosition = CellPosition(x, y);
                //辺iを方向iへ向ける
                tile.transform.localRotation = Quaternion.Euler(0, 0, 30);
                tile.GetComponent<HexTile>().HexCell_Setup(new Vector3Int(x, y, 0), hexagonArray[x, y], connect, Color.white);
            }
        }

        //地面の3分の1に、プレイヤーの色を同じ数ずつ配る
        List<Vector3Int> grounds = FreeCells(1, hexSize - 1, false);
        // Rounds a third of the ground down to a multiple of the player count. With hexSize 3
        // there are 6 + 12 = 18 ground cells, so 6; four players get 4 blocks, one each, and two
        // players get all 6.
        int count = grounds.Count / 3 / pl_num * pl_num;
        for (int i = 0; i < count; i++)
        {
            // Partial shuffle: the pick comes only from indices not yet used, and the unused cell
            // at i moves into the picked slot, so no cell is chosen twice.
            int r = Random.Range(i, grounds.Count);
            Vector3Int pos = grounds[r];
            grounds[r] = grounds[i];
            PutBlock(pos, TileType.BLOCK0 + i % pl_num);
        }
    }

    /// <summary>
    /// 方向dirへブロックを落とす。穴に落ちたブロックがあればtrue
    /// </summary>
    public bool Sort_Check(int dir, float fallTime)
    {
        bool isGoal = false;
        // Sort moves blocks in hexagonArray itself, so the tile grid is already final while the
        // balls are still being moved to match.
        foreach (var mv in Sort(hexagonArray, dir))
        {
            // ballArray mirrors hexagonArray, so every moved block has a ball that PutBlock
            // created.
            BallManager ball = ballArray[mv.from.x, mv.from.y];
            ballArray[mv.from.x, mv.from.y] = null;
            // A ball that reaches the hole is taken off the grid and no longer follows later
            // sorts.
            if (!mv.isGoal) ballArray[mv.to.x, mv.to.y] = ball;
            ball.MoveOtherPoint(mv.to, CellPosition(mv.to.x, mv.to.y), fallTime, mv.isGoal);
            isGoal |= mv.isGoal;
        }
        return isGoal;
    }

    /// <summary>
    /// シミュレーション用　hexのコピーでソートして、穴に落ちたブロックのスコアをGameManagerへ送る
    /// </summary>
    public TileType[,] Block_Sort_toCheckScore(int pl, int dir, TileType[,] hex)
    {
        GameManager gm = GetComponent<GameManager>();
        // A clone of a value-type array is a full copy, so the live board is untouched; the copy
        // is returned so that simulated moves can be chained.
        TileType[,] copy = (TileType[,])hex.Clone();
        foreach (var mv in Sort(copy, dir))
        {
            if (!mv.isGoal) continue;
            // A BLOCK_DOUBLE in the hole credits the moving player; a coloured block credits its
            // owner, so BLOCK2 gives player 2. Reverse and skip items score nothing.
            if (mv.type == TileType.BLOCK_DOUBLE) gm.ScoreCheck_Update(pl, true);
            else if (mv.type <= TileType.BLOCK3) gm.ScoreCheck_Update(mv.type - TileType.BLOCK0, false);
        }
        return copy;
    }

    /// <summary>
    /// 方向(6 - i) % 6へソートした後の次のプレイヤー
    /// </summary>
    public int Cal_NextPlayerNumber(int checkPL, int pl_num, int i, bool isReverse)
    {
        int skipCount = 0;
        // i = 0 sorts in direction 0, i = 1 in direction 5 and i = 2 in direction 4.
        foreach (var mv in Sort((TileType[,])hexagonArray.Clone(), (6 - i) % 6))
        {
            if (!mv.isGoal) continue;
            if (mv.type == TileType.BLOCK_REVERSE) isReverse = !isReverse;
            if (mv.type == TileType.BLOCK_SKIP) skipCount++;
        }

        //GameManagerのターン送りと同じ
        int n = 1;
        // No skip moves one seat, one skip two and two skips four. With checkPL 1 and pl_num 4,
        // two skips give (1 + 4) % 4 = 1, the same player.
        if (skipCount > 0) n = skipCount * 2;
        if (!isReverse) return (checkPL + n) % pl_num;
        // Taking n % pl_num first keeps the sum from going negative. For example, checkPL 0,
        // pl_num 4, n 2 gives (0 + 4 - 2) % 4 = 2.
        return (checkPL + pl_num - n % pl_num) % pl_num;
    }

    /// <summary>
    /// 中心から距離rの輪の空きマスにプレイヤーのブロックを1つ出す(cornerなら6つの角だけ)
    /// </summary>
    public void ReGenerateBlock(int r, int pl_turn, bool corner)
    {
        // Nothing is placed when the ring has no free cell.
        PutRandomBlock(FreeCells(r, r, corner), TileType.BLOCK0 + pl_turn);
    }

    /// <summary>
    /// 距離r以内の空きマスにアイテムを1つ出す
    /// </summary>
    public void GenerateItem(int r, int item)
    {
        PutRandomBlock(FreeCells(1, r, false), TileType.BLOCK_REVERSE + item);
    }

    //ブロックを下り側に近いものから順に動かす。壁か他のブロックで止まり、穴に入ると消える
    private List<(Vector3Int from, Vector3Int to, TileType type, bool isGoal)> Sort(TileType[,] hex, int dir)
    {
        var moves = new List<(Vector3Int from, Vector3Int to, TileType type, bool isGoal)>();
        List<Vector3Int> blocks = new List<Vector3Int>();
        for (int x = 0; x < hex.GetLength(0); x++)
        {
            for (int y = 0; y < hex.GetLength(1); y++)
            {
                if (hex[x, y] >= TileType.BLOCK0) blocks.Add(new Vector3Int(x, y, 0));
            }
        }
        // Sorted by how far along dir each block lies, furthest first, so leading blocks move out
        // of the way before those behind them. Blocks that tie lie across the direction of travel,
        // never on the same path, so their order doesn't matter.
        blocks.Sort((a, b) => Downhill(b, dir).CompareTo(Downhill(a, dir)));

        foreach (Vector3Int from in blocks)
        {
            Vector3Int to = from;
            bool isGoal = false;
            // Steps until the next cell is neither ground nor the hole. Blocks only stand on
            // ground inside the wall ring, so the walk stops at the ring before leaving the array.
            while (!isGoal)
            {
                Vector3Int next = new Vector3Int(to.x + dirOffset[dir, 0], to.y + dirOffset[dir, 1], 0);
                if (hex[next.x, next.y] == TileType.HOLE) isGoal = true;
                else if (hex[next.x, next.y] != TileType.GROUND) break;
                to = next;
            }
            // Blocks that cannot move are left out of the list.
            if (to.x == from.x && to.y == from.y) continue;

            TileType type = hex[from.x, from.y];
            // The grid is updated block by block, so later blocks stop against the new positions.
            hex[from.x, from.y] = TileType.GROUND;
            if (!isGoal) hex[to.x, to.y] = type;
            moves.Add((from, to, type, isGoal));
        }
        return moves;
    }

    //方向dirへどれだけ進んでいるか
    private float Downhill(Vector3Int pos, int dir)
    {
        Vector3 p = CellPosition(pos.x, pos.y);
        // The centre is at the origin of CellPosition, so this is the step vector of direction dir
        // scaled by the tile width, and the result is a dot product.
        Vector3 d = CellPosition(hexSize + dirOffset[dir, 0], hexSize + dirOffset[dir, 1]);
        return p.x * d.x + p.y * d.y;
    }

    //距離minR～maxRの空いている地面(cornerなら角だけ)
    private List<Vector3Int> FreeCells(int minR, int maxR, bool corner)
    {
        List<Vector3Int> cells = new List<Vector3Int>();
        for (int x = 0; x < hexagonArray.GetLength(0); x++)
        {
            for (int y = 0; y < hexagonArray.GetLength(1); y++)
            {
                int d = Distance(x, y);
                // The cells where q, r or q + r is zero lie on the three axes, which cross each
                // ring at its six corners.
                bool isCorner = x == hexSize || y == hexSize || x + y == hexSize * 2;
                // Only ground counts as free; blocks, the hole and walls are skipped.
                if (d >= minR && d <= maxR && hexagonArray[x, y] == TileType.GROUND && (!corner || isCorner)) cells.Add(new Vector3Int(x, y, 0));
            }
        }
        return cells;
    }

    private void PutRandomBlock(List<Vector3Int> cells, TileType type)
    {
        if (cells.Count == 0) return;
        PutBlock(cells[Random.Range(0, cells.Count)], type);
    }

    private void PutBlock(Vector3Int pos, TileType type)
    {
        // Overwrites whatever is there, so callers pass free ground cells.
        hexagonArray[pos.x, pos.y] = type;
        GameObject ball = Instantiate(ballPrefab);
        ball.transform.SetParent(panel, false);
        ball.transform.localPosition = CellPosition(pos.x, pos.y);
        ballArray[pos.x, pos.y] = ball.GetComponent<BallManager>();
        ballArray[pos.x, pos.y].Ball_Setup(pos, type);
    }

    //中心からのマス数
    private int Distance(int x, int y)
    {
        int q = x - hexSize;
        int r = y - hexSize;
        // Hex distance, for example q = 2, r = -1 gives (2 + 1 + 1) / 2 = 2.
        return (Mathf.Abs(q) + Mathf.Abs(r) + Mathf.Abs(q + r)) / 2;
    }

    //マスのpanelHexTile上の位置　q*(1, 0) + r*(1/2, √3/2)をタイルの幅倍
    private Vector3 CellPosition(int x, int y)
    {
        float w = hexTilePrefab.GetComponent<RectTransform>().sizeDelta.x;
        int q = x - hexSize;
        int r = y - hexSize;
        // For example, q = 1 and r = 1 give (1.5w, about 0.866w).
        return new Vector3((q + r * 0.5f) * w, r * Mathf.Sqrt(3) / 2 * w, 0);
    }
}
