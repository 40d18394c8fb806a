/*
 * A popup naming the level to complete for an unlock; levelNo 3 gives the text "level 3-1".
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockHintView : MonoBehaviour
{
    public Text textMsg;

    public void ShowView (int levelNo)
    {
        textMsg.text = "complete\nlevel " + levelNo + "-1\nto unlock";
        gameObject.SetActive (true);
    }

    public void HideView ()
    {
        gameObject.SetActive (false);
    }

    public void OnClose ()
    {
        HideView ();
    }
}
