/*
 * Lays out one hexagonal UI cell and draws its walls. HexCell_Setup is the only entry point. It
 * stores the cell's position, type and connection flags and enlarges the cell's scale by
 * 1/cos(30°) with a 1.01 margin, so a scale of 1 becomes about 1.166. It then places six vertex
 * markers on a circle, stretches each side object between two neighbouring vertices, hides sides
 * that are connected and colours the background by tile type.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// ヘックスマスの処理
/// </summary>
public class HexTile : MonoBehaviour
{

    public Vector3Int tPos;
    public MapGenerator.TileType tType;

    //どこと繋がっているか
    public bool[] connect;

    /// <summary>
    /// Sides use vertex i and (i + 1) % 6, so this array needs six entries, and connect needs at
    /// least as many entries as sideObj.
    /// </summary>
    public GameObject[] vertexObj;
    public GameObject[] sideObj;



    //穴タイルの中図
    public GameObject imageHole;


    /// <summary>
    /// セットアップ
    /// </summary>
    public void HexCell_Setup(Vector3Int cellPos, MapGenerator.TileType tileType, bool[] cn,Color tileColor)
    {

        tPos = cellPos;
        tType = tileType;
        connect = cn;


        //メインスクエアの参照
        RectTransform rt = this.GetComponent<RectTransform>();
        //頂点座標算出のための半径
        float r = rt.sizeDelta.x / 2.0f;

        //大きさを変えると隙間ができる
        float s = rt.localScale.y / Mathf.Cos(Mathf.PI / 6) * 1.01f;
        //隙間ができる場合はHexMap自体の座標も変更
        rt.localScale = new Vector3(s, s, 1);

        //頂点座標算出
        for (int i = 0; i < vertexObj.Length; i++)
        {
            RectTransform c_rt = vertexObj[i].GetComponent<RectTransform>();

            // Angles run 300°, 360°, 420°… in 60° steps, putting vertices at 0° and 180°, which
            // gives a flat-topped hexagon of radius r.
            float rad = ((300) + i * 60) * Mathf.Deg2Rad;

            float x = Mathf.Cos(rad) * r;
            float y = Mathf.Sin(rad) * r;

            //subSquare位置に六角形を配置する
            c_rt.localPosition = new Vector3(x, y, 0);
            c_rt.localScale = new Vector3(0.12f, 0.12f, 1.0f);

        }

        //辺生成(頂点から作る)
        for (int i = 0; i < sideObj.Length; i++)
        {

            //生成位置
            RectTransform rt_a = vertexObj[i].GetComponent<RectTransform>();
            // The modulo wraps side 5 back to vertex 0 and closes the outline.
            RectTransform rt_b = vertexObj[(i + 1) % 6].GetComponent<RectTransform>();

            RectTransform c_rt = sideObj[i].GetComponent<RectTransform>();


            //位置は頂点Aと頂点Bの中心
            c_rt.localPosition = (rt_a.localPosition + rt_b.localPosition) / 2;


            //頂点Aと頂点Bの角度算出
            float _x = rt_a.localPosition.x - rt_b.localPosition.x;
            float _y = rt_a.localPosition.y - rt_b.localPosition.y;

            // Atan2 is given (x, y) rather than (y, x), so the angle is measured from the y axis
            // and the side's height runs along the edge; e.g. vertices at 300° and 0° give dx =
            // -0.5r and dy = -0.866r, so Atan2 returns -150° and the rotation is 150°.
            float _r = Mathf.Atan2(_x, _y) * Mathf.Rad2Deg;
            c_rt.localRotation = Quaternion.Euler(0, 0, -_r);

            //頂点Aと頂点Bとの距離算出
            float _s = Vector2.Distance(rt_a.localPosition, rt_b.localPosition);

            //サイズ設定
            Vector2 _size = new Vector2(rt_a.sizeDelta.x / 3, _s / c_rt.localScale.x);
            // Length is divided by the side's own x scale so that after scaling it spans the
            // vertex gap, which equals r for a regular hexagon; the width is a third of a vertex
            // marker's width.
            c_rt.sizeDelta = _size;

            //壁なら有効、通路なら無効。
            sideObj[i].gameObject.GetComponent<Image>().enabled = !connect[i];
        }

        Image cellBg = this.GetComponent<Image>();

        //タイルの種類に応じて対応する色にする
        switch (tileType)
        {

            // Only GROUND and HOLE use tileColor and set the hole image; WALL and SELF leave
            // imageHole as it was.
            case MapGenerator.TileType.WALL:
                cellBg.color = Color.gray; // 壁の場合、色をグレーに設定
                break;
            case MapGenerator.TileType.GROUND:
                cellBg.color = tileColor;
                imageHole.gameObject.GetComponent<Image>().enabled = false;
                break;
            case MapGenerator.TileType.SELF:
                cellBg.color = Color.cyan;
                break;
            case MapGenerator.TileType.HOLE:
                cellBg.color = tileColor;
                imageHole.gameObject.GetComponent<Image>().enabled = true;
                break;
        }
    }
}
