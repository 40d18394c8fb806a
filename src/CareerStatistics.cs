/*
 * Holds the career-mode economy tables: warm-up match rewards and, for each tournament tier from
 * local to international, five entry fees, five base rewards and the in-app product that skips the
 * tier. Only the bool constructor fills these tables. CareerStatistics answers lookups by
 * PlayerLevel, mapping LOCAL through INTERNATIONAL to list positions 0 to 4, so those positions
 * depend on the order of insertion. Tournament rewards are split across match stages by
 * CareerTournamentLevel, while warm-up rewards come straight from a flat list.
 */
using UnityEngine;
using System.Collections.Generic;


public class CareerStatistics
{
    private WarmUPStatestics _warmUPStatistics;
    private List<CareerTournamentLevel> _careerTournamentLevels;

    public CareerStatistics()
    {
        
    }

    /// <summary>
    /// Builds the tables; the bool is not read. Each tier's arrays hold five entries, and the
    /// warm-up list also holds five rewards, so matchOrTournamentIndex must be 0 to 4 in every
    /// lookup.
    /// </summary>
    public CareerStatistics(bool isInitializing)
    {
        _warmUPStatistics = new WarmUPStatestics(new List<int> { 300, 600, 900, 1200, 1500 }, InAppPurchaseManager.InAppProducts.SkipWarmUP);
        _careerTournamentLevels = new List<CareerTournamentLevel>();
        // Insertion order fixes the tier index that the switch statements below rely on: LOCAL 0,
        // STATE 1, INTERSTATE 2, CONTINENTAL 3, INTERNATIONAL 4. Reordering these calls would hand
        // out another tier's fees, rewards and skip product.
        _careerTournamentLevels.Add(new CareerTournamentLevel()
        {
            PlayerLevel = PlayerLevel.LOCAL,
            EntryFees = new int[] { 1000, 1500, 2000, 2500, 3000 },
            RewardGB = new int[] { 2000, 3000, 4000, 5000, 6000 },
            SkipInAppProduct = InAppPurchaseManager.InAppProducts.SkipLocalLevel
        });
        _careerTournamentLevels.Add(new CareerTournamentLevel()
        {
            PlayerLevel = PlayerLevel.STATE,
            EntryFees = new int[] { 5000, 7000, 9000, 11000, 13000 },
            RewardGB = new int[] { 10000, 20000, 32000, 42000, 62500 },
            SkipInAppProduct = InAppPurchaseManager.InAppProducts.SkipStateLevel
        });
        _careerTournamentLevels.Add(new CareerTournamentLevel()
        {
            PlayerLevel = PlayerLevel.INTERSTATE,
            EntryFees = new int[] { 10000, 11000, 12000, 13000, 14000 },
            RewardGB = new int[] { 32500, 35750, 39000, 42250, 45500 },
            SkipInAppProduct = InAppPurchaseManager.InAppProducts.SkipInterStateLevel
        }); _careerTournamentLevels.Add(new CareerTournamentLevel()
        {
            PlayerLevel = PlayerLevel.CONTINENTAL,
            EntryFees = new int[] { 40000, 44000, 48000, 52000, 56000 },
            RewardGB = new int[] { 180000, 198000, 216000, 234000, 252000 },
            SkipInAppProduct = InAppPurchaseManager.InAppProducts.SkipContinetalLevel
        }); _careerTournamentLevels.Add(new CareerTournamentLevel()
        {
            PlayerLevel = PlayerLevel.INTERNATIONAL,
            EntryFees = new int[] { 160000, 200000, 240000, 280000, 320000 },
            RewardGB = new int[] { 1280000, 1600000, 1920000, 2240000, 2560000 },
            SkipInAppProduct = InAppPurchaseManager.InAppProducts.SkipInternationalLevel
        });
    }

    public WarmUPStatestics WarmUPStatistics
    {
        get { return _warmUPStatistics; }
        set { _warmUPStatistics = value; }
    }

