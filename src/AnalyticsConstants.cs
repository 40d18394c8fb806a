/// <summary>
/// Holds lowercase snake_case strings that serve as event names, parameter keys and parameter
/// values, grouped by difficulty, game mode, career tier, tournament, ads, tutorial and menu
/// actions. Every member is a public static string field, not const or readonly, so any code can
/// reassign one and every later reader sees the new value. Nothing here computes or checks
/// anything, and the values are read without creating an instance.
/// </summary>
public class AnalyticsConstants
{   
    /// <summary>
    /// The key comes first, then its three values, which are plain words without the key as a
    /// prefix.
    /// </summary>
    public static string DIFFICULTY = "difficulty";
    public static string BEGINNER = "beginner";
    public static string INTERMEDIATE = "intermediate";
    public static string EXPERT = "expert";

    /// <summary>
    /// One start name and three distinct outcome names: won, lost and abandoned.
    /// </summary>
    public static string QUICKPLAY_GAME_START = "quickplay_game_start";
    public static string QUICKPLAY_GAME_WON = "quickplay_game_won";
    public static string QUICKPLAY_GAME_LOST = "quickplay_game_lost";
    public static string QUICKPLAY_GAME_ABANDONED = "quickplay_game_abandoned";

    /// <summary>
    /// The tier key, then six tier values in order from warm up to international.
    /// </summary>
    public static string CAREER_LEVEL = "career_level";
    public static string WARM_UP = "warm_up";
    public static string LOCAL = "local";
    public static string STATE = "state";
    public static string INTERSTATE = "interstate";
    public static string CONTINENTAL = "continental";
    public static string INTERNATIONAL = "international"; 

    /// <summary>
    /// Each value is the matching tier word with "_tournament" appended, for example "state"
    /// becomes "state_tournament".
    /// </summary>
    public static string TOURNAMENT_NO = "tournament_no";
    public static string WARM_UP_TOURNAMENT = "warm_up_tournament";
    public static string LOCAL_TOURNAMENT = "local_tournament";
    public static string STATE_TOURNAMENT = "state_tournament";
    public static string INTERSTATE_TOURNAMENT = "interstate_tournament";
    public static string CONTINENTAL_TOURNAMENT = "continental_tournament";
    public static string INTERNATIONAL_TOURNAMENT = "international_tournament"; 

    public static string MATCH_NO = "match_no";
    /// <summary>
    /// All six fields hold the same "_match" string, so they compare equal. Each is still a
    /// separate field, so reassigning one leaves the others unchanged.
    /// </summary>
    public static string WARM_UP_TOURNAMENT_MATCH = "_match";
    public static string LOCAL_TOURNAMENT_MATCH = "_match";
    public static string STATE_TOURNAMENT_MATCH = "_match";
    public static string INTERSTATE_TOURNAMENT_MATCH = "_match";
    public static string CONTINENTAL_TOURNAMENT_MATCH = "_match";
    public static string INTERNATIONAL_TOURNAMENT_MATCH = "_match";

    public static string CAREER_GAME_START = "career_game_start";
    public static string CAREER_GAME_WON = "career_game_won";
    public static string CAREER_GAME_LOST = "career_game_lost";
    public static string CAREER_GAME_ABANDONED = "career_game_abandoned";

    /// <summary>
    /// Head-to-head has a single END name where quickplay and career have separate won and lost
    /// names.
    /// </summary>
    public static string HEAD_TO_HEAD_GAME_START = "head_to_head_game_start";
    public static string HEAD_TO_HEAD_GAME_ABANDONED = "head_to_head_game_abandoned";
    public static string HEAD_TO_HEAD_GAME_END = "head_to_head_game_end";
    public static string ATTEMPT = "attempt";

    /// <summary>
    /// The start and end names use the "wifi_multiplayer" prefix, while WIFI_ATTEMPT uses only
    /// "wifi".
    /// </summary>
    public static string HOST = "host";
    public static string JOIN = "join";
    public static string WIFI_ATTEMPT = "wifi_attempt";
    public static string WIFI_GAME_START = "wifi_multiplayer_game_start";
    public static string WIFI_GAME_END = "wifi_multiplayer_game_end";

    /// <summary>
    /// Generic keys such as reason, status and screen sit alongside values such as win, gold and
    /// ad_not_shown.
    /// </summary>
    public static string WATCH_AD_FOR = "watch_ad_for";
    public static string REASON = "reason";
    public static string STATUS = "status";
    public static string ACTION = "action";
    public static string RESULT = "result";
    public static string SCREEN = "screen";
    public static string WIN = "win";
    public static string LOSE = "lose";
    public static string GOLD = "gold";
    public static string ENERGY = "energy"; 
    public static string AD_NOT_SHOWN = "ad_not_shown";

    public static string FIRST_TUTORIAL = "first_tutorial";
    public static string START = "start";
    public static string END = "end";
    public static string STEP_COMPLETED = "step_completed";

    /// <summary>
    /// CAREER holds "career", which is distinct from CAREER_LEVEL's "career_level".
    /// </summary>
    public static string POINTS = "points";
    public static string MATCH_MODE = "match_mode";
    public static string CAREER = "career";
    public static string QUICKMATCH = "quickmatch";
    public static string HEAD_TO_HEAD = "head_to_head";
    public static string BLUETOOTH = "bluetooth";
    public static string MULTIPLAYER = "multiplayer";
    public static string PRACTICE = "practice";

    public static string MATCH_START = "match_start";
    public static string MATCH_ABANDONED = "match_abandoned";
    public static string MATCH_END = "match_end";
    public static string NO_OF_MATCHES = "no_of_matches";
    public static string TUTORIAL_REPLAYED = "tutorial_replayed";
    public static string RATE_US_OPENED = "rate_us_opened";
    public static string CREDITS_OPENED = "credits_opened";
    public static string INVITE_OPENED = "invite_opened";
    public static string ACHIEVEMENTS_OPENED = "achievements_opened";
    public static string UPGRADE_OPENED = "upgrade_opened";
    public static string AD_WATCH_DOUBLE_REWARD = "ad_watch_double_reward";
    public static string CAREER_COMPLETED = "career_completed";
    public static string FB_POST = "fb_post";
    public static string FIRST_MATCH = "first_match";
    public static string WIN_WITH_POWER_SHOT = "win_with_power_shot";
    public static string STARTER_PACK_OPENED = "starter_pack_opened";

    public static string PLAYER_JOURNEY = "player_journey";

    /// <summary>
    /// The struct only groups names, and its field is read as
    /// AnalyticsConstants.Screens.HOME_SCREEN.
    /// </summary>
    public struct Screens
    {
        public static string HOME_SCREEN = "home_screen";
    }
}
