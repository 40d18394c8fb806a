/*
 * Fills one daily reward card with its PC and SC amounts and colours it either as today's card or
 * as an ordinary one. SetActive writes the amounts, then parses one pair of hex colour strings
 * into the header and background images and shows or hides the today marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardItem : MonoBehaviour
{
    public Image colorChangeImageBackground;
    public Image colorChangeImageHeader;
    public Image todayImage;
    string deActiveBackgroundColor = "#FFFFFFFF";
    string deActiveHeaderColor = "#3893AFFF";
    string activeBackgroundColor = "#FFFF00FF";
    string activeHeaderColor = "#62FF00FF";
    public Reward reward;
    public Text textTitle;
    public Text textPC;
    public Text textSC;
    public void SetActive(bool canActiveReward = false)
    {
        // TryParseHtmlString fills l_color through out; its success flag is ignored, and the same
        // variable is reused for the second colour.
        Color l_color = new Color();
        textPC.text = reward.pc.ToString();
        textSC.text = reward.sc.ToString();
        if (canActiveReward)
        {
            ColorUtility.TryParseHtmlString(activeHeaderColor, out l_color);
            colorChangeImageHeader.color = l_color;
            ColorUtility.TryParseHtmlString(activeBackgroundColor, out l_color);
            colorChangeImageBackground.color = l_color;
            todayImage.gameObject.SetActive(true);
        }
        else
        {
            ColorUtility.TryParseHtmlString(deActiveHeaderColor, out l_color);
            colorChangeImageHeader.color = l_color;
            ColorUtility.TryParseHtmlString(deActiveBackgroundColor, out l_color);
            colorChangeImageBackground.color = l_color;
            todayImage.gameObject.SetActive(false);
        }
    }
}