    public List<CareerTournamentLevel> CareerTournamentLevels
    {
        get { return _careerTournamentLevels; }
        set { _careerTournamentLevels = value; }
    }

    public void GetCareerTournamentLevel(PlayerLevel playerLevel)
    {
        switch (playerLevel)
        {
            case PlayerLevel.WARMUP:
                break;
            case PlayerLevel.LOCAL:
                break;
            case PlayerLevel.STATE:
                break;
            case PlayerLevel.INTERSTATE:
                break;
            case PlayerLevel.CONTINENTAL:
                break;
            case PlayerLevel.INTERNATIONAL:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// WARMUP reads from the warm-up table rather than the tier list. Any level not listed falls to
    /// default and returns None.
    /// </summary>
    public InAppPurchaseManager.InAppProducts GetSkipInAppProduct(PlayerLevel playerLevel)
    {
        InAppPurchaseManager.InAppProducts value = InAppPurchaseManager.InAppProducts.None;
        switch (playerLevel)
        {
            case PlayerLevel.WARMUP:
                value = _warmUPStatistics.GetSkipInAppProduct();
                break;
            case PlayerLevel.LOCAL:
                value = _careerTournamentLevels[0].SkipInAppProduct;
                break;
            case PlayerLevel.STATE:
                value = _careerTournamentLevels[1].SkipInAppProduct;
                break;
            case PlayerLevel.INTERSTATE:
                value = _careerTournamentLevels[2].SkipInAppProduct;
                break;
            case PlayerLevel.CONTINENTAL:
                value = _careerTournamentLevels[3].SkipInAppProduct;
                break;
            case PlayerLevel.INTERNATIONAL:
                value = _careerTournamentLevels[4].SkipInAppProduct;
                break;
            default:
                break;
        }
        return value;
    }

    /// <summary>
    /// WARMUP ignores matchType and returns the full warm-up reward at that index. The tiers pass
    /// matchType on, so their base reward is scaled per stage. An index outside 0 to 4 throws, from
    /// the List for warm-up or from the array for the tiers. Levels that are not listed give 0.
    /// </summary>
    public int GetRewardGB(PlayerLevel level, MatchType matchType,int matchOrTournamentIndex)
    {
        int value = 0;
        switch (level)
        {
            case PlayerLevel.WARMUP:
                value = _warmUPStatistics.GetRewardGB(matchOrTournamentIndex);
                break;
            case PlayerLevel.LOCAL:
                value = _careerTournamentLevels[0].GetRewardGB(matchOrTournamentIndex, matchType);
                break;
            case PlayerLevel.STATE:
                value = _careerTournamentLevels[1].GetRewardGB(matchOrTournamentIndex, matchType);
                break;
            case PlayerLevel.INTERSTATE:
                value = _careerTournamentLevels[2].GetRewardGB(matchOrTournamentIndex, matchType);
                break;
            case PlayerLevel.CONTINENTAL:
                value = _careerTournamentLevels[3].GetRewardGB(matchOrTournamentIndex, matchType);
                break;
            case PlayerLevel.INTERNATIONAL:
                value = _careerTournamentLevels[4].GetRewardGB(matchOrTournamentIndex, matchType);
                break;
            default:
                break;
        }
        return value;
    }

    /// <summary>
    /// WARMUP has no fee table, so it falls to default and yields 0. Example: STATE with index 2
    /// reads _careerTournamentLevels[1].EntryFees[2], which is 9000.
    /// </summary>
    public int GetInitialFeesGB (PlayerLevel level,int matchOrTournamentIndex)
    {
        int value = 0;
        switch (level)
        {
            case PlayerLevel.LOCAL:
                value = _careerTournamentLevels[0].EntryFees[matchOrTournamentIndex];
                break;
            case PlayerLevel.STATE:
                value = _careerTournamentLevels[1].EntryFees[matchOrTournamentIndex];
                break;
            case PlayerLevel.INTERSTATE:
                value = _careerTournamentLevels[2].EntryFees[matchOrTournamentIndex];
                break;
            case PlayerLevel.CONTINENTAL:
                value = _careerTournamentLevels[3].EntryFees[matchOrTournamentIndex];
                break;
            case PlayerLevel.INTERNATIONAL:
                value = _careerTournamentLevels[4].EntryFees[matchOrTournamentIndex];
                break;
            default:
                break;
        }
        return value;
    }
}

/// <summary>
/// Warm-up table: a flat list of per-match rewards plus one skip product. The parameterless
/// constructor leaves rewardGB null, so GetRewardGB throws until RewardGB is assigned.
/// </summary>
public class WarmUPStatestics
{
    private List<int> rewardGB;
    private InAppPurchaseManager.InAppProducts skipInAppProduct;

    public WarmUPStatestics() {

	}

	public WarmUPStatestics(List<int> rewardGB, InAppPurchaseManager.InAppProducts skipInAppProduct)
	{
		this.rewardGB = rewardGB;
		this.skipInAppProduct = skipInAppProduct;
	}

	public List<int> RewardGB
    {
        get { return rewardGB; }
        set { rewardGB = value; }
    }
    
    public InAppPurchaseManager.InAppProducts SkipInAppProduct
    {
        get { return skipInAppProduct; }
        set { skipInAppProduct = value; }
    }

    /// <summary>
    /// Indexes the list directly, so a matchIndex outside the list throws
    /// ArgumentOutOfRangeException instead of returning 0.
    /// </summary>
    public int GetRewardGB(int matchIndex)
    {
        return rewardGB[matchIndex];
    }

    public InAppPurchaseManager.InAppProducts GetSkipInAppProduct()
    {
        return skipInAppProduct;
    }
}

/// <summary>
/// One career tier. EntryFees and RewardGB are parallel arrays indexed by tournament number within
/// the tier.
/// </summary>
public class CareerTournamentLevel
{
    private PlayerLevel _playerLevel;
    private int[] _entryFees;
    private int[] _rewardGB;
    private InAppPurchaseManager.InAppProducts _skipInAppProduct;

	public CareerTournamentLevel()
	{

	}

	public PlayerLevel PlayerLevel
    {
        get { return _playerLevel; }
        set { _playerLevel = value; }
    }

    public int[] EntryFees
    {
        get { return _entryFees; }
        set { _entryFees = value; }
    }

    public int[] RewardGB
    {
        get { return _rewardGB; }
        set { _rewardGB = value; }
    }

    public InAppPurchaseManager.InAppProducts SkipInAppProduct
    {
        get { return _skipInAppProduct; }
        set { _skipInAppProduct = value; }
    }

    /// <summary>
    /// Pays a share of the tournament's base reward by stage: 10% for a plain match, 20% for a
    /// quarterfinal, 30% for a semifinal and 40% for a final. These shares add up to 100%. The
    /// float product is truncated by the int cast. Example: LOCAL tournament 0 has a base of 2000,
    /// so a FINAL gives (int)(2000 * 0.4f) = 800. Any other MatchType returns 0.
    /// </summary>
    public int GetRewardGB(int tournamentIndex, MatchType matchType)
    {
        int value = 0;
        switch (matchType)
        {
            case MatchType.MATCH:
                value = (int)(_rewardGB[tournamentIndex] * 0.1f);
                break;
            case MatchType.QUATERFINAL:
                value = (int)(_rewardGB[tournamentIndex] * 0.2f);
                break;
            case MatchType.SEMIFINAL:
                value = (int)(_rewardGB[tournamentIndex] * 0.3f);
                break;
            case MatchType.FINAL:
                value = (int)(_rewardGB[tournamentIndex] * 0.4f);
                break;
            default:
                break;
        }
        return value;
    }
}
