/// <summary>
/// Text table ids of the equipment crafting screens. The tab names are the ones the inventory tabs
/// use.
/// </summary>
public enum TEXT_LOBBY
{
    ATTACK = 13000228,
    ARMOR = 13000229,
    STUFF = 13000235,
    OK = 13000238,
    SHOW_DAMAGE = 13000239,
    HIDE = 13000240,
    DISPLAY = 13000241,
}
