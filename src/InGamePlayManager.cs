/*
 * A per-scene singleton that holds the shared state of one play session: rush-combo timers,
 * booster flags, score, money, kill experience, and cached references to the boss, player, weapon,
 * cameras and main UI panel. Most object references are found lazily by scene name or component on
 * first read and then cached. GameSwitchReset returns the session flags to their starting values
 * and ScoreMoneyReset zeroes the running totals. ReleaseObjectFromMemory strips and destroys the
 * boss and player objects and then this component, whose OnDestroy forces a garbage collection and
 * an unused-asset unload.
 */
using System.Collections.Generic;
using UnityEngine;

public class InGamePlayManager : UnitySingleton<InGamePlayManager> {

    /// <summary>
    /// Time.time at the moment GETRushComboCoinX2Event was last set true; Update measures the
    /// five-second window from it.
    /// </summary>
    float coinStartTime = 0;
    bool rushComboCoinX2 = false;

    float goldStartTime = 0;
    bool rushComboGoldEvent = false;

    public int GETPumpkinCount { get; set; }

    /// <summary>
    /// Setting true stamps the start time, so setting true again while already active restarts the
    /// five-second window; setting false clears the flag and leaves the old time in place.
    /// </summary>
    public bool GETRushComboCoinX2Event {

        get { return rushComboCoinX2; }
        set {
            rushComboCoinX2 = value;
            if(rushComboCoinX2)
                coinStartTime = Time.time;
        }
    }

    /// <summary>
    /// Same timing rule as the coin event, using goldStartTime.
    /// </summary>
    public bool GETRushComboGoldEvent {

        get { return rushComboGoldEvent; }
        set {
            rushComboGoldEvent = value;
            if (rushComboGoldEvent)
                goldStartTime = Time.time;
        }
    }

    public int GETInfinityScore { get; set; }

    /// <summary>
    /// The flag is written before base.AwakeInit runs so the base initialization already sees it.
    /// </summary>
    protected override void AwakeInit() {
        isUseDontDestroyOption = false;

        base.AwakeInit();
    }

    /// <summary>
    /// Restores session flags and counters to their starting values for a new run. It leaves score,
    /// money and kill experience (see ScoreMoneyReset), the boss, player and camera references,
    /// thumBoosterList, isItemAttackX2, RushCount and GETPlayerStartPos untouched.
    /// </summary>
    public void GameSwitchReset() {
        rushComboCoinX2 = false;
        rushComboGoldEvent = false;
        isBossDamagedConfirm = false;
        isLockOnPlaying = false;
        isDashAttackState = false;
        isBossSceneEvent = false;
        GETIsBossGameStart = false;
        GETGameClearEvent = false;
        GETAllGameStateRun = false;
        GETIsSuperAttackState = false;
        isAllGameSoundStop = false;
        isPreventTheUseOfSkill = false;
        isYupoDashAttackState = false;
        isPcFlagEvent = false;

        // Nulling the cache makes the next GETCurrentStageInfo read query DataManager again.
        currentStageInfo = null;

        resullectionCounter = 0;

        // Wave count restarts at 1 and the SP multiplier at 1, matching their field initializers,
        // while the other counters restart at 0.
        currentInfinityWaveCount = 1;
        currentInfinitySelectProb = 0;

        thumBoosterRushCountX2 = 0;
        isThumBoosterResurrectionCount = false;
        isThumBoosterAttackX2 = false;
        isSkillAttackX2 = false;
        thumBoosterSpX2 = 1;
        thumBoosterHorseEvent = false;
        isThumBoosterMagnet = false;

        // Unlike every other flag here, action permission is reset to true; as an auto-property it
        // reads false until this runs.
        GETActionPossible = true;
        GETInfinityScore = 0;
        GETPumpkinCount = 0;
        GETIsSnowFlakeHide = false;
    }

    /// <summary>
    /// Clears each rush-combo flag once more than 5 seconds have passed. Example: set true at
    /// Time.time 10.0; at exactly 15.0 the difference is 5.0, not above 5, so it stays on and is
    /// cleared on the first frame after.
    /// </summary>
    void Update() {

        if(rushComboCoinX2) {
            if((Time.time - coinStartTime) > 5.0f)
                rushComboCoinX2 = false;
        }

        if(rushComboGoldEvent) {
            if((Time.time - goldStartTime) > 5.0f)
                rushComboGoldEvent = false;
        }
    }
    
