/*
 * Checks the board rules the jobs rely on: how a sort stacks blocks and scores those crossing the
 * centre in all six directions, the score forecast leaving the board untouched, next-player rules
 * for reverse and skip, the CPU's refusal of its barred direction, and new blocks only on the
 * outer corners.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using TileType = MapGenerator.TileType;

/// <summary>
/// 仕事が頼っているルール
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void Sort_StacksAgainstWallAndBlockAndScoresHole_EveryDirection()
    {
        StartGame(3, 6, 6);
        for (int d = 0; d < 6; d++)
        {
            // side is the next direction round and back the opposite one, so the blue block starts
            // two cells against the sort, crosses the centre and scores for player 0.
            int side = (d + 1) % 6, back = (d + 3) % 6;
            ClearBoard();
            Place(At(back, 2), TileType.BLOCK0);
            Place(At(side, 2), TileType.BLOCK1);
            // BLOCK2 starts one cell further back than BLOCK1 on the same line.
            Place(At(side, 2, back, 1), TileType.BLOCK2);

            Assert.True(map.Sort_Check(d, 0.2f));
            // BLOCK1 slides three cells to the outer ring and BLOCK2 stops right behind it; for d
            // = 0 the wall cell is At(1, 2, 0, 3), q 3 r 2, distance (3 + 2 + 5) / 2 = 5.
            Vector3Int wall = At(side, 2, d, 3), behind = At(side, 2, d, 2);
            Assert.Equal(TileType.BLOCK1, map.hexagonArray[wall.x, wall.y]);
            Assert.Equal(TileType.BLOCK2, map.hexagonArray[behind.x, behind.y]);
            Assert.Equal(2, map.hexagonArray.Cast<TileType>().Count(t => t >= TileType.BLOCK0));
            // The ball objects move along with the tiles.
            Assert.Equal(TileType.BLOCK1, Object.FindObjectsOfType<BallManager>().Single(b => b.ballPos.Equals(wall)).ballType);
            // A second sort the same way moves nothing, so it returns false.
            Assert.False(map.Sort_Check(d, 0.2f));
            // One second lets the sort finish before the next direction.
            Engine.Advance(1f);
        }
        // One blue point per direction makes 6.
        Assert.Equal(new[] { 6, 0, 0 }, gm.pl_score);
    }

    [Fact]
    public void ScoreAfter_CountsColoursAndDoubleWithoutMovingTheBoard()
    {
        StartGame(2, 6, 6);
        ClearBoard();
        Place(At(4, 1), TileType.BLOCK0);
        Place(At(4, 2), TileType.BLOCK_DOUBLE);
        Place(At(4, 3), TileType.BLOCK1);
        TileType[,] before = (TileType[,])map.hexagonArray.Clone();

        Assert.Equal(new[] { 1, 3 }, gm.ScoreAfter(1, 0, new List<int> { 1 }));
        // The forecast leaves hexagonArray exactly as it was.
        Assert.Equal(before, map.hexagonArray);
        Assert.Equal(new[] { 0, 0 }, gm.ScoreAfter(1, 0, new List<int> { 0, 2 }));
    }

    [Fact]
    public void NextPlayer_FollowsReverseAndSkipInLine()
    {
        StartGame(4, 6, 6);
        ClearBoard();
        Place(At(4, 1), TileType.BLOCK_REVERSE);
        Place(At(5, 1), TileType.BLOCK_SKIP);
        //方向dは i = (6 - d) % 6 で渡す
        Assert.Equal(3, map.Cal_NextPlayerNumber(0, 4, 5, false));
        Assert.Equal(2, map.Cal_NextPlayerNumber(0, 4, 4, false));
        Assert.Equal(1, map.Cal_NextPlayerNumber(0, 4, 3, false));
        Assert.Equal(3, map.Cal_NextPlayerNumber(0, 4, 3, true));
    }

    [Fact]
    public void Cpu_NeverPicksBackDirection_EvenWhenItWins()
    {
        StartGame(2, 6, 3);
        ClearBoard();
        for (int k = 1; k <= 3; k++) Place(At(4, k), TileType.BLOCK0);
        for (int df = 0; df < 3; df++)
        {
            gm.difficultyNum = df;
            gm.backDir = 0;
            // With backDir 5, the winning choice 1 never comes up over ten tries at any
            // difficulty.
            Assert.Equal(1, gm.CPU_ChoiceDir());
            gm.backDir = 5;
            for (int i = 0; i < 10; i++) Assert.NotEqual(1, gm.CPU_ChoiceDir());
        }
    }

    [Fact]
    public void NewBlocks_CornersOnlyAndNoneWhenFull()
    {
        StartGame(2, 6, 6);
        ClearBoard();
        // Seven calls on an empty board fill the six outer corners, the cells at distance 5
        // straight out from the centre, and add nothing more.
        for (int i = 0; i < 7; i++) map.ReGenerateBlock(5, 1, true);
        List<Vector3Int> corners = Enumerable.Range(0, 6).Select(d => At(d, 5)).ToList();
        Assert.All(corners, p => Assert.Equal(TileType.BLOCK1, map.hexagonArray[p.x, p.y]));
        Assert.Equal(6, map.hexagonArray.Cast<TileType>().Count(t => t >= TileType.BLOCK0));

        TileType[,] hex = map.hexagonArray;
        for (int x = 0; x < hex.GetLength(0); x++)
        {
            for (int y = 0; y < hex.GetLength(1); y++)
            {
                if (hex[x, y] == TileType.GROUND) hex[x, y] = TileType.BLOCK0;
            }
        }
        int balls = Object.FindObjectsOfType<BallManager>().Length;
        // With no ground left the item call places nothing and adds no ball.
        map.GenerateItem(5, (int)GenerateItemNumber.skip);
        Assert.DoesNotContain(TileType.BLOCK_SKIP, hex.Cast<TileType>());
        Assert.Equal(balls, Object.FindObjectsOfType<BallManager>().Length);
    }
}
