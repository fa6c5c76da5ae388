/// <summary>
/// Post outcomes with implicit values, where RESULT_OK is 0 and so the default.
/// </summary>
public enum InstagramPostResult {
	RESULT_OK,
	NO_APPLICATION_INSTALLED,
	USER_CANCELLED,
	SYSTEM_VERSION_ERROR,
	INTERNAL_EXCEPTION
}
