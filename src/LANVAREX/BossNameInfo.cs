/*
 * Holds boss names as const strings, which get inlined where they are used; any match depends on
 * each value's exact spelling, e.g. BOSS_JANGGAK holds "JangGack".
 */
namespace LANVAREX
{
	public class BossNameInfo
	{
		public const string BOSS_DTANK = "DTank";
		public const string BOSS_HWAUNG = "HwaUng";
		public const string BOSS_ZHURONG = "ZhuRong";
		public const string BOSS_MAENGHOEK = "MaengHoek";
		public const string BOSS_SNOWMAN = "SnowMan";
		public const string BOSS_JANGGAK = "JangGack";
		public const string BOSS_PYTHON = "Python";
		public const string BOSS_YUPO = "YuPo";
		public const string BOSS_DONGTACK = "DongTak";
		public const string BOSS_DONGTACKMK = "DongTakMK";

	}
}
