/*
 * Plays tk2d sprite animations using clip names built from the animator object's name, measures
 * clip lengths, fades sprite and text alpha, flashes sprite colors, rebuilds animators against
 * another sprite collection, and adjusts sorting orders and the camera's clip planes. Most helpers
 * are static. The color flashes and the camera switch run as coroutines on the singleton instance,
 * while fades run as coroutines on the sprite or text being faded. Clip lookups go through
 * AnimationListFind, and the player character's clip list is cached in a static field that
 * PlayAnimationOnlyPC fills and then reuses. Several methods read the player, boss and camera from
 * the InGamePlayManager singleton, so they need a running game scene.
 */
using LANVAREX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TK2DHelper : UnitySingleton<TK2DHelper>
{
  /// <summary>
  /// Static cache of the player character's clip names, shared by every call to
  /// PlayAnimationOnlyPC; it is refilled only while it holds fewer than 5 names.
  /// </summary>
  private static List<string> pcAnimationList = new List<string>();
  /// <summary>
  /// Filled lazily from the player's weapon animator; Unity's null comparison treats a destroyed
  /// animator as null too, which triggers a fresh lookup.
  /// </summary>
  private static tk2dSpriteAnimator weaponCacheAnimator;
  /// <summary>
  /// Written by TK2DCameraController and read by TK2DCameraOnOff after its wait.
  /// </summary>
  private TK2DCameraSwitch cameraSwitch;

  public static List<string> GETPCAnimationList
  {
    get
    {
      // Rebuilds the list if the field was set to null; otherwise the list created at type load is
      // returned.
      if (TK2DHelper.pcAnimationList == null)
        TK2DHelper.pcAnimationList = new List<string>();
      return TK2DHelper.pcAnimationList;
    }
  }

  public static tk2dSpriteAnimator GETWeaponAnimatorCache
  {
    get
    {
      if ((Object) TK2DHelper.weaponCacheAnimator == (Object) null)
        TK2DHelper.weaponCacheAnimator = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponAnimator;
      return TK2DHelper.weaponCacheAnimator;
    }
    set
    {
      TK2DHelper.weaponCacheAnimator = value;
    }
  }

  /// <summary>
  /// Clip names follow the pattern "&lt;object name&gt;_&lt;clip&gt;", so for a GameObject named
  /// "Slime" and clip "Idle" the animator plays "Slime_Idle", and only if its library has that
  /// clip.
  /// </summary>
  public static void PlayAnimation(GameObject target, string animationClipName)
  {
    TK2DHelper.PlayAnimation(TK2DHelper.animatorNullCheck(target), animationClipName);
  }

  public static void PlayOnlyPCAnimation(GameObject target, string animationClipName)
  {
    TK2DHelper.PlayAnimationOnlyPC(TK2DHelper.animatorNullCheck(target), animationClipName);
  }

  /// <summary>
  /// Returns null both for a missing target and for one without a tk2dSpriteAnimator; callers below
  /// treat the two the same.
  /// </summary>
  private static tk2dSpriteAnimator animatorNullCheck(GameObject target)
  {
    if ((Object) target == (Object) null)
      return (tk2dSpriteAnimator) null;
    return target.GetComponent<tk2dSpriteAnimator>();
  }

  private static void PlayAnimation(tk2dSpriteAnimator animator, string animationClipName)
  {
    if (!(bool) ((Object) animator))
      return;
    // Component.name is the GameObject's name, so the prefix comes from the object holding the
    // animator.
    string text = string.Format("{0}_{1}", (object) ((Object) animator).name, (object) animationClipName);
    // A clip missing from the library is skipped without calling Play.
    if (!TK2DHelper.AnimationListFind(animator).Contains(text))
      return;
    // Resume is called before Play so an animator paused elsewhere runs the new clip instead of
    // holding it.
    animator.Resume();
    animator.Play(text);
  }

  private static void PlayAnimationOnlyPC(tk2dSpriteAnimator animator, string animationClipName)
  {
    if (!(bool) ((Object) animator))
      return;
    // The cache is filled from whichever animator is passed only while it holds fewer than 5
    // names; once larger it is reused as is, so the animator that filled it decides which clip
    // names later calls accept.
    if (TK2DHelper.GETPCAnimationList.Count < 5)
    {
      TK2DHelper.GETPCAnimationList.Clear();
      TK2DHelper.GETPCAnimationList.AddRange((IEnumerable<string>) TK2DHelper.AnimationListFind(animator));
    }
    // With an animator object named "PC" and clip "Run", text1 is "PC_Run" for the body and text2
    // is "PCWeapon_Run" for the weapon.
    string text1 = string.Format("{0}_{1}", (object) ((Object) animator).name, (object) animationClipName);
    string text2 = string.Format("{0}Weapon_{1}", (object) ((Object) animator).name, (object) animationClipName);
    // Only the body clip is checked against the cache; the weapon clip name goes to Play
    // unchecked.
    if (!TK2DHelper.GETPCAnimationList.Contains(text1))
      return;
    animator.Resume();
    animator.Play(text1);
    // While the player is in STATE_HOLD the body clip plays but the weapon animator keeps its
    // current clip.
    if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETCurrentState == CharacterState.STATE_HOLD)
      return;
    TK2DHelper.GETWeaponAnimatorCache.Resume();
    TK2DHelper.GETWeaponAnimatorCache.Play(text2);
  }

  public static bool IsPlaying(GameObject target, string animationClipName)
  {
    return TK2DHelper.IsPlaying(TK2DHelper.animatorNullCheck(target), animationClipName);
  }

  /// <summary>
  /// No null guard here: the target must carry a tk2dSpriteAnimator, or reading its name throws.
  /// </summary>
  private static bool IsPlaying(tk2dSpriteAnimator animator, string animationClipName)
  {
    return animator.IsPlaying(string.Format("{0}_{1}", (object) ((Object) animator).name, (object) animationClipName));
  }

  public static List<string> AnimationListFind(GameObject target)
  {
    if ((Object) target == (Object) null)
      return (List<string>) null;
    return TK2DHelper.AnimationListFind(target.GetComponent<tk2dSpriteAnimator>());
  }

  /// <summary>
  /// Returns null for a null animator and an empty list when it has no library, so callers can tell
  /// the two apart; the names go into a new list on each call.
  /// </summary>
  public static List<string> AnimationListFind(tk2dSpriteAnimator Animator)
  {
    if ((Object) Animator == (Object) null)
      return (List<string>) null;
    List<string> stringList = new List<string>();
    tk2dSpriteAnimation library = Animator.Library;
    if ((Object) library != (Object) null)
    {
      for (int index = 0; index < library.clips.Length; ++index)
        stringList.Add(library.clips[index].name);
    }
    return stringList;
  }

  /// <summary>
  /// Clip length in seconds is frame count divided by fps, e.g. 12 frames at 24 fps gives 0.5; a
  /// null animator, no current clip or an empty clip yields 0.
  /// </summary>
  public static float SecondFromCurrentAnimationFrame(tk2dSpriteAnimator animator)
  {
    float num = 0.0f;
    if ((Object) animator != (Object) null)
    {
      tk2dSpriteAnimationClip currentClip = animator.CurrentClip;
      if (currentClip != null && !currentClip.Empty)
        num = (float) currentClip.frames.Length / currentClip.fps;
    }
    return num;
  }

  public static float SecondFromAnimationFrame(tk2dSpriteAnimator animator, string clipByName)
  {
    float num = 0.0f;
    if ((Object) animator != (Object) null)
    {
      // Uses the same "<object name>_<clip>" naming as PlayAnimation, so callers pass only the
      // clip suffix.
      string name = ((Object) animator).name + "_" + clipByName;
      tk2dSpriteAnimationClip clipByName1 = animator.GetClipByName(name);
      if (clipByName1 != null && !clipByName1.Empty)
        num = (float) clipByName1.frames.Length / clipByName1.fps;
    }
    return num;
  }

  public static float SecondFromAnimationFrame(GameObject go, string clipByName)
  {
    // go must be non-null, since GetComponent is called on it directly.
    return TK2DHelper.SecondFromAnimationFrame(go.GetComponent<tk2dSpriteAnimator>(), clipByName);
  }

  /// <summary>
  /// A fade starts only on an existing sprite whose own GameObject is active, because Unity cannot
  /// start a coroutine on an inactive object. The coroutine runs on the sprite itself, so disabling
  /// that object stops the fade and the command is then never sent.
  /// </summary>
  public static void SpriteSubAlpha(tk2dBaseSprite sprite, float AlphaTime, string invokeCommand = null, bool isParentInvoke = false, GameObject go = null)
  {
    if (!(bool) ((Object) sprite) || !((Component) sprite).gameObject.activeSelf)
      return;
    sprite.StartCoroutine(TK2DHelper.EnumeratorTk2dSpriteSubAlpha(sprite, AlphaTime, invokeCommand, isParentInvoke, go));
  }

  public static void SpriteAddAlpha(tk2dBaseSprite sprite, float AlphaTime, string invokeCommand = null, bool isParentInvoke = false, GameObject go = null)
  {
    if (!(bool) ((Object) sprite) || !((Component) sprite).gameObject.activeSelf)
      return;
    sprite.StartCoroutine(TK2DHelper.EnumeratorTk2dSpriteAddAlpha(sprite, AlphaTime, invokeCommand, isParentInvoke, go));
  }

  public static void TextSubAlpha(tk2dTextMesh text, float AlphaTime, string invokeCommand = null, bool isParentInvoke = false)
  {
    if (!(bool) ((Object) text) || !((Component) text).gameObject.activeSelf)
      return;
    text.StartCoroutine(TK2DHelper.EnumeratorTk2dTextSubAlpha(text, AlphaTime, invokeCommand, isParentInvoke));
  }

  public static void TextAddAlpha(tk2dTextMesh text, float AlphaTime, string invokeCommand = null, bool isParentInvoke = false)
  {
    if (!(bool) ((Object) text) || !((Component) text).gameObject.activeSelf)
      return;
    text.StartCoroutine(TK2DHelper.EnumeratorTk2dTextAddAlpha(text, AlphaTime, invokeCommand, isParentInvoke));
  }

  /// <summary>
  /// Sends invokeCommand by SendMessage after a fade. With isParentInvoke and a parent present it
  /// goes to the parent's object, otherwise to the faded component's own object, and go is passed
  /// as the message argument when given. DontRequireReceiver means a name with no matching method
  /// does nothing, and nothing is sent when UtilManager.StringNullCheck returns true for the name.
  /// </summary>
  private static void InvokeCommand(MonoBehaviour behaviour, string invokeCommand, bool isParentInvoke, GameObject go = null)
  {
    if (UtilManager.StringNullCheck(invokeCommand))
      return;
    if (isParentInvoke && (Object) ((Component) behaviour).transform.parent != (Object) null)
    {
      if ((Object) go != (Object) null)
        ((Component) ((Component) behaviour).transform.parent).SendMessage(invokeCommand, (object) go, SendMessageOptions.DontRequireReceiver);
      else
        ((Component) ((Component) behaviour).transform.parent).SendMessage(invokeCommand, SendMessageOptions.DontRequireReceiver);
    }
    else if ((Object) go != (Object) null)
      ((Component) behaviour).SendMessage(invokeCommand, (object) go, SendMessageOptions.DontRequireReceiver);
    else
      ((Component) behaviour).SendMessage(invokeCommand, SendMessageOptions.DontRequireReceiver);
  }

  /// <summary>
  /// maxCount is the number of begin/end cycles and toEndDelayFromBegin is how long each color is
  /// held.
  /// </summary>
  public void SetChangeColor(tk2dSprite target, Color changeBeginColor, Color changeEndColor, float toEndDelayFromBegin, int maxCount = 1)
  {
    this.StartCoroutine(this.ChangeColor(target, changeBeginColor, changeEndColor, toEndDelayFromBegin, maxCount));
  }

  /// <summary>
  /// Both sprites are activated here, before the coroutine hides and shows them in turn.
  /// </summary>
  public void SetBossDieChangeColor(tk2dSprite src, tk2dSprite des, float fSec, float sSec, int maxCont)
  {
    ((Component) src).gameObject.SetActive(true);
    ((Component) des).gameObject.SetActive(true);
    this.StartCoroutine(this.BossChangeColor(src, des, fSec, sSec, maxCont));
  }

  public void SetColor(tk2dSprite target, Color changeColor)
  {
    target.color = changeColor;
  }

  private IEnumerator ChangeColor(tk2dSprite target, Color changeBeginColor, Color changeEndColor, float toEndDelayFromBegin, int repeatCount)
  {
    // Each cycle shows the begin color, waits, shows the end color, waits again, then yields one
    // frame; 3 cycles of 0.1 s last about 0.6 s and end on the end color. A count of 0 or less
    // changes nothing.
    int currentCount = 0;
    while (currentCount < repeatCount)
    {
      target.color = changeBeginColor;
      yield return (object) new WaitForSeconds(toEndDelayFromBegin);
      target.color = changeEndColor;
      yield return (object) new WaitForSeconds(toEndDelayFromBegin);
      ++currentCount;
      yield return (object) null;
    }
  }

  private IEnumerator BossChangeColor(tk2dSprite srcSprite, tk2dSprite decSprite, float firstSec, float secondSec, int repeatCount = 1)
  {
    // Places both effect sprites one sorting order under whichever of player and boss is drawn
    // lower, e.g. player 10 and boss 5 gives 4. When the two orders are equal neither branch runs
    // and the orders stay as they were; without a boss they go one under the player.
    if ((Object) UnitySingleton<InGamePlayManager>.instance.GETBossBehavior != (Object) null)
    {
      if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder < UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETSprite.SortingOrder)
      {
        srcSprite.SortingOrder = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder - 1;
        decSprite.SortingOrder = srcSprite.SortingOrder;
      }
      else if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder > UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETSprite.SortingOrder)
      {
        srcSprite.SortingOrder = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETSprite.SortingOrder - 1;
        decSprite.SortingOrder = srcSprite.SortingOrder;
      }
    }
    else
    {
      srcSprite.SortingOrder = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder - 1;
      decSprite.SortingOrder = srcSprite.SortingOrder;
    }
    int currentCount = 0;
    while (currentCount < repeatCount)
    {
      // Each cycle shows the red source sprite for firstSec, hides it, then shows the white
      // destination sprite for secondSec; the destination is not hidden again inside the loop, so
      // it stays visible after the last cycle.
      srcSprite.color = Color.red;
      ((Component) srcSprite).gameObject.SetActive(true);
      yield return (object) new WaitForSeconds(firstSec);
      ((Component) srcSprite).gameObject.SetActive(false);
      decSprite.color = Color.white;
      ((Component) decSprite).gameObject.SetActive(true);
      yield return (object) new WaitForSeconds(secondSec);
      ++currentCount;
      yield return (object) null;
    }
  }

  public void CounterAttackColor(Transform showPos, tk2dSprite target1, tk2dSprite target2)
  {
    this.StartCoroutine(this.CounterSuccess(showPos, target1, target2));
  }

  /// <summary>
  /// Both targets are moved to showPos, but only target1's sprite is flashed.
  /// </summary>
  private IEnumerator CounterSuccess(Transform showPos, tk2dSprite target1, tk2dSprite target2)
  {
    ((Component) target1).transform.position = showPos.position;
    ((Component) target2).transform.position = showPos.position;
    tk2dSprite sprite = ((Component) target1).GetComponent<tk2dSprite>();
    // White, clear, half alpha, clear, each held 0.05 s, so the flash lasts about 0.15 s and
    // leaves the sprite invisible.
    sprite.color = Color.white;
    yield return (object) new WaitForSeconds(0.05f);
    sprite.color = Color.clear;
    yield return (object) new WaitForSeconds(0.05f);
    sprite.color = CustomColor.HalfAlpha;
    yield return (object) new WaitForSeconds(0.05f);
    sprite.color = Color.clear;
  }

  private static IEnumerator EnumeratorTk2dSpriteSubAlpha(tk2dBaseSprite sprite, float AlphaTime, string invokeCommand, bool isParentInvoke, GameObject go)
  {
    // The fade steps every 0.01 s by 0.01 / AlphaTime, e.g. AlphaTime 0.5 gives a step of 0.02 and
    // about 50 steps from alpha 1. A WaitForSeconds yield resumes on a frame, so each step takes
    // at least one frame and the fade can run longer than AlphaTime at low frame rates.
    float time = 0.01f;
    float subValue = 1f / AlphaTime * time;
    Color color = sprite.color;
    // The loop exits once alpha reaches 0 or below, so the last write can leave a small negative
    // alpha; the command is sent only after that.
    while ((double) color.a > 0.0)
    {
      yield return (object) new WaitForSeconds(time);
      color.a -= subValue;
      sprite.color = color;
    }
    TK2DHelper.InvokeCommand((MonoBehaviour) sprite, invokeCommand, isParentInvoke, go);
  }

  private static IEnumerator EnumeratorTk2dSpriteAddAlpha(tk2dBaseSprite sprite, float AlphaTime, string invokeCommand, bool isParentInvoke, GameObject go)
  {
    float time = 0.01f;
    // Mirrors the fade-out: about AlphaTime / 0.01 steps of 0.01 / AlphaTime until alpha reaches 1
    // or above.
    float addValue = 1f / AlphaTime * time;
    Color color = sprite.color;
    while ((double) color.a < 1.0)
    {
      yield return (object) new WaitForSeconds(time);
      color.a += addValue;
      sprite.color = color;
    }
    TK2DHelper.InvokeCommand((MonoBehaviour) sprite, invokeCommand, isParentInvoke, go);
  }

  /// <summary>
  /// Same stepping as the sprite fades; the command is sent without a GameObject argument.
  /// </summary>
  private static IEnumerator EnumeratorTk2dTextSubAlpha(tk2dTextMesh text, float AlphaTime, string invokeCommand, bool isParentInvoke)
  {
    float time = 0.01f;
    float subValue = 1f / AlphaTime * time;
    Color color = text.color;
    while ((double) color.a > 0.0)
    {
      yield return (object) new WaitForSeconds(time);
      color.a -= subValue;
      text.color = color;
    }
    TK2DHelper.InvokeCommand((MonoBehaviour) text, invokeCommand, isParentInvoke);
  }

  private static IEnumerator EnumeratorTk2dTextAddAlpha(tk2dTextMesh text, float AlphaTime, string invokeCommand, bool isParentInvoke)
  {
    float time = 0.01f;
    float addValue = 1f / AlphaTime * time;
    Color color = text.color;
    while ((double) color.a < 1.0)
    {
      yield return (object) new WaitForSeconds(time);
      color.a += addValue;
      text.color = color;
    }
    TK2DHelper.InvokeCommand((MonoBehaviour) text, invokeCommand, isParentInvoke);
  }

  /// <summary>
  /// Remaps the frames of one clip to sprites named "&lt;changeTextureName&gt;_Effect0&lt;n&gt;",
  /// with n counting from 1, or to "BaseBlade_Effect0&lt;n&gt;" when no sprite name in the
  /// collection contains changeTextureName. Returns null without changes when
  /// UtilManager.StringNullCheck returns true for the names.
  /// </summary>
  public static tk2dSpriteAnimator SwitchSpriteCollection(tk2dSpriteAnimator animator, string changeTextureName, string targetClipName)
  {
    if (UtilManager.StringNullCheck(changeTextureName, targetClipName))
      return (tk2dSpriteAnimator) null;
    // The current or default clip is used only when no library clip name contains targetClipName;
    // the first match replaces it.
    tk2dSpriteAnimationClip spriteAnimationClip1 = animator.CurrentClip ?? animator.DefaultClip;
    if (spriteAnimationClip1 != null)
    {
      for (int index = 0; index < animator.Library.clips.Length; ++index)
      {
        if (animator.Library.clips[index].name.Contains(targetClipName))
        {
          spriteAnimationClip1 = animator.Library.clips[index];
          break;
        }
      }
      bool flag = false;
      for (int index = 0; index < animator.Sprite.Collection.spriteDefinitions.Length; ++index)
      {
        if (animator.Sprite.Collection.spriteDefinitions[index].name.Contains(changeTextureName))
        {
          flag = true;
          break;
        }
      }
      int length = spriteAnimationClip1.frames.Length;
      for (int index1 = 0; index1 < length; ++index1)
      {
        tk2dSpriteAnimationFrame frame = spriteAnimationClip1.frames[index1];
        // For a 3-frame clip and changeTextureName "Fire" the frames get "Fire_Effect01" to
        // "Fire_Effect03"; a tenth frame would ask for "Fire_Effect010".
        int num = index1 + 1;
        string str;
        if (flag)
          str = changeTextureName + "_Effect0" + num.ToString();
        else
          str = "BaseBlade_Effect0" + num.ToString();
        int spriteIdByName = animator.Sprite.Collection.GetSpriteIdByName(str);
        // The frame is taken from the library's clip, so this assignment changes that clip's data
        // rather than anything held by the animator alone.
        frame.spriteId = spriteIdByName;
      }
    }
    // Runs even when no clip was found.
    Resources.UnloadUnusedAssets();
    System.GC.Collect();
    return animator;
  }

  /// <summary>
  /// Rebuilds the animator on the same GameObject against spriteCollectionData, keeping only clips
  /// whose names contain "Weapon". Each frame is mapped to the sprite whose name has oldSpriteName
  /// replaced by newSpriteName, then the old animator is destroyed and the new one returned. When
  /// the two names match, it only reapplies the BlendVertexColor shader, rebuilds the sprite and
  /// returns null, leaving the old animator in place.
  /// </summary>
  public static tk2dSpriteAnimator SwitchSpriteCollection(tk2dSpriteAnimator spriteAnimator, tk2dSpriteCollectionData spriteCollectionData, string oldSpriteName, string newSpriteName)
  {
    if (UtilManager.StringNullCheck(newSpriteName, oldSpriteName))
      return (tk2dSpriteAnimator) null;
    if (oldSpriteName.CompareTo(newSpriteName) == 0)
    {
      Shader shader = Resources.Load("BlendVertexColor", typeof (Shader)) as Shader;
      tk2dSprite component = ((Component) spriteAnimator).gameObject.GetComponent<tk2dSprite>();
      if ((Object) component != (Object) null && component.Collection.materialInsts != null)
      {
        for (int index = 0; index < component.Collection.materialInsts.Length; ++index)
          component.Collection.materialInsts[index].shader = shader;
      }
      ((Component) spriteAnimator).gameObject.GetComponent<tk2dSprite>().ForceBuild();
      Resources.UnloadUnusedAssets();
      return (tk2dSpriteAnimator) null;
    }
    // Builds a second animator with its own library holding copies of the "Weapon" clips only; the
    // array is trimmed to those clips afterwards.
    tk2dSpriteAnimator animator = ((Component) spriteAnimator).gameObject.AddComponent<tk2dSpriteAnimator>();
    animator.Library = ((Component) animator).gameObject.AddComponent<tk2dSpriteAnimation>();
    // Sized for every source clip, then trimmed by Array.Resize once the weapon clips are counted.
    animator.Library.clips = new tk2dSpriteAnimationClip[spriteAnimator.Library.clips.Length];
    animator.Sprite.Collection = spriteCollectionData;
    int index1 = 0;
    for (int index2 = 0; index2 < spriteAnimator.Library.clips.Length; ++index2)
    {
      if (spriteAnimator.Library.clips[index2].name.Contains("Weapon"))
      {
        animator.Library.clips[index1] = new tk2dSpriteAnimationClip();
        tk2dSpriteAnimationClip clip1 = spriteAnimator.Library.clips[index2];
        tk2dSpriteAnimationClip clip2 = animator.Library.clips[index1];
        animator.Library.clips[index1].CopyFrom(clip1);
        ++index1;
        for (int index3 = 0; index3 < clip1.frames.Length; ++index3)
        {
          tk2dSpriteAnimationFrame frame1 = clip1.frames[index3];
          tk2dSpriteAnimationFrame frame2 = clip2.frames[index3];
          // The name is read from the source frame's own collection, so the old collection must
          // still hold that sprite id.
          string name = frame1.spriteCollection.spriteDefinitions[frame1.spriteId].name;
          string spriteName = name;
          if (name.Contains(oldSpriteName))
            spriteName = name.Replace(oldSpriteName, newSpriteName);
          // First fallback when the renamed sprite is missing: Remove drops the third-to-last
          // character, e.g. "Run001" becomes "Run01".
          if (spriteCollectionData.GetSpriteDefinition(spriteName) == null)
            spriteName = spriteName.Remove(spriteName.Length - 3, 1);
          // Second fallback works on the already trimmed name: for Skill02 names Insert at Length
          // - 2 turns "Run01" into "Run_01", and other names get the underscore one character
          // earlier.
          if (spriteCollectionData.GetSpriteDefinition(spriteName) == null)
          {
            if (spriteName.Contains("Skill02"))
              spriteName = spriteName.Insert(spriteName.Length - 2, "_");
            else
              spriteName = spriteName.Insert(spriteName.Length - 3, "_");
          }
          int spriteIdByName = spriteCollectionData.GetSpriteIdByName(spriteName);
          // Collider type, bounds and collider vertices are carried over from the old sprite
          // definition and written onto the new collection's definition, so every user of
          // spriteCollectionData sees them.
          tk2dSpriteDefinition.ColliderType colliderType = frame1.spriteCollection.spriteDefinitions[frame1.spriteId].colliderType;
          Vector3[] boundsData = frame1.spriteCollection.spriteDefinitions[frame1.spriteId].boundsData;
          Vector3[] colliderVertices = frame1.spriteCollection.spriteDefinitions[frame1.spriteId].colliderVertices;
          frame2.spriteCollection = spriteCollectionData;
          frame2.spriteId = spriteIdByName;
          frame2.spriteCollection.spriteDefinitions[frame2.spriteId].colliderType = colliderType;
          frame2.spriteCollection.spriteDefinitions[frame2.spriteId].boundsData = boundsData;
          frame2.spriteCollection.spriteDefinitions[frame2.spriteId].colliderVertices = colliderVertices;
        }
      }
    }
    System.Array.Resize<tk2dSpriteAnimationClip>(ref animator.Library.clips, index1);
    Shader shader1 = Resources.Load("BlendVertexColor", typeof (Shader)) as Shader;
    tk2dSprite component1 = ((Component) animator).gameObject.GetComponent<tk2dSprite>();
    if ((Object) component1 != (Object) null && component1.Collection.materialInsts != null)
    {
      for (int index = 0; index < component1.Collection.materialInsts.Length; ++index)
        component1.Collection.materialInsts[index].shader = shader1;
    }
    tk2dSprite component2 = ((Component) animator).gameObject.GetComponent<tk2dSprite>();
    if ((Object) component2 != (Object) null)
      component2.ForceBuild();
    // Unity destroys the old animator at the end of the frame, so both animators share the
    // GameObject until then.
    Object.Destroy((Object) spriteAnimator);
    Resources.UnloadUnusedAssets();
    System.GC.Collect();
    return animator;
  }

  public void AttackLayerSort(GameObject npc, TK2DHelper.SortType sortType)
  {
    if ((Object) npc == (Object) null)
      return;
    // No re-sorting on the stage numbered Common.MaxStage of chapter Common.MaxChapterHalf - 1 or
    // Common.MaxChapter.
    if (UnitySingleton<DataManager>.instance.Chapter == Common.MaxChapterHalf - 1 || UnitySingleton<DataManager>.instance.Chapter == Common.MaxChapter)
    {
      if (UnitySingleton<DataManager>.instance.Stage == Common.MaxStage)
        return;
    }
    switch (sortType)
    {
      // npc must have a parent carrying a tk2dSprite; that parent is drawn one above the player's
      // weapon sprite.
      case TK2DHelper.SortType.PC_DAMAGED:
        ((Component) npc.transform.parent).GetComponent<tk2dSprite>().SortingOrder = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1;
        break;
      case TK2DHelper.SortType.NPC_DAMAGED:
        // The player goes one above the NPC's parent sprite and the weapon one above the player,
        // e.g. an NPC parent at 7 gives player 8 and weapon 9.
        UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder = ((Component) npc.transform.parent).GetComponent<tk2dSprite>().SortingOrder + 1;
        UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder + 1;
        break;
    }
  }

  /// <summary>
  /// Does nothing without an in-game camera. The mode is kept in a field rather than passed to the
  /// coroutine, so a second call made before an earlier wait ends also changes the mode the earlier
  /// coroutine applies.
  /// </summary>
  public void TK2DCameraController(TK2DCameraSwitch cameraSwitchType, float waitTime = 0.0f)
  {
    if ((Object) UnitySingleton<InGamePlayManager>.instance.GETCamera == (Object) null)
      return;
    this.cameraSwitch = cameraSwitchType;
    // Started by name, so StopCoroutine("TK2DCameraOnOff") can cancel pending switches.
    this.StartCoroutine("TK2DCameraOnOff", (object) waitTime);
  }

  public tk2dCamera GetTk2dCamera()
  {
    return UnitySingleton<InGamePlayManager>.instance.GETTK2DCamera;
  }

  private IEnumerator TK2DCameraOnOff(float waitTime)
  {
    yield return (object) new WaitForSeconds(waitTime);
    // A mode other than ON or OFF leaves both planes at 0.
    float nearClipPlane = 0.0f;
    float farClipPlane = 0.0f;
    switch (this.cameraSwitch)
    {
      case TK2DCameraSwitch.ON:
        // ON spans -500 to 1000 along the view axis; OFF narrows it to -1 to 1.
        nearClipPlane = -500f;
        farClipPlane = 1000f;
        break;
      case TK2DCameraSwitch.OFF:
        nearClipPlane = -1f;
        farClipPlane = 1f;
        break;
    }
    ((Component) UnitySingleton<InGamePlayManager>.instance.GETCamera).camera.nearClipPlane = nearClipPlane;
    ((Component) UnitySingleton<InGamePlayManager>.instance.GETCamera).camera.farClipPlane = farClipPlane;
  }

  public enum SortType
  {
    PC_DAMAGED,
    NPC_DAMAGED,
  }
}
