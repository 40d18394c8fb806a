// The game's enums, with the values that the code names.

public enum PlayerLevel { WARMUP, LOCAL, STATE, INTERSTATE, CONTINENTAL, INTERNATIONAL }

public enum MatchType { MATCH, QUATERFINAL, SEMIFINAL, FINAL }

/// <summary>
/// GuiManager.SetGameMode casts the GameMode pref straight to this enum, so a stored 1 gives EASY
/// and the default 0 gives NONE; InitConfig gives NONE the same speed as EASY, 1.2.
/// </summary>
public enum DifficultyLevel { NONE, EASY, MEDIUM, HARD }

/// <summary>
/// COMPUTER is the first member, so it is the value GameManager's matchMode has until something
/// sets it.
/// </summary>
public enum MatchMode { COMPUTER, MULTIPLAYER, CAREER, HTOH, QUICK, PRACTICE, QUICKPLAY, SELECTOR }

public enum MatchStatus { START, ABANDONED, END }

/// <summary>
/// Player and HitTurn both list AI before PLAYER, so AI is the default value 0 of each.
/// </summary>
public enum Player { AI, PLAYER }

public enum HitTurn { AI, PLAYER }

public enum VideoAdPurpose { NONE, XTRAENERGY, XTRAGB, REWARDPOINTS }

public enum PurchaseType { }

public enum AchievementType
{
    RALLY, BIGGER_BETTER, SMASHER_MASTER, RUINER_MASTER, TERMINATOR_MASTER, EXPERT_KILLER, CAREER_PROGRESS,
    POWERSHOT_MASTER, INVITE_FRIENDS, TOURNAMENT_WHITE_WASH, COLLECT_GB, TAG_DRINK, DRAWINGROOM_KING, STADIUM_KING,
    TOURNAMENT_ARENA, UNLOCK_STICKERS, H2H, POWERSHOT_KING, NOPOWERSHOT, HATTRICK_KING, WHITE_WASH_EXPERT,
    WHITE_WASH_MEDIUM, WHITE_WASH_BEGINNER, TOTAL_TIME_SPEND
}

public enum LevelMode { RALLY_MODE, CRICKET, BALLOON }

public enum LevelPlayerType { NONE, PLAYER, AI, RETURN_BOARD }

public enum LevelConstraints { POINT, TIME, CANT_BREAK_RALLY }

/// <summary>
/// DOUBLE_SCORE is another name for DOUBLE_POINT, the value 1, so the two compare equal and a
/// switch can hold a case for only one of them.
/// </summary>
public enum BoostType { DOUBLE_TIME, DOUBLE_POINT, DOUBLE_SCORE = DOUBLE_POINT }

public enum BallRacketHitType { SERVICE, RETURN }

public enum BallHitType { NONE, SIMPLE, FAST, DEFENCIVE, SWIRL, FASTSWIRL, POWERSHOT, SERVE }

public enum SpinSide { NONE, LEFT, RIGTH }

public enum PlayerSide { BACK, FRONT }

public enum BoardType { BLACK, RED }

public enum BalloonType { RED, GREEN, BLUE }

public enum GuideLineType
{
    FORCE_PLAY, REPLAY_LEVEL, CONSTRAINT_TIME, CONSTRAINT_RALLY, UPGRADE_SPEED, UPGRADE_SPIN, UPGRADE_CONTROL, BOOST_POINT, BOOST_TIME
}

public enum LevelShopViewType { BOOST, IAP }

public enum PauseActionType { PLAY, PAUSE, LEAVE }

public enum BoostItemState { LOCKED, CAN_APPLIED, CANT_APPLIED, APPLIED }
