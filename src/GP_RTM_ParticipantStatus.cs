/// <summary>
/// Values run without gaps from 0 to 6; NOT_INVITED_YET is 0, so a default-initialized field reads
/// as not invited.
/// </summary>
public enum GP_RTM_ParticipantStatus {
	    /**
	     * Constant indicating the participant has not yet been invited.
	     */
	    STATUS_NOT_INVITED_YET = 0,

	    /**
	     * Constant indicating an invited participant.
	     */
	    STATUS_INVITED = 1,

	    /**
	     * Constant indicating a participant who has joined.
	     */
	    STATUS_JOINED = 2,

	    /**
	     * Constant indicating a participant who has declined.
	     */
	    STATUS_DECLINED = 3,

	    /**
	     * Constant indicating a participant who has left.
	     */
	    STATUS_LEFT = 4,

	    /**
	     * Constant indicating a participant who has finished.
	     */
	    STATUS_FINISHED = 5,

	    /**
	     * Constant indicating an unresponsive participant.
	     */
	    STATUS_UNRESPONSIVE = 6
}
