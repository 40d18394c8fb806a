using System;
using Tag.TT.UI;
using UnityEngine.UI;

/// <summary>A bet of a Wi-Fi game: the golden balls it is played for, the room's scene and the ball's picture.</summary>
[Serializable]
public class BetItem
{
    public long price;
    public int sceneID;
    public Image imageGoldanBall;
}

/// <summary>The bets a Wi-Fi game is hosted for; the selected one goes into the hotspot's name.</summary>
public class BetView : BaseView
{
    public int selectedBetIndex;
    public BetItem[] betItems;

    /// <summary>A bet's button.</summary>
    public void OnSelectBet(int index)
    {
        selectedBetIndex = index;
    }
}
