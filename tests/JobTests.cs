/*
 * Walks the game's jobs end to end through the screens a player uses: language choice in the Load
 * and GameMain scenes, the start settings, building the board, rotating and sorting, item effects
 * on turn order, CPU turns, winning and ties, hints, quitting, music and the background. Most
 * tests start from the base class's GameMain settings screen and drive it by clicks, helper calls
 * and timed Engine.Advance steps, then check objects, texts, saved settings and sounds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using TileType = MapGenerator.TileType;

/// <summary>
/// ../shared/JOBS.md の仕事ごとに1つ
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void J01_Boot_KeepsLanguageAndLoadsGameMainKeepingSound()
    {
        // With saved data wiped in the base constructor, language 0 is what loads by default.
        Assert.Equal(0, GameSetting.Load_Language());
        //選んだ言語は次の起動でも残る
        GameSetting.Save_Language(1);
        // Booting again rebuilds the Load scene, which reads the language saved just above.
        Boot();
        Assert.Equal(1, GameSetting.Load_Language());
        Assert.NotNull(GameObject.Find("TextEN"));
        Assert.True(GameObject.Find("ToggleEN").GetComponent<Toggle>().isOn);
        Assert.False(GameObject.Find("ToggleJP").GetComponent<Toggle>().isOn);
        Assert.False(GameObject.Find("LoadManager").GetComponent<LoadManager>().panelFirstSetting.activeSelf);
        // GameMain has not yet replaced Load 0.06 seconds in but has by 0.16, and the sound
        // objects are still present after the switch.
        Engine.Advance(0.06f);
        Assert.Null(GameObject.Find("GameManager"));
        Engine.Advance(0.1f);
        Assert.NotNull(GameObject.Find("GameManager"));
        Assert.Null(GameObject.Find("LoadManager"));
        Assert.NotNull(GameObject.Find("SoundManager"));
        Assert.NotNull(GameObject.Find("CRI"));
    }

    [Fact]
    public void J02_ToggleEN_ShowsEnglishAndSaves()
    {
        // Back to the Load scene, where the language toggles live.
        Boot();
        // Clicking flips isOn and fires onValueChanged; the checks show the choice saved, the
        // texts swapped and ToggleJP turned off.
        GameObject.Find("ToggleEN").GetComponent<Toggle>().Click();
        Assert.Equal(1, GameSetting.Load_Language());
        Assert.NotNull(GameObject.Find("TextEN"));
        Assert.Null(GameObject.Find("TextJP"));
        Assert.False(GameObject.Find("ToggleJP").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void J03_Push_LanguSetting_SwitchesEveryText()
    {
        LanguageSetting ls = GameObject.Find("LanguageSetting").GetComponent<LanguageSetting>();
        Assert.True(ls.textJP_GameSetting[0].activeSelf);
        ls.Push_LanguSetting(1);
        Assert.All(ls.textJP_StatUP.Concat(ls.textJP_GameSetting).Concat(ls.textJP_WinScene), o => Assert.False(o.activeSelf));
        Assert.All(ls.textEN_StatUP.Concat(ls.textEN_GameSetting).Concat(ls.textEN_WinScene), o => Assert.True(o.activeSelf));
        Assert.False(ls.imgJP_GS.GetComponent<Image>().enabled);
        Assert.True(ls.imgEN_GS.GetComponent<Image>().enabled);
        Assert.Equal(1, GameSetting.Load_Language());
    }

    [Fact]
    public void J04_Settings_HighlightVoiceSaveAndFallBack()
    {
        Assert.NotNull(GameObject.Find("PanelStartSetting"));
        gm.ChoiceImage_plnum(3);
        // Choosing three players lights only the second image and saves 3 as the first stored
        // setting.
        Assert.Equal(new[] { false, true, false }, gm.Image_PL_Number.Select(o => o.GetComponent<Image>().enabled));
        Assert.True(Playing("Voice_3Players"));
        Assert.Equal(3, GameSetting.Load_Setting()[0]);

        gm.ChoiceImage_hxsiz(7);
        // The size choice and hexSize are not the same number: choosing 7 gives hexSize 8.
        Assert.Equal(8, gm.hexSize);
        Assert.True(gm.Image_HexSize[1].GetComponent<Image>().enabled);

        //保存されたフラグが first でなければ設定画面を出さずに始まる
        GameSetting.Save_ChangeSetting_isON(1);
        // With the flag saved, reloading GameMain goes straight into a game with the saved three
        // players, and the unused fourth seat shows "--".
        LoadScene.Load_GameMain();
        Engine.Advance(0.04f);
        Assert.Null(GameObject.Find("PanelStartSetting"));
        Assert.Equal(3, gm.pl_num);
        Assert.Equal("--", GameObject.Find("TextScore4").GetComponent<Text>().text);
    }

    [Fact]
    public void J05_GameStart_BuildsBoardAndScores()
    {
        StartGame(3, 6, 12);
        Assert.Null(GameObject.Find("PanelStartSetting"));
        // A width of 13 is 2 × 6 + 1 cells: centre index 6 plus six cells on each side.
        Assert.Equal(13, map.hexagonArray.GetLength(0));
        int[] blocks = new int[4];
        foreach (TileType t in map.hexagonArray)
        {
            // Subtracting BLOCK0 gives the colour index 0 to 3.
            if (t >= TileType.BLOCK0) blocks[t - TileType.BLOCK0]++;
        }
        // Ten blocks for each of the three players and none for the fourth colour; with one ball
        // per block that makes the 30 balls checked next.
        Assert.Equal(new[] { 10, 10, 10, 0 }, blocks);
        Assert.Equal(30, UnityEngine.Object.FindObjectsOfType<BallManager>().Length);
        Assert.Equal(new[] { "0", "0", "0", "--" }, gm.text_PL_Score.Select(o => o.GetComponent<Text>().text));
        Assert.Equal("12", gm.text_ClearScore.GetComponent<Text>().text);
        Assert.Equal(13, gm.cameraManager.GetComponent<Camera>().orthographicSize);
        Assert.Equal(2, gm.panelHexTile.transform.localScale.x);
        // At direction 0 the board is shown turned 270 degrees.
        Assert.Equal(270, gm.panelHexTile.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void J06_Rotation_TurnsBoardAndEnablesSort()
    {
        StartGame(2, 6, 6);
        Button sort = gm.buttonSorting.GetComponent<Button>();
        Click("ButtonRotR");
        Engine.Advance(0.7f);
        // One right turn moves nowDir from 0 to 5 and the board from 270 to 210 degrees, 60
        // degrees per step.
        Assert.Equal(5, gm.nowDir);
        Assert.True(sort.interactable);
        Assert.Equal(210, gm.panelHexTile.transform.eulerAngles.z, 3);
        Assert.True(GameObject.Find("Lever0").GetComponent<Animator>().GetBool("isLever"));

        Click("ButtonRotL");
        Engine.Advance(0.7f);
        Assert.Equal(0, gm.nowDir);
        // Back at direction 0 the sort button is disabled again.
        Assert.False(sort.interactable);
        Assert.Equal(270, gm.panelHexTile.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void J07_Sort_ScoresBlocksInLineAndPassesTurn()
    {
        StartGame(2, 6, 6);
        ClearBoard();
        // Both blocks on the q = 0 column fall in direction 1 through the centre and score one
        // point each for players 0 and 1, while the block at At(2, 2) slides three cells to the
        // outer wall.
        Place(At(4, 2), TileType.BLOCK0);
        Place(At(4, 4), TileType.BLOCK1);
        Place(At(2, 2), TileType.BLOCK0);
        RotR_Sort(1.2f);

        Assert.Equal(new[] { 1, 1 }, gm.pl_score);
        Assert.Equal("1", gm.text_PL_Score[1].GetComponent<Text>().text);
        Vector3Int wall = At(2, 2, 1, 3);
        Assert.Equal(TileType.BLOCK0, map.hexagonArray[wall.x, wall.y]);
        Assert.Equal(1, gm.pl_turn);
        //次のプレイヤーのブロックが外周の角に出る
        Assert.Single(Enumerable.Range(0, 6).Select(d => At(d, 5)), p => map.hexagonArray[p.x, p.y] == TileType.BLOCK1);
    }

    [Theory]
    [InlineData(TileType.BLOCK_REVERSE, 3, 0)]
    [InlineData(TileType.BLOCK_SKIP, 2, 0)]
    [InlineData(TileType.BLOCK_DOUBLE, 1, 2)]
    public void J08_Items_ReverseSkipDouble(TileType item, int nextTurn, int score)
    {
        StartGame(4, 6, 6);
        ClearBoard();
        // A lone item next to the centre on the q = 0 column drops through it on the first sort.
        Place(At(4, 1), item);
        RotR_Sort(1.0f);
        // With four players and player 0 sorting: reverse goes back to 3, skip jumps to 2, and
        // double keeps the usual 1 but gives player 0 two points.
        Assert.Equal(nextTurn, gm.pl_turn);
        Assert.Equal(score, gm.pl_score[0]);
        Assert.Equal(item == TileType.BLOCK_REVERSE, gm.isReverse);
        Assert.Equal(item == TileType.BLOCK_REVERSE, gm.image_isReverse.activeSelf);
    }

    [Fact]
    public void J08_ReverseWithTwoSkips_StaysInTurnOrder()
    {
        StartGame(3, 6, 6);
        ClearBoard();
        Place(At(4, 1), TileType.BLOCK_REVERSE);
        Place(At(4, 2), TileType.BLOCK_SKIP);
        Place(At(4, 3), TileType.BLOCK_SKIP);
        //CPUの読みも同じ番になる
        Assert.Equal(2, map.Cal_NextPlayerNumber(0, 3, 5, false));
        RotR_Sort(1.0f);
        Assert.Equal(2, gm.pl_turn);
    }

    [Fact]
    public void J09_CpuPlayers_PlayAndHandBack()
    {
        StartGame(4, 8, 12);
        RotR_Sort(1.0f);
        // On player 1's turn ButtonRotR is disabled; fifteen seconds let players 1 to 3 play and
        // hand the turn back to player 0.
        Assert.Equal(1, gm.pl_turn);
        Assert.False(gm.buttonRotR.GetComponent<Button>().interactable);
        Engine.Advance(15f);
        Assert.Equal(0, gm.pl_turn);
        Assert.True(Playing("SE_Sort"));
        Assert.True(gm.buttonRotR.GetComponent<Button>().interactable);
    }

    private static void WinWithBlue()
    {
        StartGame(2, 6, 3);
        ClearBoard();
        // Three blue blocks on the q = 0 column reach the centre in one sort, meeting the clear
        // score of 3.
        for (int k = 1; k <= 3; k++) Place(At(4, k), TileType.BLOCK0);
        RotR_Sort(1.5f);
    }

    [Fact]
    public void J10_GameEnd_WinnerAndTie()
    {
        WinWithBlue();
        Text winner = gm.textGameWinner.GetComponent<Text>();
        Assert.Equal("Winner\nis\nBlue!", winner.text);
        Assert.Equal(Color.blue, winner.color);
        Assert.True(gm.panelGameEnd.activeSelf);
        Assert.NotNull(GameObject.Find("ButtonNewGame"));
        Assert.True(gm.emo_win[0].activeSelf);
        Assert.True(gm.emo_lose[1].activeSelf);
        Assert.True(GameObject.Find("Avatar0").GetComponent<Animator>().GetBool("isWin"));
        Assert.True(GameObject.Find("Avatar1").GetComponent<Animator>().GetBool("isLose"));
        Assert.True(Playing("SE_Win"));

        //同点なら1点上げてサドンデス
        LoadScene.Load_GameMain();
        // Runs the reload so StartGame finds the new GameManager.
        Engine.Frame();
        StartGame(2, 8, 3);
        ClearBoard();
        // k % 2 alternates BLOCK1 and BLOCK0, three of each, so both players reach 3 in the same
        // sort.
        for (int k = 1; k <= 6; k++) Place(At(4, k), TileType.BLOCK0 + k % 2);
        RotR_Sort(1.0f);
        Assert.Equal(new[] { 3, 3 }, gm.pl_score);
        // A tie at the clear score raises it by one, 3 to 4, and the game goes on without the end
        // panel.
        Assert.Equal(4, gm.clearScore);
        Assert.Equal("4", gm.text_ClearScore.GetComponent<Text>().text);
        Assert.True(gm.isSuddenDeath);
        Assert.True(gm.Image_isSuddenDeath.activeSelf);
        Assert.False(gm.panelGameEnd.activeSelf);
    }

    [Fact]
    public void J11_NewGame_ShowsSettingsPanel()
    {
        WinWithBlue();
        GameManager old = gm;
        Click("ButtonNewGame");
        Engine.Frame();
        // The old GameManager went with the reload; gm now finds the new one.
        Assert.NotSame(old, gm);
        Assert.NotNull(GameObject.Find("PanelStartSetting"));
        Assert.Null(GameObject.Find("PanelGameEnd"));
    }

    [Fact]
    public void J12_Hint_PicksWinningDirection()
    {
        StartGame(2, 6, 3);
        ClearBoard();
        // The blue blocks lie at (0, 1) to (0, 3) from the centre, so a fall in direction 4,
        // offset (0, -1), takes all three through it for the winning 3 points.
        for (int k = 1; k <= 3; k++) Place(At(1, k), TileType.BLOCK0);
        Assert.Equal(4, gm.CPU_Hint());
    }

    [Fact]
    public void J13_ScoreReset_ZeroesScores()
    {
        StartGame(3, 6, 6);
        gm.Score_Update(1, true);
        gm.Score_Update(2, false);
        gm.Score_Reset();
        Assert.Equal(new[] { 0, 0, 0 }, gm.pl_score);
    }

    [Fact]
    public void J14_Quit_SavesSettingsAndClearsFlag()
    {
        gm.ChoiceImage_plnum(2);
        gm.ChoiceImage_clscr(12);
        GameSetting.Save_ChangeSetting_isON(1);
        // Quitting saves the chosen settings and resets the change flag to 0.
        Application.Quit();
        Assert.Equal(0, GameSetting.Load_ChangeSetting_isON());
        // The 2 players and clear score 12 are the choices made at the start of this test.
        Assert.Equal(new[] { 2, 8, 12, 0 }, GameSetting.Load_Setting());
    }

    [Fact]
    public void J15_Music_PlayPauseMuteVolume()
    {
        CriMusicManager music = GameObject.Find("CRI").GetComponent<CriMusicManager>();
        CriAtomSource[] tracks = music.musicFiles.Select(o => o.GetComponent<CriAtomSource>()).ToArray();
        // Exactly one track is playing once GameMain is up.
        Assert.Single(tracks, t => t.playing);

        music.Music_Play(1);
        Assert.Equal(new[] { false, true, false }, tracks.Select(t => t.playing));
        music.Music_Pause();
        Assert.True(tracks[1].paused);
        music.Music_Pause();
        Assert.False(tracks[1].paused);
        music.Music_Pause_Check(true);
        Assert.True(tracks[1].paused);
        music.Music_Stop();
        Assert.DoesNotContain(tracks, t => t.playing);
        music.Music_ReStart();
        Assert.True(tracks[1].playing);

        // Mute drops every volume to 0; a second call restores each track's own level, 0.8, 0.5
        // and 1.0.
        music.Music_MuteSetting();
        Assert.All(tracks, t => Assert.Equal(0, t.volume));
        music.Music_MuteSetting();
        Assert.Equal(new[] { 0.8f, 0.5f, 1.0f }, tracks.Select(t => t.volume));
        music.Music_ChangeVolume(0.3f);
        // After a mute and unmute through Music_LoadSetting_Mute, every track comes back at the
        // 0.3 set by Music_ChangeVolume.
        music.Music_LoadSetting_Mute(true);
        music.Music_LoadSetting_Mute(false);
        Assert.All(tracks, t => Assert.Equal(0.3f, t.volume));

        //リストにない番号は再生しない
        music.Music_Play(3);
        // Index 3 is past the three tracks: musicNumber stays 1 and the track that was playing
        // stops as well.
        Assert.Equal(1, music.musicNumber);
        Assert.DoesNotContain(tracks, t => t.playing);
    }

    [Fact]
    public void J16_Background_TurnsFirstSixImages()
    {
        BackGround bg = GameObject.Find("BackGround").GetComponent<BackGround>();
        for (int i = 0; i < 30; i++)
        {
            bg.RndImg();
            // The sprite's index in bgImg sets the expected angle: indexes 0 to 5 turned 180
            // degrees, later ones 0.
            int n = Array.IndexOf(bg.bgImg, bg.GetComponent<Image>().sprite);
            Assert.Equal(n <= 5 ? 180 : 0, bg.transform.eulerAngles.z, 3);
        }
    }
}
