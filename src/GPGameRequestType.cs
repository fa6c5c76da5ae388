/// <summary>
/// Request kinds with explicit values that start at 1, so no member has value 0.
/// </summary>
public enum GPGameRequestType {
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}
