/// <summary>
/// Walks the player through getting and equipping a boost the first time it unlocks. Show starts
/// only when the number of cleared levels equals the boost's unlock level and the player owns none
/// of that boost. The steps are force-clicks on the boost slot, then on the shop item (made free),
/// then the buy, then the slot again to equip. Each callback sets up the next force-click, and
/// IsShown is saved only after the equip click, so the guide stays unmarked if the player leaves
/// partway.
/// </summary>
public class BuyBoostGuideLine : GuideLine
{
	public BoostType boostType;

	Level level;
	LevelBoostItemView itemView;

	public override bool Show ()
	{
		base.Show ();

		level = GuiManager.instance.gamePlayLevelInfoView.level;

		if (!IsShown && LevelUnlockManager.instance.noOfLevelCleared == BoostManager.Instance.GetBoostUnlockLevel (boostType) && BoostManager.Instance.GetBoostCount (boostType) == 0) {
			StartShowing ();
			return true;
		}

		return false;
	}

	void StartShowing ()
	{
		GuiManager.instance.guideLineMsgView.ShowViewForceClick (GetMsg (), GuiManager.instance.gamePlayLevelInfoView.GetBoostItem (boostType).transform, OnBoostItemClick, 120, 190, 50);
	}

	string GetMsg ()
	{
		if (boostType == BoostType.DOUBLE_SCORE) {
			return LevelGuider.Instance.msgs.boostDoublePoint;
		} else if (boostType == BoostType.DOUBLE_TIME) {
			return LevelGuider.Instance.msgs.boostDoubleTime;
		}

		return string.Empty;
	}

	void OnBoostItemClick ()
	{
		GuiManager.instance.gamePlayLevelInfoView.GetBoostItem (boostType).OnClick ();

		itemView = GuiManager.instance.levelShopView.levelBoostView.GetBoostItem (boostType);
		itemView.SetForFree ();

		GuiManager.instance.guideLineMsgView.ShowViewForceClickNoMsg (itemView.transform, OnBuyBoostClick, 280, 280);
	}

	void OnBuyBoostClick ()
	{
		itemView.BuyBoost ();
		GuiManager.instance.levelShopView.OnClose ();

		GuiManager.instance.gamePlayLevelInfoView.SetBoosts ();
		GuiManager.instance.guideLineMsgView.ShowViewForceClickNoMsg (GuiManager.instance.gamePlayLevelInfoView.GetBoostItem (boostType).transform, OnBoostItemEquip, 120, 190);
	}

	void OnBoostItemEquip ()
	{
		GuiManager.instance.gamePlayLevelInfoView.GetBoostItem (boostType).OnClick ();
		IsShown = true;
	}
}
