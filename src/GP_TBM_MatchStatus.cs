/// <summary>
/// Values 0 to 4; an unset field is 0 and reads as AUTO_MATCHING, so it cannot be told apart from a
/// real auto-matching match.
/// </summary>
public enum GP_TBM_MatchStatus
{
    /**
     * Constant indicating the turn based match is in auto-match state
     * which means it doesn't have all the players needed to start the match.
     */
    MATCH_STATUS_AUTO_MATCHING = 0,

    /**
     * Constant indicating the turn based match is in active state.
     */
    MATCH_STATUS_ACTIVE = 1,

    /**
     * Constant indicating the turn based match is in complete state which
     * means either it's deleted or purchased.
     */
    MATCH_STATUS_COMPLETE = 2,

    /**
     * Constant indicating the turn based match is in expired state.
     */
    MATCH_STATUS_EXPIRED = 3,

    /**
     * Constant indicating the turn based match is in canceled state.
     */
    MATCH_STATUS_CANCELED = 4



}
