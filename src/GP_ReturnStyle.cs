/// <summary>
/// Return choices with explicit values: new instance is 0, previous instance is 1.
/// </summary>
public enum GP_ReturnStyle
{
    RETURN_NEW_INSTANCE = 0,

    RETURN_PREVIOUS_INSTANCE = 1
}