    /// <summary>
    /// With Chapter above 0 the boss is torn down only on the stages equal to MaxStageHalf or
    /// MaxStage; with Chapter 0 or below it is torn down on every stage. Player objects are torn
    /// down in all cases.
    /// </summary>
    public void ReleaseObjectFromMemory() {

        if(UnitySingleton<DataManager>.instance.Chapter > 0) {

            if(UnitySingleton<DataManager>.instance.Stage == LANVAREX.Common.MaxStageHalf ||
                UnitySingleton<DataManager>.instance.Stage == LANVAREX.Common.MaxStage) {
                BossObjectDestroy();
            }
        } else {
            BossObjectDestroy();
        }
        PCObjectDestroy();
        
        // Uses Unity's overloaded equality, so this is false when the component has already been
        // destroyed.
        if(this != null) {
            Destroy(this);
        }
    }



    /// <summary>
    /// Runs a full managed collection and then starts Resources.UnloadUnusedAssets, which returns
    /// an AsyncOperation that is not awaited here, before the base singleton teardown.
    /// </summary>
    protected override void OnDestroy() {

        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        base.OnDestroy();
    }

    #region ★★★★★★★★★★★★ . 게임 . ★★★★★★★★★★★★★★★★

    #region <※> 경험치

    int killExp;
    /// <summary>
    /// The setter adds to the stored total rather than replacing it; only ScoreMoneyReset sets it
    /// back to 0.
    /// </summary>
    public int GETKillExp
    {
        get { return killExp; }
        set {

            // The multiplier applies only when both preference flags are true and the equipped
            // character's char_id equals the listed string.
            if(CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.LorrovioEvening) 
                && CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.LorrovioThumEventExp)
            ) {

                if(UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id == "3040001") {
                    // The product is cast to int, truncating toward zero: a value of 15 with a
                    // multiplier of 1.5 gives 22.5 and adds 22.
                    float calculation = value * LANVAREX.LorrovioEventInfo.expUp;

                    killExp += (int)calculation;
                } else {
                    killExp += value;
                }
            } else {
                killExp += value;
            }
        }
    }
    #endregion

    #region <@> 썸 부스터

    bool thumBoosterHorseEvent;
    public bool GETThumBoosterHorseEvent {

        get { return thumBoosterHorseEvent; }
        set { thumBoosterHorseEvent = value;  }
    }

    int thumBoosterRushCountX2;
    public int GETThumBoosterRushCountX2 {

        get { return thumBoosterRushCountX2; }
        set { thumBoosterRushCountX2 = value; }
    }

    bool isThumBoosterResurrectionCount;
    public bool GETTIshumBoosterResurrection {

        get { return isThumBoosterResurrectionCount; }
        set { isThumBoosterResurrectionCount = value; }
    }

    bool isThumBoosterAttackX2;
    public bool GETThumBoosterAttackX2 {

        get { return isThumBoosterAttackX2; }
        set { isThumBoosterAttackX2 = value; }
    }
    

    bool isSkillAttackX2;
    public bool GETSkillAttackX2 {

        get { return isSkillAttackX2; }
        set {  isSkillAttackX2 = value; }
    }

    bool isItemAttackX2;
    public bool GETItemAttackX2 {

        get { return isItemAttackX2; }
        set {  isItemAttackX2 = value;}
    }

    int thumBoosterSpX2 = 1;
    public int GETThumBoosterSpX2 {

        get { return thumBoosterSpX2; }
        set { thumBoosterSpX2 = value; }
    }
    

    bool isThumBoosterMagnet = false;
    public bool GETIsThumBoosterMagnet {

        get { return isThumBoosterMagnet; }
        set { isThumBoosterMagnet = value; }
    }

    int currentInfinitySelectProb;
    public int GETCurrentInfinitySelectProb {

        get { return currentInfinitySelectProb; }
        set { currentInfinitySelectProb = value; }
    }

    int currentInfinityWaveCount = 1;
    public int GETCurrentInfinityWaveCount {

        get { return currentInfinityWaveCount; }
        set { currentInfinityWaveCount = value; }
    }

    /// <summary>
    /// Exposed by reference with no setter, so callers change its contents directly; neither reset
    /// method clears it.
    /// </summary>
    List<LANVAREX.ThumBoosterType> thumBoosterList = new List<LANVAREX.ThumBoosterType>();
    public List<LANVAREX.ThumBoosterType> GETThumBoosterList
    {
        get { return thumBoosterList; }
    }
    #endregion

    #region <#> 결과 창
    LANVAREX.GameResult gameResult;
    public LANVAREX.GameResult GETGameResult
    {
        get { return gameResult; }
        set { gameResult = value; }
    }
    #endregion

    #region <$> 튜토리얼 관련
    bool isTutorial;

    /// <summary>
    /// Re-reads the preference on each access and overwrites the field; true only while the
    /// TutorialAllClear value is 0.
    /// </summary>
    public bool GETIsTutorial {
        get {
            if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
                isTutorial = true;
            else
                isTutorial = false;

            return isTutorial;
        }
    }

    UIGamePanel gamePanale;
    public UIGamePanel GETMainGamePanel {

        get {
            // A panel found here is returned but not stored in gamePanale, so the search repeats
            // on each access.
            if(gamePanale == null) {
                // First looks for a UIMainGamePanel child under the UI camera; if that child is
                // missing, null is returned without asking UIManager.
                var mainRoot = UnitySingleton<UIManager>.instance.UICamera.transform.FindChild("UIMainGamePanel");

                if(mainRoot != null) {
                    var panel = mainRoot.GetComponent<UIGamePanel>();

                    if(panel != null)
                        return panel;

                    // Reached only when the child exists but has no UIGamePanel component.
                    var p = UnitySingleton<UIManager>.instance.GetPanel(UI_PANEL.MAINGAME_PANEL);

                    if(p != null) {

                        var realPanel = p as UIGamePanel;

                        if(realPanel != null)
                            return realPanel;

                        return null;
                    }
                }
            }
            return gamePanale;
        }

    }
    #endregion

    bool isBossDamagedConfirm;
    public bool GETIsBossDamagedConfirm {

        get { return isBossDamagedConfirm; }
        set { isBossDamagedConfirm = value; }
    }


    int resullectionCounter;
    public int GETResullectionCounter {
        get { return resullectionCounter; }
        set {
            resullectionCounter = value;
        }
    }

    public bool GETIsSnowFlakeHide { get; set; }

    /// <summary>
    /// Nullable so that null can mean not loaded yet; GameSwitchReset sets it back to null.
    /// </summary>
    LANVAREX.StageInfo? currentStageInfo;
    public LANVAREX.StageInfo GETCurrentStageInfo {

        get {

            if(currentStageInfo == null) {

                currentStageInfo = UnitySingleton<DataManager>.instance.CurrentStageInfo();

                // Falls back to a default StageInfo, which is cached so later reads do not query
                // DataManager again.
                if(currentStageInfo == null)
                    currentStageInfo = new LANVAREX.StageInfo();
            }

            return (LANVAREX.StageInfo)currentStageInfo;
        }
    }

    bool isYupoDashAttackState;
    public bool GETIsYupoDashAttackState {
        get { return isYupoDashAttackState; }
        set { isYupoDashAttackState = value; }
    }
    
    BossAimingTargetEvent aimEvent;

    public BossAimingTargetEvent GETAimEvent {
        get {
            // Looks up a GameObject named AnimEvent and takes its BossAimingTargetEvent; if the
            // object or the component is missing, a new AnimEvent object carrying the component is
            // created, so an existing AnimEvent without the component leads to a second object of
            // the same name.
            if(aimEvent == null) {
                if(GameObject.Find("AnimEvent") != null) {
                    aimEvent = GameObject.Find("AnimEvent").GetComponent<BossAimingTargetEvent>();
                }
                if(aimEvent == null) {
                    aimEvent = new GameObject("AnimEvent").AddComponent<BossAimingTargetEvent>();

                }

            }

            return aimEvent;
        }
    }

    bool isPcFlagEvent;
    public bool GETIsPlayerFlagEvent {
        get {
            return isPcFlagEvent;
        }
        set { isPcFlagEvent = value; }
    }

    bool isPreventTheUseOfSkill;
    public bool GETIsPreventTheUseOfSkill {

        get { return isPreventTheUseOfSkill; }
        set { isPreventTheUseOfSkill = value; }
    }

    bool isAllGameSoundStop;

    public bool GETIsAllGameSoundStop {
        get { return isAllGameSoundStop; }
        set { isAllGameSoundStop = value; }
    }

    bool isLockOnPlaying = false;
    public bool GETIsLockOnPlaying {

        get { return isLockOnPlaying; }
        set { isLockOnPlaying = value; }
    }

    bool isDashAttackState = false;

    public bool GETIsDashAttackState {
        get { return isDashAttackState; }
        set { isDashAttackState = value; }
    }

    bool isBossSceneEvent;
    public bool GETIsBossSceneEvent {
        get { return isBossSceneEvent; }
        set { isBossSceneEvent = value; }
    }
    public bool GETIsBossGameStart { get; set; }
    public bool GETGameClearEvent { get; set; }

    /// <summary>
    /// Written only through the write-only SETBoss property and read through GETBoss.
    /// </summary>
    GameObject mBoss;       //보스객체

    public GameObject GETBoss {
        get {
            return mBoss;
        }
    }

    public GameObject SETBoss {
        set {
            mBoss = value;
        }
    }

    BossBehavior mBossBehavior;
    public BossBehavior GETBossBehavior {
        get {
            // Cached on the first read after a boss is set; a later SETBoss does not clear this
            // cache.
            if (mBossBehavior == null) {
                if (GETBoss) {
                    mBossBehavior = GETBoss.GetComponent<BossBehavior>();
                }
            }

            return mBossBehavior;
        }
    }

    /// <summary>
    /// Works from the cached fields, so the BossBehavior is torn down only if GETBossBehavior was
    /// read earlier. Each piece is stripped on its own: attach points, sprite collection textures
    /// unloaded, animator library cleared, animator and state root destroyed, then the object
    /// itself.
    /// </summary>
    public void BossObjectDestroy() {

        if(mBossBehavior != null) {

            mBossBehavior.AllObjectDestroy();
            Destroy(mBossBehavior);
        }

        if(mBoss != null) {

            if(mBoss.GetComponent<tk2dSpriteAttachPoint>() != null)
                Destroy(mBoss.GetComponent<tk2dSpriteAttachPoint>());

            if(mBoss.GetComponent<tk2dSprite>()) {
                // Unloads the textures of the whole sprite collection, not just this sprite.
                mBoss.GetComponent<tk2dSprite>().Collection.UnloadTextures();
            }

            if(mBoss.GetComponent<tk2dSpriteAnimator>().Library != null) {
                mBoss.GetComponent<tk2dSpriteAnimator>().Library = null;
            }

            if(mBoss.GetComponent<tk2dSpriteAnimator>() != null)
                Destroy(mBoss.GetComponent<tk2dSpriteAnimator>());

            if(mBoss.GetComponent<CharacterStateRoot>() != null)
                Destroy(mBoss.GetComponent<CharacterStateRoot>());

            Destroy(mBoss);
        }
    }

    public bool GETActionPossible { get; set; }

    bool isAllGameStateRun;
    public bool GETAllGameStateRun {
        get { return isAllGameStateRun; }
        set { isAllGameStateRun = value; }
    }

    bool isSuperAttackState = false;
    public bool GETIsSuperAttackState {
        get { return isSuperAttackState; }
        set { isSuperAttackState = value; }
    }

    public Vector3 GETPlayerStartPos { get; set; }

    /// <summary>
    /// Assigned only through the write-only SetPlayer property.
    /// </summary>
    PCBehavior mPlayerCharcter;     //플레이어 객체
    
    public PCBehavior GetPlayer {
        get {

            return mPlayerCharcter;
        }
    }

    public PCBehavior SetPlayer {
        set {
            mPlayerCharcter = value;
        }
    }

    PCWeaponBehavior mPlayerWeapon;

    public PCWeaponBehavior GetPlayerWeapon {

        get {
            // Cached from the player's GETWeapon on first read while a player is set;
            // PCObjectDestroy tears the weapon down only if this was read first.
            if(mPlayerWeapon == null) {
                if(GetPlayer) {
                    mPlayerWeapon = GetPlayer.GETWeapon.GetComponent<PCWeaponBehavior>();
                }
            }

            return mPlayerWeapon;
        }
    }

    PCStatInfo mPlayerInfo;         //플레이어 업데이트 된 정보

    public PCStatInfo GetPlayerInfo {

        get {
            // Taken from the player's GETStatInfo on first read unless the setter already supplied
            // a value.
            if(mPlayerInfo == null) {
                if(GetPlayer) {
                    mPlayerInfo = GetPlayer.GETStatInfo;
                }
            }
            return mPlayerInfo;
        }

        set {
            mPlayerInfo = value;
        }
    }


    LANVAREX.TableWeapon pcEquipWeaponInfo;
    int elementTypeValue;

    /// <summary>
    /// Re-reads the equipped weapon on each access and stores it and its type in the two fields
    /// above. Types 1 to 5 map to FIRE, ELECTRIC, ICE, WIND and BRIGHTNESS; any other value, such
    /// as 0 or 6, gives NONE.
    /// </summary>
    public LANVAREX.WeaponAttributeType WeaponAttribute {
        get {
            pcEquipWeaponInfo = UnitySingleton<EquipItemManager>.instance.GetEquipingWeapon();
            elementTypeValue = pcEquipWeaponInfo.type;

            switch(elementTypeValue) {
                case 1: return LANVAREX.WeaponAttributeType.FIRE;
                case 2: return LANVAREX.WeaponAttributeType.ELECTRIC;
                case 3: return LANVAREX.WeaponAttributeType.ICE;
                case 4: return LANVAREX.WeaponAttributeType.WIND;
                case 5: return LANVAREX.WeaponAttributeType.BRIGHTNESS;

                default: return LANVAREX.WeaponAttributeType.NONE;
            }
        }
    }

    /// <summary>
    /// Destroys the stat info first, then strips the player and its weapon with the same
    /// per-component teardown used for the boss; like BossObjectDestroy it uses the cached fields
    /// and not the lazy getters.
    /// </summary>
    public void PCObjectDestroy() {
        if(mPlayerInfo != null)
            Destroy(mPlayerInfo);

        if(mPlayerCharcter != null) {
            mPlayerCharcter.AllObjectDestroy();

            if(mPlayerCharcter.GetComponent<tk2dSpriteAttachPoint>() != null)
                Destroy(mPlayerCharcter.GetComponent<tk2dSpriteAttachPoint>());

            if(mPlayerCharcter.GetComponent<tk2dSprite>()) {
                mPlayerCharcter.GetComponent<tk2dSprite>().Collection.UnloadTextures();
            }


            if(mPlayerCharcter.GetComponent<tk2dSpriteAnimator>().Library != null) {
                mPlayerCharcter.GetComponent<tk2dSpriteAnimator>().Library = null;
            }

            if(mPlayerCharcter.GetComponent<tk2dSpriteAnimator>() != null)
                Destroy(mPlayerCharcter.GetComponent<tk2dSpriteAnimator>());

            if(mPlayerCharcter.GetComponent<CharacterStateRoot>() != null)
                Destroy(mPlayerCharcter.GetComponent<CharacterStateRoot>());

            if(mPlayerCharcter != null)
                Destroy(mPlayerCharcter);
        }

        if(mPlayerWeapon != null) {

            if(mPlayerWeapon.GetComponent<tk2dSpriteAttachPoint>() != null)
                Destroy(mPlayerWeapon.GetComponent<tk2dSpriteAttachPoint>());

            if(mPlayerWeapon.GetComponent<tk2dSprite>()) {
                mPlayerWeapon.GetComponent<tk2dSprite>().Collection.UnloadTextures();
            }


            if(mPlayerWeapon.GetComponent<tk2dSpriteAnimator>().Library != null) {
                mPlayerWeapon.GetComponent<tk2dSpriteAnimator>().Library = null;
            }

            if(mPlayerWeapon.GetComponent<tk2dSpriteAnimator>() != null)
                Destroy(mPlayerWeapon.GetComponent<tk2dSpriteAnimator>());

            if(mPlayerWeapon.GetComponent<CharacterStateRoot>() != null)
                Destroy(mPlayerWeapon.GetComponent<CharacterStateRoot>());

            if(mPlayerWeapon != null)
                Destroy(mPlayerWeapon);
        }
    }

    #endregion
    
    #region ★★★★★★★★★★★★ . 카메라 . ★★★★★★★★★★★★★★★★

    CameraController mCamera;

    public CameraController GETCamera {

        get {
            // Searches for the scene object named tk2dCamera only while nothing is cached;
            // SetCamara can set the reference directly.
            if(mCamera == null) {
                GameObject camera = GameObject.Find("tk2dCamera");

                if(camera != null) {
                    mCamera = camera.GetComponent<CameraController>();
                }
            }
            return mCamera;
        }
    }

    public CameraController SetCamara {
        set {
            mCamera = value;
        }
    }


    tk2dCamera mTk2dCamera;

    public tk2dCamera GETTK2DCamera {

        get {
            // Fills mCamera the same way GETCamera does, so either getter may be read first; the
            // tk2dCamera component is taken from the same GameObject as the CameraController.
            if(mCamera == null) {
                GameObject camera = GameObject.Find("tk2dCamera");

                if(camera != null) {
                    mCamera = camera.GetComponent<CameraController>();
                }
            }


            if(mTk2dCamera == null) {
                if(mCamera != null) {
                    mTk2dCamera = mCamera.GetComponent<tk2dCamera>();
                }
            }

            return mTk2dCamera;
        }
    }


    MonoBehaviour UseLockOnNPC;

    public MonoBehaviour GETUseLockOnNPC {

        get {
            // Unity's overloaded null check is true for a destroyed object as well, so callers get
            // a real null rather than a destroyed reference.
            if(UseLockOnNPC == null) {
                return null;
            } else
                return UseLockOnNPC;
        }
    }

    public void SetUseLockOnNPC(MonoBehaviour lockOnNPC) {
        UseLockOnNPC = lockOnNPC;
    }

    ParticleCameraController mParticleCamera;

    public ParticleCameraController GETParticleCamera {

        get {
            // Searches for the object named tk2dCameraParticle while nothing is cached;
            // SetParticleCamara can set it directly.
            if(mParticleCamera == null) {
                GameObject camera = GameObject.Find("tk2dCameraParticle");

                if(camera != null) {
                    mParticleCamera = camera.GetComponent<ParticleCameraController>();
                }
            }
            return mParticleCamera;
        }
    }

    public ParticleCameraController SetParticleCamara {
        set {
            mParticleCamera = value;
        }
    }
    #endregion


    #region ★★★★★★★★★★★★ . 점수, 골드....기타 . ★★★★★★★★★★★★★★★★
    #region 점수

    int miScore;

    /// <summary>
    /// Zeroes score, money and kill experience; GameSwitchReset does not touch these, so the two
    /// resets are called separately.
    /// </summary>
    public void ScoreMoneyReset() {
        miScore = 0;
        miMoney = 0;
        killExp = 0;
    }

    /// <summary>
    /// The setter accumulates: with a score of 5, Score = 10 leaves 15. SetScore assigns an
    /// absolute value instead.
    /// </summary>
    public int Score {
        get {
            return miScore;
        }
        set {
            miScore += value;
        }
    }

    public void SetScore(int score = 0) {
        miScore = score;
    }

    public int GetScore() {
        return miScore;
    }

    #endregion


    int miMoney;

    #region 돈

    /// <summary>
    /// Accumulates like Score; SetMoney assigns an absolute value.
    /// </summary>
    public int Money {

        get {
            return miMoney;
        }

        set {
            miMoney += value;
        }
    }

    public void SetMoney(int money = 0) {
        miMoney = money;
    }

    public int GetMoney() {
        return miMoney;
    }

