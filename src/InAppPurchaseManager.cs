/// <summary>The in-app purchase manager, known by this name to the screens and data; InAppPurchaseManager1 is its older name.</summary>
public class InAppPurchaseManager : InAppPurchaseManager1
{
}
