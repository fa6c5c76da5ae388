/// <summary>
/// Values 0 to 3; the unset value 0 means INVITED, not an unknown turn.
/// </summary>
public enum GP_TBM_MatchTurnStatus
{
    /**
     * Constant indicating the match turn has been invited state but not yet
     * accepted it.
     */
    MATCH_TURN_STATUS_INVITED = 0,

    /**
     * Constant indicating the match turn is in my turn state.
     */
    MATCH_TURN_STATUS_MY_TURN = 1,

    /**
     * Constant indicating the match turn is in their turn state.
     */
    MATCH_TURN_STATUS_THEIR_TURN = 2,

    /**
     * Constant indicating the match turn is in complete state.
     */
    MATCH_TURN_STATUS_COMPLETE = 3



}
