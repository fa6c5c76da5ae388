namespace LANVAREX
{
    /// <summary>
    /// Guerrilla dungeon chapters as the server sends them (dungeon_chapter); see Chapter.
    /// </summary>
    public enum eGUERRILLA_CHAPTER
    {
        CHAPTER1 = 1000,
        CHAPTER2 = 1001,
        CHAPTER3 = 1002,
    }

    public struct BossDataKey
    {
        /// <summary>
        /// Boss dungeon chapters as the server sends them; see Chapter.
        /// </summary>
        public enum eCHAPTER
        {
            CHAPTER4 = 10000,
        }
    }
}
