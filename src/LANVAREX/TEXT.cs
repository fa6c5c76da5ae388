namespace LANVAREX
{
    /// <summary>
    /// Text table ids of the friend screen. The four tab names are the ids UIFriendPanel also sets
    /// on the tab buttons.
    /// </summary>
    public enum TEXT
    {
        FRIEND_TAP_FRIEND_LIST = 13000274,
        FRIEND_TAP_FRIEND_ADD = 13000275,
        FRIEND_TAP_SOCIAL = 13000276,
        FRIEND_TAP_FRIEND_INVITE = 13001276,
        FRIEND_LIST_NOTICE = 13000292,
        FRIEND_SOCIAL_NOTICE,
        FRIEND_ACCEPT_NOTICE,
        FRIEND_SOCIAL_INFO_MESSAGE,
        FRIEND_ID_SEARCH_LABEL_TEXT,
        SOCIAL_INVITE_SUCCEED,
        FRIEND_SOCIAL_INVITE_MESSAGE,
        UN_CLICK_BUTTON_TEXT,
        UN_CAN_TOUCH_BUTTON_TEXT,
        TWITTER_TEXT,
        TWITTER_TWEET_MESSAGE,
        FIND_LINE,
        FRIEND_COPMLETE_MESSAGE_TITLE,
        FRIEND_COPMLETE_MESSAGE,
        SOCIAL_COPMLETE_FAILED,
        FRIEND_ID_INPUT_VERIFY_TITLE,
        FRIEND_ID_INPUT_VERIFY_INFO,
        FRIEND_ID_OVER_INVALID_INFO,
        FRIEND_ID_SEARCH_COMPLETE,
    }
}
