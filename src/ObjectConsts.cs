/// <summary>
/// Shared numeric constants.
/// </summary>
public static class ObjectConsts
{
    public const float Num_0_01f = 0.01f;
    public const float Num_0_5f = 0.5f;
}
