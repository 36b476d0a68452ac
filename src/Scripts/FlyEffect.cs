/*
 * Colours a sprite and moves it along a curved path, through a random point, to a target. When it
 * arrives, it applies the action code it was given to the GameManager and then destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class FlyEffect : MonoBehaviour
{
    private Sequence sequence;

    private GameObject gameManager;

    public void FlyBall(int pln, Vector3 endPos, Color clr, float moveTime, bool isGoal)
    {
        gameManager = GameObject.Find("GameManager");
        Transform thisTran = GetComponent<Transform>();
        GetComponent<SpriteRenderer>().color = clr;
        // Int arguments pick the int overload, so x falls in -9 to 8 and y in -5 to 4 before
        // becoming floats.
        float randX = Random.Range(-9, 9);
        float randY = Random.Range(-5, 5);
        sequence = DOTween.Sequence();
        Vector3[] endAfterPos = new Vector3[2];
        endAfterPos[0] = new Vector3(randX, randY, 0);
        endAfterPos[1] = endPos;

        sequence.Append(thisTran.DOLocalPath(endAfterPos, moveTime, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetEase(Ease.OutCubic).OnComplete(() => MoveEnd(pln, isGoal)));    //移動させる
        // The sequence ends with the path tween, so MoveEnd runs before the object is destroyed.
        sequence.Play().OnComplete(() => DestroyItem());
    }

    private void MoveEnd(int pln, bool isGoal)
    {
        GameManager gameManager = this.gameManager.GetComponent<GameManager>();


        // Codes 0 to 3 score that player only on a goal; -3 scores the current turn with the
        // double flag.
        if (pln >= 0)
        {
            if(isGoal)
            {
                gameManager.Score_Update(pln, false);
            }
        }
        else
        {
            if (pln == -1)
            {
                gameManager.Status_Reverse_Update();
            }
            else if (pln == -2)
            {
                gameManager.Status_Skip_Update();
            }
            else if (pln == -3)
            {
                gameManager.Score_Update(gameManager.pl_turn, true);
            }
        }
    }

    private void DestroyItem()
    {
        sequence.Kill();
        Destroy(this.gameObject);
    }
}
