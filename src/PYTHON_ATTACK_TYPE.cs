/// <summary>
/// Python boss patterns; EGG is the last, so EGG + 1 is the number of patterns.
/// </summary>
public enum PYTHON_ATTACK_TYPE
{
    FIREWALL,
    DASH,
    LIGHTNING,
    EGG,
}
