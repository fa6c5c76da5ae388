/*
 * Shared, read-only colors for UI tinting. Most are built from byte components through Color32.
 * Three are strings in NGUI's bracketed hex color tag form, for inline label text. Nothing is
 * computed beyond the static initializers, and the class only groups these fields.
 */
using UnityEngine;

public class CustomColor  {

    /// <summary>
    /// White with alpha 0, so applying it hides a widget while keeping its RGB; HalfAlpha below is
    /// the same white at alpha 0.5. Color is a struct, so every read gives the caller a copy and
    /// the shared value cannot be changed through it.
    /// </summary>
    public static readonly Color ZeroAlpha = new Color(1f, 1f, 1f , 0);
    public static readonly Color Red = new Color32(255, 0, 0, 255);
    public static readonly Color Yellow = new Color32(255, 255, 0, 255);
    /// <summary>
    /// Color32 converts implicitly to Color by dividing each byte by 255, so BrightBlue ends up as
    /// about (0.18, 0.54, 0.98, 1).
    /// </summary>
    public static readonly Color BrightBlue = new Color32(46, 138, 249, 255);
    public static readonly Color LightRed = new Color(1f, 0.7f, 0.7f, 1f);
    public static readonly Color HalfAlpha = new Color(1f, 1f, 1f, 0.5f);
    public static readonly Color LightBlue = new Color32(122, 238, 255, 255);
    /// <summary>
    /// Literals such as 062 are plain decimal in C#, not octal, so this blue component is 62.
    /// </summary>
    public static readonly Color NguiLightYellow = new Color32(220, 166, 062, 255);
    public static readonly Color NguiCharacterEquipingItem = new Color32(197, 173, 123, 255);
    /// <summary>
    /// Several entries hold identical values: NguiItemNoEquip, NguiCharacterBuyingIllust and
    /// NguiDeActive are all (128, 128, 128), yet they are separate fields, so changing one leaves
    /// the others as they are.
    /// </summary>
    public static readonly Color NguiItemNoEquip = new Color32(128, 128, 128,255);
    public static readonly Color NguiUpgradeSuccessTop = new Color32(236, 196, 055, 255);
    public static readonly Color NguiUpgradeSuccessBottom = new Color32(255, 243, 203, 255);
    public static readonly Color NguiUpgradeFailTop = new Color32(191, 191, 191, 255);
    public static readonly Color NguiUpgradeFailBottom = new Color32(96, 96, 96, 255);
    public static readonly Color NguiCharacterBuyingIllust = new Color32(128, 128, 128, 255);
    public static readonly Color NguiDamageGradiantTop = new Color32(252, 3, 3, 255);
    public static readonly Color NguiDamageGradiantLow = new Color32(252, 91, 3, 255);
    public static readonly Color NguiSpGradiantTop = new Color32(11, 43, 234, 255);
    public static readonly Color NguiSpGradiantLow = new Color32(61, 134, 255, 255);
    public static readonly Color NguiHealthGradiantTop = new Color32(63, 234, 11, 255);
    public static readonly Color NguiHealthGradiantLow = new Color32(200, 255, 103, 255);
    public static readonly Color NguiMiniGameFail = new Color32(255, 120, 0, 255);
    public static readonly Color NguiMiniGameReset = new Color32(255, 220, 045, 255);
    public static readonly Color NguiRankingLabelOn = new Color32(255, 184, 19, 255);
    public static readonly Color NguiRankingLabelOff = new Color32(172, 160, 144, 255);
    public static readonly Color NguiAdsActiveTopColor = new Color32(255, 243, 203, 255);
    public static readonly Color NguiAdsActiveBottomColor = new Color32(236, 169, 055, 255);
    public static readonly Color NguiAdsDeActiveTopColor = new Color32(234, 218, 228, 255);
    public static readonly Color NguiAdsDeActiveBottomColor = new Color32(175, 151, 127, 255);
    public static readonly Color NguiAdsActiveGachaBaseColor = new Color32(255, 232, 071, 255);
    public static readonly Color NguiDeActive = new Color32(128, 128, 128, 255);
    public static readonly Color NguiOrange = new Color32(255, 148, 44, 255);
    public static readonly Color NguiHalloweenGetPossibleTopColor =  new Color32(255, 243, 203, 255);
    public static readonly Color NguiHalloweenGetPossibleBottomColor = new Color32(236, 169, 55, 255);
    /// <summary>
    /// Placed in label text in front of the words to color, where NGUI reads the bracketed hex
    /// digits as an RGB color.
    /// </summary>
    public static readonly string CharacterBoosterColorYellow = "[FFFF00]";
    public static readonly string CharacterBoosterColorRed = "[FF0000]";
    public static readonly string CharacterBoosterColorBlue = "[0000FF]";
}