#endregion


    #endregion

    #region ★★★★★★★★★★★★ . 콤보 . ★★★★★★★★★★★★★★★★

    /// <summary>
    /// Plain auto-property that neither reset method clears.
    /// </summary>
    public int RushCount { get; set; }


    /// <summary>
    /// Reacts only when calledTarget's name exactly matches one of the eight listed names, so a
    /// name with any suffix is ignored. A BarricadeBomb whose BarricadeBoxBoomBehaviorInfo reports
    /// GETStand false gets no effect.
    /// </summary>
    public void BarricadeNameCheck(Transform callTarget, Transform calledTarget) {

        if(calledTarget != null) {
            if(calledTarget.name == "BarricadeBomb" || calledTarget.name == "BarricadeGold" || 
                calledTarget.name == "BarricadeSilver" || calledTarget.name == "BarricadeWood" || 
                calledTarget.name == "DongTakBomb" || calledTarget.name == "DongTakBronze" ||
                calledTarget.name == "DongTakGold" || calledTarget.name == "DongTakSilver"
                ) {

                if(calledTarget.name == "BarricadeBomb") {
                    var script = calledTarget.GetComponent<BarricadeBoxBoomBehaviorInfo>();

                    // A BarricadeBomb with no such component still falls through and shows the
                    // effect.
                    if(script) {
                        if(!script.GETStand)
                            return;
                    }
                }

                // Shows the punch effect at calledTarget and sorts it one step above callTarget's
                // sprite so it draws in front of the caller.
                GameObject commonEffect = UnitySingleton<EffectManager>.instance.ShowEffect("Public_Punch", calledTarget.position);
                commonEffect.GetComponent<tk2dSprite>().SortingOrder = callTarget.GetComponent<tk2dSprite>().SortingOrder + 1;
            }
                
        }
    }
    #endregion
}
