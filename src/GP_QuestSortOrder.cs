/// <summary>
/// Quest sort orders: recently updated first is 0, ending soon first is 1.
/// </summary>
public enum GP_QuestSortOrder {
    SORT_ORDER_RECENTLY_UPDATED_FIRST = 0,
    SORT_ORDER_ENDING_SOON_FIRST = 1
}
