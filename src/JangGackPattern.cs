/// <summary>
/// JangGak boss patterns. Both enums are cases of one switch, so the second goes on from the
/// first: laser 0, icicle 1, dash 2, ice dash 3, and END_COUNT is the number of patterns.
/// </summary>
public enum BossAttackPattern
{
    LASER_ATTACK,
    ICICLE_ATTACK,
}

public enum JangGackPattern
{
    DASH_ATTACK = 2,
    ICE_DASH_ATTACK,
    END_COUNT,
}
