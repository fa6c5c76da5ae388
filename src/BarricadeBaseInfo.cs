/*
 * Shared setup for barricade map objects. It caches the 2D collider and tk2d animator on first
 * use. On Initialize it works out m_iDamage, the damage subclasses deal on contact, from a table
 * chosen by the current game mode and keyed by XmlParseKey. It also turns off collisions between
 * the barricade and item layers.
 */
using UnityEngine;

public class BarricadeBaseInfo : MapObjectInfo
{
  Collider2D mCollider2D;
  protected Collider2D collider2D
  {
    // Looks up the base collider on the first get and caches it.
    get { if (mCollider2D == null) mCollider2D = base.collider2D; return mCollider2D; }
    set { mCollider2D = value; }
  }

  tk2dSpriteAnimator mAnimator;
  public tk2dSpriteAnimator Animator
  {
    get
    {
      if (mAnimator == null) mAnimator = GetComponent<tk2dSpriteAnimator>();
      return mAnimator;
    }
    set { mAnimator = value; }
  }

  public string XmlParseKey;

  protected int m_iDamage;

  public override void AwakeInit()
  {
    base.AwakeInit();
  }

  public override void Initialize()
  {
    base.Initialize();

    if (gameObject.name == "Barricade")
    {
      gameObject.AddComponent<BossBodyBehavior>();
    }

    Physics2D.IgnoreLayerCollision(LANVAREX.LayerNumber.BARRICADELayer, LANVAREX.LayerNumber.ITEMLayer, true);
    // An empty key falls back to the GameObject name.
    if (UtilManager.StringNullCheck(XmlParseKey))
    {
      XmlParseKey = gameObject.name;
    }
    switch (UnitySingleton<DataManager>.instance.GETGameMode)
    {
      case LANVAREX.GameMode.Infinity:
        // The table lookup is capped at wave 10, and each wave beyond it adds 10. At wave 14,
        // waveCount is 13, giving table(10) + 30.
        int waveCount = UnitySingleton<InGamePlayManager>.instance.GETCurrentInfinityWaveCount - 1;
        if(waveCount > 10)
        {
        m_iDamage = UnitySingleton<DataManager>.instance.GetInfinityBarricadeDamage(10, XmlParseKey);
          m_iDamage += 10 * (waveCount-10);
        }
        else
        {
          m_iDamage = UnitySingleton<DataManager>.instance.GetInfinityBarricadeDamage(waveCount, XmlParseKey);
        }        
        break;
      case LANVAREX.GameMode.Guerrilla:
        m_iDamage = UnitySingleton<DataManager>.instance.GetEventDungeonBarricadeDamage(UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter, UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage, XmlParseKey);
        break;
      case LANVAREX.GameMode.Boss:
        m_iDamage = UnitySingleton<DataManager>.instance.GetEventDungeonBarricadeDamage(UnitySingleton<DataManager>.instance.GETBossDungeonChapter, UnitySingleton<DataManager>.instance.GETBossDungeonStage, XmlParseKey);
        break;
      default:
        m_iDamage = UnitySingleton<DataManager>.instance.GetBarricadeDamage(XmlParseKey);
        break;
    }
  }
}
