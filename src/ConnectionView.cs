using Tag.TT.UI;

/// <summary>The Wi-Fi play screen, where a game is hosted or joined; it goes once the two games are connected.</summary>
public class ConnectionView : BaseView
{
}
