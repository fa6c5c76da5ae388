/*
 * Declares enums for friend-list and social buttons, plus two plain value structs for
 * event-dungeon stage rewards and user level data. None of these types hold logic.
 */
namespace LANVAREX
{
    //UI 버튼의 방향
    public enum FriendButtonDirection
    {
        LEFT,
        RIGHT,
        NONE
    }

    //실제 버튼의 동작
    public enum FriendButtonActionType
    {
        INVITE_SEND,        //신청보내기
        INVITE_ACCEPT,      //수락
        DELETE,             //거절/취소
        MANDOO,             //만두주기
        /// <summary>
        /// Values count up from zero, so NONE is 4, one past the four actions, and a default
        /// FriendButtonActionType is INVITE_SEND, not NONE.
        /// </summary>
        NONE
    }

    public enum SocialClickedButton
    {
        FACEBOOK,
        TWITTER,
        LINE,
        NONE
    }

    public struct EventDungeonStageReward
    {
        public int StageID;
        public int Stage;
        public int GameCount;

        public int invenType;
        public int amount;
        public int prize;
    }

    public struct UserLevelInfo
    {
        public int Level;
        public int Exp;
        public int MaxMandu;
    }
}
