/*
 * Plays sound effects from a fixed pool of AudioSources and background music through one BGM
 * AudioSource, looking clips up by name in a static table that is filled once from the asset
 * bundle loader. AudioManagerInitialize creates the sources that every SFX and BGM method indexes,
 * so it has to run before them; AwakeInit runs it unless the UI state is none or title. Each SFX
 * source is renamed to the clip it plays, and that name is how later play, stop and IsPlaying
 * calls find it. EndSoundCheck deactivates a source once it stops, which marks it free for
 * GetReposeFXObject. BGM can chain an intro clip into a looping clip through a coroutine, and a
 * fade-out lowers the volume, stops BGM and runs a stored callback. A separate path plays title
 * and opening music from Resources on its own GameObject, outside the sound table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : UnitySingleton<AudioManager>
{
    /// <summary>
    /// Chooses the Resources clips for PlayNoAssetBundleBGM: TITLE gives an intro clip followed by
    /// a loop clip, and OPENING gives a single clip.
    /// </summary>
    public enum PlayBGMType
    {
        TITLE                   ,
        OPENING                 ,
    }

    public enum SoundFadeType
    {
        In,
        Out,
    }

    /// <summary>
    /// Filled with soundMaxCount sources by AudioManagerInitialize; the pool loops index it from 0
    /// to soundMaxCount, so it must hold at least that many entries before any SFX call.
    /// </summary>
    public List<AudioSource> souundObjectList = new List<AudioSource>();              //이펙트 사운드 담아있는 리스트

    public AudioSource bgmSoundObj;                                     //백그라운드 사운드

    /// <summary>
    /// Static, so every instance shares it; it is filled only while it is empty.
    /// </summary>
    static Dictionary<string, AudioClip> soundTable = new Dictionary<string, AudioClip>();   //사운드 모음

    /// <summary>
    /// Number of SFX sources created, and the bound of every pool loop below.
    /// </summary>
    private int soundMaxCount                     = 20;     //FX사운드 프리팹 생성 갯수

    /// <summary>
    /// Starting level for SlowSoundFadeOut; it is loaded from the saved BGM setting at init and
    /// again after each fade.
    /// </summary>
    private float bgmVolume                       = 1f; //배경사운드 볼륨

    /// <summary>
    /// Set by StopSoundBgmFadeOut and not cleared when the fade ends, so the next
    /// PlayBGM(AudioClip...) cancels any running fade and restores the saved volume to a source the
    /// fade left at 0.
    /// </summary>
    bool isFadeStopBGM;

    /// <summary>
    /// Run once after a fade finishes, then cleared; a new fade request replaces it.
    /// </summary>
    System.Action fadeSoundAfterCallBack;
    //=================================================================
    private AudioClip loopBgmSoundClip;

    private AudioClip noAssetClipsTitleIntro;
    private AudioClip noAssetClipsTitleLoop;
    private AudioClip noAssetClipsOpening;

    /// <summary>
    /// Each PlayNoAssetBundleBGM call creates a new object and overwrites this reference, so
    /// StopNoAssetBundleBGM reaches only the latest one.
    /// </summary>
    GameObject noAssetBundleBgmObject;

    /// <summary>
    /// Handle kept so StopNoAssetBundleBGM can cancel the switch from intro to loop.
    /// </summary>
    Coroutine titleIntroCheckRoutine;

    /// <summary>
    /// Loads on first access and caches the clip; if the load gives no AudioClip, the field stays
    /// null and the next access tries again.
    /// </summary>
    private AudioClip GetNoAssetClipsTitleIntro {
        get {
            if (noAssetClipsTitleIntro == null) {
                noAssetClipsTitleIntro = Resources.Load("Title_Intro") as AudioClip;
            }
            return noAssetClipsTitleIntro;
        }
    }

    private AudioClip GetNoAssetClipsTitleLoop {
        get {
            if (noAssetClipsTitleLoop == null) {
                noAssetClipsTitleLoop = Resources.Load("Title_Loop") as AudioClip;
            }
            return noAssetClipsTitleLoop;
        }
    }

    private AudioClip GetNoAssetClipsOpening {
        get {
            if (noAssetClipsOpening == null) {
                noAssetClipsOpening = Resources.Load("Openning") as AudioClip;
            }
            return noAssetClipsOpening;
        }
    }    

    protected override void AwakeInit()
    {
        base.AwakeInit();
        StopAllCoroutines();

        // Outside these two states the pool is built here; in them it stays empty until some
        // caller runs AudioManagerInitialize.
        if (UnitySingleton<UIStateManager>.instance.FSM.Current_State != UIStateManager.UI_STATE.STATE_NONE
            && UnitySingleton<UIStateManager>.instance.FSM.Current_State != UIStateManager.UI_STATE.STATE_TITLE)
        {
            AudioManagerInitialize();
        }
    }

    /// <summary>
    /// 사운드 매니져 초기화
    /// (생성 / 데이터 로드)
    /// </summary>
    public void AudioManagerInitialize(System.Action response = null)
    {
        // Filling only an empty table keeps a second initialization from repeating Dictionary.Add
        // with keys that already exist, which would throw.
        if (soundTable.Count == 0)
        {
            SetDictionary(soundTable);      //Sound 폴더 파일명으로 Set
        }

        // Each call makes a new BGM source and appends soundMaxCount more SFX sources to the list.
        GameObject NewObject = new GameObject("BGM");
        bgmSoundObj             = NewObject.AddComponent<AudioSource>();                //BGM AudioSource 생성

        for (int i = 0; i < soundMaxCount; ++i)
        {
            NewObject  = new GameObject("SFX");
            // Inactive is the "free" state that GetReposeFXObject looks for.
            NewObject.SetActive(false);

            souundObjectList.Add(NewObject.AddComponent<AudioSource>());        
        }

        if (bgmSoundObj != null)
        {
            bgmSoundObj.volume = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.BGM);
        }

        if (souundObjectList != null && souundObjectList.Count > 0) 
        {
            for (int i = 0; i < souundObjectList.Count; ++i)
            {
                souundObjectList[i].volume = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.SFXVOICE);
            }
        }

       bgmVolume = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.BGM);
       // Parenting under the manager makes the sources move and get destroyed along with it.
       this.bgmSoundObj.transform.parent = this.transform;

        // Only the first soundMaxCount entries are reparented, which are the ones the pool loops
        // use.
        for (int i = 0; i < soundMaxCount; ++i)
        {
            souundObjectList[i].transform.parent = this.transform;
        }

        // The callback runs at once, after all sources exist and their volumes are set.
        if (response != null)
        {
            response();
            response = null;
        }
    }

    /// <summary>
    /// Keys are the asset names; a duplicate name makes Dictionary.Add throw, and an asset that is
    /// not an AudioClip is stored as null by the "as" cast.
    /// </summary>
    private void SetDictionary(Dictionary<string, AudioClip> dict)
    {
        Object[] clip = UnitySingleton<AssetBundleController>.instance.AssetBundleSoundResourceLoad();

        for (int i = 0; i < clip.Length; i++)
        {
            dict.Add(clip[i].name, clip[i] as AudioClip);
        }
    }

    /// <summary>
    /// 비활성화 된 FXObject 가져옴
    /// </summary>
    private AudioSource GetReposeFXObject()
    {
        // Returns the first inactive source in index order; when all of them are active, index 0
        // is handed back and the caller replaces whatever it was playing.
        for (int sourceIndex = 0; sourceIndex < soundMaxCount; ++sourceIndex)
        {
            if (souundObjectList[sourceIndex].gameObject.activeSelf == false)
            {
                return souundObjectList[sourceIndex];
            }
        }

        //전부 사용중이면 첫번째꺼로 가져옴
        return souundObjectList[0];
    }

    /// <summary>
    /// Returns the table entry for the name, or null when the name is absent or the table is empty;
    /// each pass of the loop makes the same ContainsKey check.
    /// </summary>
    public AudioClip GetSound(string soundName)
    {
        int iCount = soundTable.Keys.Count;

        for(int i = 0; i < iCount; ++i)
        {
            if(soundTable.ContainsKey(soundName))
            {
                return soundTable[soundName];
            }
        }

        return null;
    }

    /// <summary>
    /// True only when the name is a table key and a pool source carrying that name is playing; a
    /// name rejected by UtilManager.StringNullCheck gives false.
    /// </summary>
    public bool IsPlaying(string soundName)
    {
        if (UtilManager.StringNullCheck(soundName)) {
            return false;
        }
        foreach (string key in soundTable.Keys)
        {
            if (key == soundName)
            {
                for (int j = 0; j < soundMaxCount; j++)
                {
                    if (souundObjectList[j].name.CompareTo(soundName) == 0 && souundObjectList[j].isPlaying)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sound 호출 함수.
    /// Loop 가 True 일시 Stop()함수 호출 전까지 Loop 지속
    /// </summary>
	public void PlaySound(string soundName, bool isLoop = false, float delay = 0f)
    {
        if (isInGameAllStopSound)
        {
            return;
        }

        int iCount = soundTable.Keys.Count;

        for (int i = 0; i < iCount; ++i)
        {
            if (soundTable.ContainsKey(soundName))
            {
                // Delays of 0.1 seconds or less play at once; the delayed path always plays once
                // at the saved SFX volume and ignores isLoop.
                if (delay > 0.1f)
                {
                    DelayPlaySound(soundTable[soundName], delay);
                }
                else
                {
                    PlaySound(soundTable[soundName], isLoop);
                }
                break;
            }            
        }
    }

    /// <summary>
    /// Set by InGameSoundOff and cleared by InGameSoundOn; while it is set, PlaySound and
    /// DelayPlaySound return at once, but the BGM methods do not check it.
    /// </summary>
    bool isInGameAllStopSound;

    public void PlaySound(AudioClip NewAuidoClip, bool isLoop=false)
    {
        if (isInGameAllStopSound)
        {
            return;
        }

        // While InGamePlayManager reports every game sound as stopped, only the clip named
        // "ResultBoxOpen" still gets through.
        if(NewAuidoClip==null || 
            (UnitySingleton<InGamePlayManager>.instance.GETIsAllGameSoundStop 
                && NewAuidoClip.name != "ResultBoxOpen")       )
        {
            return;
        }
  
        AudioSource AudioObject;

        // A source already named after this clip still holds that clip, so it is restarted from
        // the beginning instead of a second source playing the same clip on top of it.
        for (int i = 0; i < soundMaxCount; ++i)
        {
            AudioObject = souundObjectList[i];
            
            if (AudioObject.name.CompareTo(NewAuidoClip.name) == 0)
            {
                AudioObject.gameObject.SetActive(true);
                AudioObject.Stop();
                AudioObject.Play();
                AudioObject.loop = isLoop;

                // A new watcher starts on every play; older watchers on the same source also end
                // and deactivate it once it stops.
                StartCoroutine(EndSoundCheck(souundObjectList[i]));
                return;
            }
        }

        AudioObject = GetReposeFXObject();

        AudioObject.gameObject.SetActive(true);
        // Renaming the object to the clip name is what lets later name lookups match this source.
        AudioObject.gameObject.name = NewAuidoClip.name;
        AudioObject.clip = NewAuidoClip;
        AudioObject.Play();
        AudioObject.loop = isLoop;

        StartCoroutine(EndSoundCheck(AudioObject));
    }

    public void DelayPlaySound(AudioClip NewAuidoClip, float delayTime)
    {
        if (isInGameAllStopSound)
        {
            return;
        }

        if (NewAuidoClip == null || 
            (UnitySingleton<InGamePlayManager>.instance.GETIsAllGameSoundStop
                && NewAuidoClip.name != "ResultBoxOpen"))
        {
            return;
        }

        AudioSource AudioObject;

        for (int i = 0; i < soundMaxCount; ++i)
        {
           
            AudioObject = souundObjectList[i];
            
            if (AudioObject.name.CompareTo(NewAuidoClip.name) == 0)
            {
                AudioObject.gameObject.SetActive(true);
                AudioObject.Stop();
                // The saved SFX volume is applied again before the delayed play.
                AudioObject.volume = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.SFXVOICE);
                AudioObject.PlayDelayed(delayTime);
                AudioObject.loop = false;

                StartCoroutine(EndSoundCheck(souundObjectList[i]));
                return;
            }
        }

        AudioObject = GetReposeFXObject();

        AudioObject.gameObject.SetActive(true);
        AudioObject.gameObject.name = NewAuidoClip.name;
        AudioObject.clip = NewAuidoClip;
        AudioObject.volume = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.SFXVOICE);
        AudioObject.PlayDelayed(delayTime);
        AudioObject.loop = false;

        StartCoroutine(EndSoundCheck(AudioObject));
    }

    /// <summary>
    /// Polls once per frame; a looping source stays active until something stops it, and after that
    /// it is deactivated and counts as free again.
    /// </summary>
    IEnumerator EndSoundCheck(AudioSource audio)
    {
        while(audio.isPlaying)
        {
            yield return null;
        }
        
        audio.gameObject.SetActive(false);
    }

    /// <summary>
    /// TITLE plays the intro clip and hands off to the loop clip through
    /// TitleBGMIntroCompleteCheck; OPENING plays its one clip, looping only if isLoop is set. The
    /// new object is not parented to the manager.
    /// </summary>
    public void PlayNoAssetBundleBGM(PlayBGMType playBGMType, bool isLoop = false)
    {
        AudioClip introAudioClip = null;
        AudioClip loopAudioClip = null;

        switch (playBGMType) {
            case PlayBGMType.TITLE:
                introAudioClip = GetNoAssetClipsTitleIntro;
                loopAudioClip = GetNoAssetClipsTitleLoop;
                break;

            case PlayBGMType.OPENING:
                introAudioClip = GetNoAssetClipsOpening;
                // loopAudioClip is still null at this point, so OPENING never schedules a loop
                // clip.
                if (loopAudioClip != null) {
                    loopAudioClip = null;
                }
                break;
        }

        noAssetBundleBgmObject = new GameObject("BGM");
        AudioSource titleBgmSoundObj = noAssetBundleBgmObject.AddComponent<AudioSource>();
        titleBgmSoundObj.clip = introAudioClip;
        titleBgmSoundObj.Play();
        titleBgmSoundObj.loop = isLoop;
        titleBgmSoundObj.volume = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.BGM);

        if (loopAudioClip != null) {
            // This also updates the loop clip shared with the main BGM path, which the
            // parameterless PlayBGM reads.
            loopBgmSoundClip = loopAudioClip;
            titleIntroCheckRoutine = StartCoroutine(TitleBGMIntroCompleteCheck(titleBgmSoundObj, loopAudioClip));
        }
    }

    /// <summary>
    /// Cancels the pending hand-off to the loop and stops the source; the object itself is kept.
    /// </summary>
    public void StopNoAssetBundleBGM() {
        if (noAssetBundleBgmObject != null) {
            if (titleIntroCheckRoutine != null) {
                StopCoroutine(titleIntroCheckRoutine);
                titleIntroCheckRoutine = null;
            }
            noAssetBundleBgmObject.GetComponent<AudioSource>().Stop();
        }
    }
    //==================================================================

    IEnumerator TitleBGMIntroCompleteCheck(AudioSource titleBgmSoundObj, AudioClip NextLoopAudioClip) {

        // The loop clip starts as soon as the intro source stops playing for any reason, unless
        // the coroutine was cancelled first.
        while (titleBgmSoundObj.isPlaying) {
            yield return null;
        }

        titleBgmSoundObj.GetComponent<AudioSource>().enabled = true;
        titleBgmSoundObj.clip = NextLoopAudioClip;
        titleBgmSoundObj.loop = true;
        titleBgmSoundObj.volume = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.BGM);
        titleBgmSoundObj.Play();

        // Ends only this coroutine.
        yield break;

    }

    /// <summary>
    /// Falls back to intro only when loopBGM is null or not in the table; an unknown intro leaves
    /// BGM stopped by the StopBGM above.
    /// </summary>
    public void PlayBGM(string introBGM, string loopBGM = null, bool loop = false)
    {
        // Stopping first also stops the BGM coroutines, so a pending intro-to-loop hand-off from the
        // previous track is dropped.
        StopBGM();
        
        if (soundTable.ContainsKey(introBGM))
        {
            if (loopBGM == null)
            {
                PlayBGM(soundTable[introBGM], null, loop);
            }
            else if(soundTable.ContainsKey(loopBGM))
            {
                PlayBGM(soundTable[introBGM], soundTable[loopBGM], loop);
            }
            else
            {
                PlayBGM(soundTable[introBGM], null, loop);
            }
            
        }
    }

    public void PlayBGM(AudioClip PreIntroAuidoClip, AudioClip NextLoopAudioClip = null , bool bLoop = false)
    {
        // A pending fade is cancelled and the saved volume restored before the new clip starts.
        if (isFadeStopBGM)
        {
            StopCoroutine("BGMIntroCompleteCheck");
            StopCoroutine("SlowSoundFadeOut");
            isFadeStopBGM = false;
            bgmSoundObj.volume = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.BGM);
        }

        // With a null intro, this overload returns without stopping the current BGM.
        if (PreIntroAuidoClip == null)
        {
            return;
        }

        bgmSoundObj.clip = PreIntroAuidoClip;
        bgmSoundObj.Play();
        // With bLoop true the intro repeats, so isPlaying stays true and the hand-off coroutine
        // keeps waiting.
        bgmSoundObj.loop = bLoop;

        if (NextLoopAudioClip != null)
        {
            loopBgmSoundClip = NextLoopAudioClip;
            // Started by name so it can be stopped by name; StopBGM ends it that way.
            StartCoroutine("BGMIntroCompleteCheck", NextLoopAudioClip);            
        }
        else
        {
            loopBgmSoundClip = null;
        }
    }

    /// <summary>
    /// The switch happens on the first frame the BGM source is not playing; StopBGM cancels this
    /// coroutine, so a stop made through it does not start the loop.
    /// </summary>
    IEnumerator BGMIntroCompleteCheck(AudioClip NextLoopAudioClip)
    {
        while (bgmSoundObj.isPlaying)
        {
            yield return null;
        }

        bgmSoundObj.GetComponent<AudioSource>().enabled = true;
        bgmSoundObj.clip = NextLoopAudioClip;
        bgmSoundObj.loop = true;
        bgmSoundObj.Play();

        yield break;
    }

    /// <summary>
    /// Resumes after StopBGM by starting again from the beginning. A current clip whose name
    /// contains "Loop" simply loops again; any other clip is treated as an intro and chained to the
    /// remembered loop clip, keeping its current loop flag.
    /// </summary>
    public void PlayBGM()
    {
        if (bgmSoundObj.clip != null)
        {
            if (bgmSoundObj.clip.name.Contains("Loop"))
            {
                bgmSoundObj.loop = true;
                bgmSoundObj.Play();
            }
            else if (bgmSoundObj.loop)
            {
                PlayBGM(bgmSoundObj.clip, loopBgmSoundClip, true);
            }
            else
            {
                PlayBGM(bgmSoundObj.clip, loopBgmSoundClip, false);
            }
            bgmSoundObj.volume = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.BGM);
        }
    }

    /// <summary>
    /// The null check covers calls made before AudioManagerInitialize. Coroutines started by name
    /// are stopped by name; the intro coroutine of the Resources path is left running.
    /// </summary>
    public void StopBGM()
    {
        if(bgmSoundObj == null)
        {
            return;
        }
        
        StopCoroutine("BGMIntroCompleteCheck");
        StopCoroutine("SlowSoundFadeOut");
        bgmSoundObj.Stop();
    }

    public void StopSound(AudioClip clip)
    {
        if (clip != null) {
            StopSound(clip.name);
        }
    }
    /// <summary>
    /// Deactivates and stops only the first pool source whose object name matches.
    /// </summary>
    public void StopSound(string clip)
    {
        if (UtilManager.StringNullCheck(clip)) {
            return;
        }

        for (int i = 0; i < soundMaxCount; i++) {
            if (souundObjectList[i] != null
                && souundObjectList[i].gameObject != null
                && souundObjectList[i].gameObject.name.CompareTo(clip) == 0) {
                souundObjectList[i].gameObject.SetActive(false);
                souundObjectList[i].Stop();
                return;
            }
        }
    }

    /// <summary>
    /// Any earlier callback is replaced without being run. The coroutine is started by name so that
    /// PlayBGM and StopBGM can stop it by name.
    /// </summary>
    public void StopSoundBgmFadeOut(float timer, System.Action callBack = null) {
        isFadeStopBGM = true;
        if (fadeSoundAfterCallBack != null) {
            fadeSoundAfterCallBack = null;
        }
        fadeSoundAfterCallBack = callBack;
        StartCoroutine("SlowSoundFadeOut", timer);
    }

    /// <summary>
    /// Progress i rises by Time.deltaTime / timer on each pass and drives the volume from bgmVolume
    /// toward 0; for timer 2, step is 0.5, so at about 0.0167 s per frame i rises by about 0.0083
    /// per pass. The loop ends once i passes 1, and then the BGM is stopped and the callback runs.
    /// </summary>
    IEnumerator SlowSoundFadeOut(float timer)
    {
        yield return null;
        
        float start = bgmVolume;
        float end = 0f;
        float i = 0f;
        float step = 1f / timer;

        while (i <= 1.0)
        {
            i += step * Time.deltaTime;
            bgmSoundObj.volume = Mathf.Lerp(start, end, i);
            yield return new WaitForSeconds(step * Time.deltaTime);
        }

        // bgmVolume is reloaded from the saved level, so a later fade starts from it again.
        bgmVolume = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.BGM);
        bgmSoundObj.volume = 0f;

        StopBGM();

        if (fadeSoundAfterCallBack != null) {
            fadeSoundAfterCallBack();
            fadeSoundAfterCallBack = null;
        }
    }

    /// <summary>
    /// Stops what is playing now and then blocks new SFX until InGameSoundOn; BGM started later is
    /// not blocked.
    /// </summary>
    public void InGameSoundOff()
    {
        AllStopSound();

        isInGameAllStopSound = true;
    }

    public void InGameSoundOn()
    {
        isInGameAllStopSound = false;
    }

    public void AllStopSound()
    {
        // This ends every coroutine, including the EndSoundCheck watchers, so the pool objects are
        // deactivated by hand below; the intro hand-offs and any fade end as well.
        StopAllCoroutines();

        //모든 Sound Object Stop
        for (int i = 0; i < soundMaxCount; ++i)
        {
            if (souundObjectList[i].gameObject.activeSelf)
            {
                souundObjectList[i].gameObject.SetActive(false);
            }
        }

        StopBGM();
    }

    /// <summary>
    /// Resuming goes through the parameterless PlayBGM, which starts again from the beginning
    /// rather than from where the stop happened.
    /// </summary>
    public void PauseBGM(bool bPause)
    {
        if (bPause)
        {
            StopBGM();
        }
        else
        {
            PlayBGM();
        }
    }
}
