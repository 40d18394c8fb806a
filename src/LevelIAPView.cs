/*
 * Shows or hides the in-app purchase panel and recolors its title tab: white text on activeColor
 * when shown, black text on deactiveColor when hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIAPView : MonoBehaviour
{
    public Text textTitle;
    public Image textTitleBg;

    public Color activeColor;
    public Color deactiveColor;

    public void ShowView ()
    {
        textTitle.color = Color.white;
        textTitleBg.color = activeColor;
        gameObject.SetActive (true);
    }

    public void HideView ()
    {
        textTitle.color = Color.black;
        textTitleBg.color = deactiveColor;
        gameObject.SetActive (false);
    }
}
