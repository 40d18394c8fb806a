/*
 * Defines the store catalog for Soomla. Every item is a single-use virtual good bought with real
 * money through PurchaseWithMarket, and no currencies, currency packs or categories are defined.
 * Each good is a static field that takes a display name, a description, an item ID, and a purchase
 * type holding a market product ID and a price. GetGoods gathers these fields into one array.
 */
using UnityEngine;
using Soomla.Store;

public class TTGameAssetStore : IStoreAssets {

  public TTGameAssetStore() {}

	/// <summary>
	/// Returns a fixed catalog version of 1.
	/// </summary>
	public int GetVersion() {
		return 1;
	}

	public VirtualCurrency[] GetCurrencies() {
		// Empty, so coins and gems are not store currencies here; the catalog consists only of
		// what GetGoods returns.
		return new VirtualCurrency[]{};
	}


	public VirtualGood[] GetGoods() {
		// Lists all 21 static goods below, in the order they are returned: 8 coin packs, 6 level
		// skips, 6 gem packs and the starter pack.
		return new VirtualGood[] {GoldenBall5000,GoldenBall12000,GoldenBall20000,GoldenBall30000,
			GoldenBall100000,GoldenBall350000,GoldenBall600000,GoldenBall1500000,SkipWarmUP,SkipLocalLevel,SkipStateLevel,
			SkipInterStateLevel,SkipContinetalLevel,SkipInternationalLevel,LevelSC1,LevelSC2,LevelSC3,
			LevelSC4,LevelSC5,LevelSC6,StarterPack
		};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{};
	}

	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}

//Golden Ball
	public static VirtualGood GoldenBall5000 = new SingleUseVG(
		"5,000 Golden Ball",
		"Get 5,000 Coins",
		"golden_ball_1000",
		new PurchaseWithMarket("golden_ball_1000", 0.99)
	);

	/// <summary>
	/// The arguments are, in order, the name, the description, the item ID, and the market product
	/// ID with its price, here 2.99.
	/// </summary>
	public static VirtualGood GoldenBall12000 = new SingleUseVG(
		"12,000 Golden Ball",
		"Get 12,000 Coins",
		"golden_ball_12000",
		new PurchaseWithMarket("golden_ball_2500", 2.99)
	);

	public static VirtualGood GoldenBall20000 = new SingleUseVG(
		"20,000 Golden Ball",
		"Get 20,000 Coins",
		"golden_ball_5000",
		new PurchaseWithMarket("golden_ball_5000", 3.99)
	);

	public static VirtualGood GoldenBall30000 = new SingleUseVG(
		"30,000 Golden Ball",
		"Get 30,000 Coins",
		"golden_ball_10000",
		new PurchaseWithMarket("golden_ball_10000", 4.99)
	);

	public static VirtualGood GoldenBall100000 = new SingleUseVG(
		"100,000 Golden Ball",
		"Get 100,000 Coins",
		"golden_ball_25000",
		new PurchaseWithMarket("golden_ball_25000", 9.99)
	);

	public static VirtualGood GoldenBall350000 = new SingleUseVG(
		"350,000 Golden Ball",
		"Get 350,000 Coins",
		"golden_ball_100000",
		new PurchaseWithMarket("golden_ball_100000", 24.99)
	);

	public static VirtualGood GoldenBall600000 = new SingleUseVG(
		"600,000 Golden Ball",
		"Get 600,000 Coins",
		"golden_ball_250000",
		new PurchaseWithMarket("golden_ball_250000", 49.99)
	);

	/// <summary>
	/// Largest coin pack, priced at 99.99; the coin count appears only in the name and description
	/// text.
	/// </summary>
	public static VirtualGood GoldenBall1500000 = new SingleUseVG(
		"1,500,000 Golden Ball",
		"Get 1,500,000 Coins",
		"golden_ball_999999",
		new PurchaseWithMarket("golden_ball_999999", 99.99)
	);

	/// <summary>
	/// Each skip item follows the same pattern, and prices climb with the level: 0.99 for warm-up,
	/// local and state, 2.99 for interstate and continental, and 4.99 for international.
	/// </summary>
	public static VirtualGood SkipWarmUP = new SingleUseVG(
		"Skip Warm-up Level",
		"Skip Warm-up Level",
		"skip_warmup_level",
		new PurchaseWithMarket("skip_warmup_level", 0.99)
	);

	public static VirtualGood SkipLocalLevel = new SingleUseVG(
		"Skip Local Level",
		"Skip Local Level",
		"skip_local_level",
		new PurchaseWithMarket("skip_local_level", 0.99)
	);

	public static VirtualGood SkipStateLevel = new SingleUseVG(
		"Skip State Level",
		"Skip State Level",
		"skip_state_level",
		new PurchaseWithMarket("skip_state_level", 0.99)
	);

	public static VirtualGood SkipInterStateLevel = new SingleUseVG(
		"Skip Interstate Level",
		"Skip Interstate Level",
		"skip_interstate_level",
		new PurchaseWithMarket("skip_interstate_level", 2.99)
	);

	public static VirtualGood SkipContinetalLevel = new SingleUseVG(
		"Skip Continental Level",
		"Skip Continental Level",
		"skip_continental_level",
		new PurchaseWithMarket("skip_continental_level", 2.99)
	);

	public static VirtualGood SkipInternationalLevel = new SingleUseVG(
		"Skip International Level",
		"Skip International Level",
		"skip_international_level",
		new PurchaseWithMarket("skip_international_level", 4.99)
	);

	//Level
	public static VirtualGood LevelSC1 = new SingleUseVG(
		"100 Gems",
		"Get 100 Gems",
		"level_gem_pack_1",
		new PurchaseWithMarket("level_gem_pack_1", 0.99)
	);

	/// <summary>
	/// Gem packs run from 100 gems at 0.99 to 14,400 at 99.99, and their item IDs match their
	/// product IDs.
	/// </summary>
	public static VirtualGood LevelSC2 = new SingleUseVG(
		"600 Gems",
		"Get 600 Gems",
		"level_gem_pack_2",
		new PurchaseWithMarket("level_gem_pack_2", 4.99)
	);

	public static VirtualGood LevelSC3 = new SingleUseVG(
		"1,300 Gems",
		"Get 1,300 Gems",
		"level_gem_pack_3",
		new PurchaseWithMarket("level_gem_pack_3", 9.99)
	);

	public static VirtualGood LevelSC4 = new SingleUseVG(
		"3,400 Gems",
		"Get 3,400 Gems",
		"level_gem_pack_4",
		new PurchaseWithMarket("level_gem_pack_4", 24.99)
	);

	public static VirtualGood LevelSC5 = new SingleUseVG(
		"7,000 Gems",
		"Get 7,000 Gems",
		"level_gem_pack_5",
		new PurchaseWithMarket("level_gem_pack_5", 49.99)
	);

	public static VirtualGood LevelSC6 = new SingleUseVG(
		"14,400 Gems",
		"Get 14,400 Gems",
		"level_gem_pack_6",
		new PurchaseWithMarket("level_gem_pack_6", 99.99)
	);


	/// <summary>
	/// A single-use good at 2.99 that uses the same string for its name and description, with
	/// matching item and product IDs.
	/// </summary>
	public static VirtualGood StarterPack = new SingleUseVG(
		"Starter Pack",
		"Starter Pack",
		"starter_pack",
		new PurchaseWithMarket("starter_pack", 2.99)
	);

}
