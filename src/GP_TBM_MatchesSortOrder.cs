/// <summary>
/// Explicit values 0 and 1; MOST_RECENT_FIRST is what an unset field holds.
/// </summary>
public enum GP_TBM_MatchesSortOrder
{
    /**
     * Constant indicating the sort order that sorts the TurnBasedMatch objects
     * in the order of recency.
     */
    SORT_ORDER_MOST_RECENT_FIRST = 0,

    /**
     * Constant indicating the sort order by aggregated social measures. This
     * way the matches for the people you interact frequently with appear on
     * the top of the list.
     */
    SORT_ORDER_SOCIAL_AGGREGATION = 1



}
