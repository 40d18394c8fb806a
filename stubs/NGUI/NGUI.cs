// Stand-in for NGUI, the UI kit of the older screens (the friends' leaderboard, the tile fade):
// widgets hold what they show; nothing is drawn or laid out. A UILabel is a Text here, so the host
// shows its text as it shows a Text's.
using UnityEngine;

public class UILabel : UnityEngine.UI.Text { }

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UISprite : UIWidget { }

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

/// <summary>Holds the request to reposition its children; with nothing drawn, there is no layout to redo.</summary>
public class UIGrid : MonoBehaviour
{
    public bool repositionNow;
}
