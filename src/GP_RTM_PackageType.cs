/// <summary>
/// Package delivery kinds with the same 0 and 1 values as GP_RTM_MessageType.
/// </summary>
public enum GP_RTM_PackageType
{
	RELIABLE = 0,
	UNRELIABLE = 1
}
