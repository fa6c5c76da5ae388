/// <summary>
/// Chapter numbers as DataManager holds them. The story chapters count from 0 in this order, so
/// Chapter1 to Chapter4_1 are 0 to 3 and use the 123 barricade set, as UIMapNameState groups them.
/// The event dungeons are the chapters of the guerrilla and boss stage tables (BarricadeManager,
/// MapManager): 1000 and 1002 use the chapter 1 art, 1001 the chapter 4 art, and boss 10000 the
/// chapter 1 art.
/// </summary>
public enum Chapter
{
    Chapter1,
    Chapter2,
    Chapter3,
    Chapter4_1,
    Chapter4_2,
    Chapter5,
    Chapter3GuerillaDungeon = 1000,
    Chapter4GuerillaDungeon = 1001,
    Chapter6GuerillaDungeon = 1002,
    Chapter5BossDungeon = 10000,
}
