/*
 * Picks a random sprite from bgImg when the object starts and shows it on the Image. Indices 0 to
 * 5 turn the RectTransform upside down; higher indices leave it upright.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackGround : MonoBehaviour
{
    public Sprite[] bgImg;
    
    void Start()
    {
        RndImg();
    }

    public void RndImg()
    {
        // The int overload excludes the upper bound, so n runs from 0 to Length-1.
        int n = Random.Range(0, bgImg.Length);
        ChangeBackImg(n);
        if(n <= 5)
        {
            GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 180);
        }
        else
        {
            GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    private void ChangeBackImg(int num)
    {
        GetComponent<Image>().sprite = bgImg[num];
    }
}
