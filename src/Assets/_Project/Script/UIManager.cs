/*
 * Hooks the GameManager's rotate, sort and new-game buttons on the same object to their actions
 * and starts random background music. Each call adds another set of listeners, so one call per
 * game setup keeps a click from running twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    //ボタンと処理をつなぎ、BGMを流す
    public void UI_Setup()
    {
        GameManager gm = GetComponent<GameManager>();

        gm.buttonRotR.GetComponent<Button>().onClick.AddListener(() => gm.Tile_Rotation(true, false));
        gm.buttonRotL.GetComponent<Button>().onClick.AddListener(() => gm.Tile_Rotation(false, false));
        gm.buttonSorting.GetComponent<Button>().onClick.AddListener(() => gm.Tile_Sort());
        //ゲーム終了後、新しいゲームへ
        gm.buttonNewGame.GetComponent<Button>().onClick.AddListener(() => LoadScene.Load_GameMain());

        //BGM再生
        gm.criManager.GetComponent<CriMusicManager>().Music_Random_Play();
    }
}
