/*
 * Switches a shop between its boost and in-app purchase panels, showing one and hiding the other,
 * and stores which one is current in type. OnBoost and OnIap call ShowView only when the requested
 * panel differs from the current one.
 */
using UnityEngine;

public class LevelShopView : MonoBehaviour
{
    public LevelBoostView levelBoostView;
    public LevelIAPView levelIAPView;

    private LevelShopViewType type;

    public void ShowView (LevelShopViewType type)
    {
        this.type = type;
        if (type == LevelShopViewType.BOOST) {
            levelBoostView.ShowView ();
            levelIAPView.HideView ();
        }
        else {
            levelBoostView.HideView ();
            levelIAPView.ShowView ();
        }
        gameObject.SetActive (true);
    }

    public void HideView ()
    {
        gameObject.SetActive (false);
    }

    public void OnBoost ()
    {
        if (type != LevelShopViewType.BOOST) {
            ShowView (LevelShopViewType.BOOST);
        }
    }

    public void OnIap ()
    {
        if (type != LevelShopViewType.IAP) {
            ShowView (LevelShopViewType.IAP);
        }
    }

    public void OnClose ()
    {
        HideView ();
    }
}
