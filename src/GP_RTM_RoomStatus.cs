/// <summary>
/// ROOM_VARIANT_DEFAULT is -1, outside the 0 to 3 status range; an unset field is 0, which reads as
/// INVITING, not this.
/// </summary>
public enum GP_RTM_RoomStatus
{
    /**
     * Constant indicating no instance of Room is available.
     */
    ROOM_VARIANT_DEFAULT = -1,

    /**
     * Constant indicating the room is in the process of being
     * set up to re-start inviting players.
     */
    ROOM_STATUS_INVITING = 0,

    /**
     * Constant indicating the room in the process of being
     * set up to automatch players.
     */
    ROOM_STATUS_AUTO_MATCHING = 1,

    /**
     * Constant indicating the room is in the process of being
     * connected.
     */
    ROOM_STATUS_CONNECTING = 2,



    /**
     * Constant indicating the room is active.
     */
    ROOM_STATUS_ACTIVE = 3



}
