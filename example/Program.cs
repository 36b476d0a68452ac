/*
 * Drives the game from standard input in place of the Unity player. It builds the scenes, loads
 * Load and runs one frame, then takes one command per line until input ends or the line is quit.
 * After each command it advances fifteen seconds of game time and prints the enabled non-empty UI
 * texts and the block cells from Board.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unityの代わりにLoadシーンから始めて、1行ずつのコマンドをクリックやボタンのイベントとして渡す
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Load");
        // SceneManager.LoadPending runs at the start of each frame, so this first frame builds the
        // Load scene and sends Start before any command can find its objects.
        Engine.Frame();

        string line;
        // Lines are trimmed only for the quit test; Command itself drops empty words, so a blank
        // line does nothing.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Command(line);
            //CPUのターンが終わるまで待つ
            Engine.Advance(15f);
            // Newlines inside a text are escaped so that each report stays on one output line.
            Console.WriteLine("texts: " + string.Join(" | ", UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != "").Select(t => t.text.Replace("\n", "\\n"))));
            Console.WriteLine("board: " + Board());
        }
        Application.Quit();
    }

    //NAME: ボタンかトグルをクリック　NAME METHOD ARGS: コンポーネントのpublicメソッドを呼ぶ
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Find skips inactive objects, so a hidden button or panel is reported as missing rather
        // than clicked.
        GameObject obj = GameObject.Find(words[0]);
        if (obj == null)
        {
            Console.WriteLine("no active object " + words[0]);
            return;
        }
        if (words.Length == 1)
        {
            // Both are tried, so an object with a Button and a Toggle gets both clicks, and one
            // with neither is silently ignored.
            obj.GetComponent<Button>()?.Click();
            obj.GetComponent<Toggle>()?.Click();
            return;
        }
        foreach (MonoBehaviour m in obj.GetComponents<MonoBehaviour>())
        {
            // Matches on name and parameter count only, over public methods of each script in
            // component order. For example, "GameManager Cal_NextPlayerNumber 0 2 1 false" finds
            // the four-parameter method on MapGenerator and prints "Cal_NextPlayerNumber returned"
            // with the result.
            MethodInfo method = m.GetType().GetMethods().FirstOrDefault(x => x.Name == words[1] && x.GetParameters().Length == words.Length - 2);
            if (method == null) continue;
            try
            {
                // Convert.ChangeType with the invariant culture reads "1.5" as a float and "true"
                // as a bool; a string cannot be changed into an enum this way, so an enum
                // parameter lands in the InvalidCastException branch.
                object[] args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                object result = method.Invoke(m, args);
                if (method.ReturnType != typeof(void)) Console.WriteLine(words[1] + " returned " + result);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside the called method is logged as Unity would, and the
                // loop continues.
                Debug.LogError(e.InnerException);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                //引数が型に変換できない
                Console.WriteLine("bad argument for " + words[1] + ": " + e.Message);
            }
            // Only the first method that matches is tried, even when its arguments failed to
            // convert.
            return;
        }
        Console.WriteLine("no method " + words[1] + " on " + words[0]);
    }

    //盤上のブロックとそのマス
    private static string Board()
    {
        GameObject gm = GameObject.Find("GameManager");
        // Null before the game scene exists, or before MapGenerator_Setup has made the grid; the
        // report is then "-".
        MapGenerator.TileType[,] hex = gm == null ? null : gm.GetComponent<MapGenerator>().hexagonArray;
        if (hex == null) return "-";
        List<string> blocks = new List<string>();
        for (int x = 0; x < hex.GetLength(0); x++)
        {
            for (int y = 0; y < hex.GetLength(1); y++)
            {
                // Every tile kind from BLOCK0 upward is a player block or an item, printed with
                // its grid cell, for example "BLOCK1(3,5)".
                if (hex[x, y] >= MapGenerator.TileType.BLOCK0) blocks.Add(hex[x, y] + "(" + x + "," + y + ")");
            }
        }
        return string.Join(" ", blocks);
    }
}
