/*
 * Drives one ball on a UI board. Setup chooses its sprite and letter from its tile type, tweens it
 * to full scale, and starts a coroutine that keeps it counter-rotated against the GameManager's
 * hex panel. MoveOtherPoint tweens the ball to a new board position. When that move is flagged as
 * a goal, GoalItem spawns a fly effect, passes it a target, colour and action code chosen by tile
 * type, and then destroys the ball. The GameManager object is looked up in Ball_Setup, so setup
 * must run before any move or goal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BallManager : MonoBehaviour
{
    /// <summary>
    /// Board coordinate of the ball, replaced on every MoveOtherPoint.
    /// </summary>
    public Vector3Int ballPos;
    public MapGenerator.TileType ballType;
    public GameObject itemType;
    public Sprite[] ballImage;
    private Sequence sequence;
    /// <summary>
    /// Set by the latest MoveOtherPoint; only a goal move leads to GoalItem.
    /// </summary>
    public bool isGoal;
    private RectTransform thisRectTran;

    public GameObject flyEffectObj;
    private GameObject gameManager;

    //ここでスキン選択、アイテムの見た目の反映を行う
    public void Ball_Setup(Vector3Int pos, MapGenerator.TileType bltype)
    {
        // Looked up by object name; ChangeAngle and GoalItem both read it later.
        gameManager = GameObject.Find("GameManager");
        ballPos = pos;
        ballType = bltype;
        isGoal = false;
        thisRectTran = GetComponent<RectTransform>();

        this.GetComponent<Image>().sprite = Ball_Sprite();
        itemType.GetComponent<Text>().text = textItemType();
        sequence = DOTween.Sequence();
        // Tweens the scale linearly to (1,1,1) over 0.1 seconds.
        sequence.Append(thisRectTran.DOScale(Vector3.one, 0.1f).SetEase(Ease.Linear));

        sequence.Play();

        // The loop never exits on its own; it ends when this object is destroyed.
        StartCoroutine(ChangeAngle());
    }

    IEnumerator ChangeAngle()
    {
        GameManager gm = gameManager.GetComponent<GameManager>();
        while(true)
        {
            Vector3 eulerAngle = gm.panelHexTile.GetComponent<RectTransform>().eulerAngles;
            // Uses the negated panel angles as local rotation, refreshed every 0.02 s; for
            // example, a panel at z 60 gives the ball a local z of -60.
            thisRectTran.localRotation = Quaternion.Euler(-eulerAngle);
            
            yield return new WaitForSeconds(0.02f);
        }

        
    }

    private string textItemType()
    {
        // Types other than reverse, skip and double get empty text.
        string textType = "";
        switch (ballType)
        {
            case MapGenerator.TileType.BLOCK_REVERSE:
                textType = "R";
                break;
            case MapGenerator.TileType.BLOCK_SKIP:
                textType = "S";
                break;
            case MapGenerator.TileType.BLOCK_DOUBLE:
                textType = "D";
                break;
        }
        return textType;
    }

    private Sprite Ball_Sprite()
    {
        // Index 0 is the fallback for unlisted types; BLOCK_DOUBLE needs ballImage to hold at
        // least 7 sprites.
        Sprite ballSprite = ballImage[0];
        switch (ballType)
        {
            case MapGenerator.TileType.BLOCK0:
                ballSprite = ballImage[0];
                break;
            case MapGenerator.TileType.BLOCK1:
                ballSprite = ballImage[1];
                break;
            case MapGenerator.TileType.BLOCK2:
                ballSprite = ballImage[2];
                break;
            case MapGenerator.TileType.BLOCK3:
                ballSprite = ballImage[3];
                break;
            case MapGenerator.TileType.BLOCK_REVERSE:
                ballSprite = ballImage[4];
                break;
            case MapGenerator.TileType.BLOCK_SKIP:
                ballSprite = ballImage[5];
                break;
            case MapGenerator.TileType.BLOCK_DOUBLE:
                ballSprite = ballImage[6];
                break;
        }
        return ballSprite;
    }

    public void MoveOtherPoint(Vector3Int nextV3Int, Vector3 pos, float fallTime, bool isG)
    {
        ballPos = nextV3Int;
        // The field now refers to this move's sequence, which is the one DestroyItem kills.
        sequence = DOTween.Sequence();
        isGoal = isG;
        if(!isGoal)
        {
            sequence.Append(thisRectTran.DOLocalMove(pos, fallTime).SetEase(Ease.Linear));
            sequence.Play();
        }
            
        if(isGoal)
        {
            sequence.Append(thisRectTran.DOLocalMove(pos, fallTime).SetEase(Ease.Linear));
            // Only goal moves attach the completion callback; both branches run the same tween.
            sequence.Play().OnComplete(() => GoalItem(isGoal));
        }
        
    }

    private void GoalItem(bool isGoal)
    {
        GameManager gameManager = this.gameManager.GetComponent<GameManager>();
        GameObject flyEffect = Instantiate(flyEffectObj);
        flyEffect.transform.SetParent(gameManager.particleParent.transform, false);
        flyEffect.transform.position = this.transform.position;
        Vector3 goalPos = Vector3.zero;
        Color flyColor = Color.white;
        float flyMoveTime = gameManager.flyEffect_time;
        // Action code read by FlyEffect.MoveEnd: 0 to 3 score that player, -1 reverses, -2 skips,
        // -3 doubles for the current turn.
        int plus_pl = 0;
        switch(ballType)
        {
            case MapGenerator.TileType.BLOCK0:
                goalPos = new Vector3(-6, 13, 0);
                flyColor = Color.blue;
                plus_pl = 0;
                break;
            case MapGenerator.TileType.BLOCK1:
                goalPos = new Vector3(-2, 13, 0);
                flyColor = Color.green;
                plus_pl = 1;
                break;
            case MapGenerator.TileType.BLOCK2:
                goalPos = new Vector3(2, 13, 0);
                flyColor = Color.red;
                plus_pl = 2;
                break;
            case MapGenerator.TileType.BLOCK3:
                goalPos = new Vector3(6, 13, 0);
                flyColor = Color.yellow;
                plus_pl = 3;
                break;
            case MapGenerator.TileType.BLOCK_REVERSE:
                goalPos = new Vector3(6.25f, 6.25f, 0);
                flyColor = Color.cyan;
                plus_pl = -1;
                break;
            case MapGenerator.TileType.BLOCK_SKIP:
                goalPos = new Vector3(6.25f, 6.25f, 0);
                flyColor = Color.magenta;
                plus_pl = -2;
                break;
            case MapGenerator.TileType.BLOCK_DOUBLE:
                // Targets the current player's slot; for example, pl_turn 2 gives x = -6 + 8 = 2,
                // the same spot as BLOCK2.
                goalPos = new Vector3(-6 + 4 * gameManager.pl_turn, 13, 0);
                flyColor = Color.white;
                plus_pl = -3;
                break;
        }

        flyEffect.GetComponent<FlyEffect>().FlyBall(
            plus_pl, goalPos
            , flyColor, flyMoveTime, isGoal
            );

        // The ball goes away at once, while the fly effect carries on with its own tween.
        DestroyItem();
    }

    private void DestroyItem()
    {
        sequence.Kill();
        Destroy(this.gameObject);
    }
}
