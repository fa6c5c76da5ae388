using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//강화이펙트 관련
public class CreateEquipmentEventPanelClose : Command {
    UICreateEquipmentEventPanel createEquipEventPanel;
    public CreateEquipmentEventPanelClose(UICreateEquipmentEventPanel panelCreateEquipEvent) {
        if(panelCreateEquipEvent != null) {
            createEquipEventPanel = panelCreateEquipEvent;
        }
    }
    public override bool Excute() {
        // If the constructor got null, the field stays null and this throws.
        createEquipEventPanel.AnimationEndSuccess();
        return base.Excute();
    }
}

public class CreateEquipmentEventPanelBlurClose : Command {
    UICreateEquipmentEventPanel createEquipEventPanel;
    public CreateEquipmentEventPanelBlurClose(UICreateEquipmentEventPanel panelCreateEquipEvent) {
        if(panelCreateEquipEvent != null) {
            createEquipEventPanel = panelCreateEquipEvent;
        }
    }
    public override bool Excute(object arg) {
        // The argument must be a boxed bool; any other type fails the cast.
        bool blurON = (bool)arg;
        createEquipEventPanel.blackTexture.gameObject.SetActive(blurON);
        return base.Excute(arg);
    }
}

/// <summary>
/// Plays the crafting sequence: materials scale in, fly to the anvil, the hammer strikes, a white
/// flash grows, then the result popup opens.
/// </summary>
public class UICreateEquipmentEventPanel : UIPanelBase {

    public GameObject blackTexture; //밝기 조절용도
    public GameObject moru; //모루

    public GameObject moruHammer; //망치

    public GameObject moruWhiteCircle; //모루 빛
    public UICustomSpriteAnimation sparkSpriteAnimation; //강채창 별 반짝

    public GameObject moruCenterParticles; //모루 가운데 파티클이펙트
    public GameObject stuffStarParticles; //재료 엑스트라 파티클 이펙트

    public GameObject[] itemEventGroups; //장비 모루 이펙트 구룹들

    //장비 생성 결과
    NetworkPacketProtocol.CUserInvenList invenCreatedEquipmentResult;   //입고
    NetworkPacketProtocol.CMessageList msgCreatedEquipmentResult;       //구글 푸시 

    List<GameObject> moruParticeList = new List<GameObject>();  //착탄 파티클들
    List<GameObject> stuffStarParticleList = new List<GameObject>();    //재료를 모루로 보낼때 별 싸이클
    List<string> equipmentItemStatInfo = new List<string>();    //방어구 스텟 정보

    public static string eventPanelClose = "eventPanelClose";
    public static string eventPanelBlurClose = "eventPanelBlurClose";

    public UICreateEquipmentPopupPanel createEquipmentPopup;

    #region Unity

    protected override void PopupClose(GameObject go) { }

    void OnEnable() {
        // Cleared on each enable so armour stats from a previous craft are not carried into the
        // next popup.
        equipmentItemStatInfo.Clear();
        sparkSpriteAnimation.SetFramesPerSecond(30);

        if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0) {
            UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.tutorialArmor, true);
        }
    }

    #endregion

    #region Overrid delgate

    public override void Awake_Init() {

    }

    #endregion

    public override void Init() {
        base.Init();
        // Registered under static string keys; OnDestroy removes the same keys, so only one live
        // instance should be registered at a time.
        Singleton<CommandManager>.instance.Add(eventPanelClose, new CreateEquipmentEventPanelClose(this));
        Singleton<CommandManager>.instance.Add(eventPanelBlurClose, new CreateEquipmentEventPanelBlurClose(this));
    }

    #region Overrid delgate

    /// <summary>
    /// 모루 중앙의 파티클 이펙트 활성화/비활성화
    /// </summary>
    /// <param name="itemMax">재료의 최대 갯수</param>
    public void MoruCenterParticlesCreate(int itemMax) {
        //등록된 이펙트 모두 삭제
        if(moruParticeList != null && moruParticeList.Count > 0) {
            // Destroys the previous run's particles before building new ones; the lists are
            // cleared afterwards, so the references would otherwise leak.
            for(int i = 0; i < moruParticeList.Count; i++) {
                if(moruParticeList[i] != null) {
                    Destroy(moruParticeList[i]);
                }
            }
        }

        if(stuffStarParticleList != null && stuffStarParticleList.Count > 0) {
            for(int i = 0; i < stuffStarParticleList.Count; i++) {
                if(stuffStarParticleList[i] != null) {
                    Destroy(stuffStarParticleList[i]);
                }
            }
        }

        //등록 초기화
        moruParticeList.Clear();

        //등록
        for(int i = 0; i < itemMax; i++) {
            GameObject obj = UnitySingleton<ResourceManager>.instance.LoadPrefap(moruCenterParticles, gameObject, Vector3.zero, Vector3.zero);
            obj.transform.parent = transform;
            obj.transform.localPosition = Vector3.zero;
            // Created paused and inactive; they are only shown and played when their turn comes in
            // the sequence.
            obj.GetComponent<ParticleSystem>().Pause(true);
            obj.SetActive(false);
            moruParticeList.Add(obj);
        }

        //등록 초기화
        stuffStarParticleList.Clear();

        //등록
        for(int i = 0; i < itemMax; i++) {
            GameObject obj = UnitySingleton<ResourceManager>.instance.LoadPrefap(stuffStarParticles, gameObject, Vector3.zero, Vector3.zero);
            obj.transform.parent = transform;
            obj.transform.localPosition = Vector3.zero;
            obj.GetComponent<ParticleSystem>().Pause(true);
            obj.SetActive(false);
            stuffStarParticleList.Add(obj);
        }
    }

    /// <summary>
    /// 파티클 이펙트 시작//
    /// </summary>
    /// <param name="itemCount">현재 모루 연출 차례</param>
    public void MoruCenterParticlesBegin(int itemCount) {
        // Errors such as an index past the list end are swallowed, so a missing particle skips the
        // effect instead of halting the coroutine.
        try {
            moruParticeList[itemCount].SetActive(true);
            for(int i = 0; i < moruParticeList[itemCount].transform.childCount; i++) {
                if(moruParticeList[itemCount].transform.GetChild(i) != null) {
                    // Child systems run at triple speed so the hit effect fits inside the 0.25 s
                    // gap between materials.
                    moruParticeList[itemCount].transform.GetChild(i).GetComponent<ParticleSystem>().playbackSpeed = 3.0f;
                }
            }
            moruParticeList[itemCount].GetComponent<ParticleSystem>().Play(true);
        }
        catch(Exception) {

        }
    }

    /// <summary>
    /// 파티클 이펙트 시작
    /// </summary>
    /// <param name="itemCount">현재 모루 연출 차례</param>
    /// <param name="localTransform">좌표 설정 값.</param>
    public void StuffStarParticleBegin(int itemCount, Vector3 localTransform) {
        try {
            stuffStarParticleList[itemCount].SetActive(true);

            for(int i = 0; i < stuffStarParticleList[itemCount].transform.childCount; i++) {
                if(stuffStarParticleList[itemCount].transform.GetChild(i) != null) {
                    stuffStarParticleList[itemCount].transform.GetChild(i).GetComponent<ParticleSystem>().playbackSpeed = 1.0f;
                }
            }
            // Placed at the material's own position so the star burst appears where that material
            // sits.
            stuffStarParticleList[itemCount].transform.localPosition = localTransform;
            stuffStarParticleList[itemCount].GetComponent<ParticleSystem>().Play(true);
        }
        catch(Exception) {

        }
    }
    /// <summary>
    /// 파티클 이펙트 모두 비활성화
    /// </summary>
    public void MoruCenterParticlesEnd() {
        // Destroys without clearing the list, so the list holds destroyed references until the
        // next create; MoruCenterParticlesActivate would then touch destroyed objects.
        if(moruParticeList != null && moruParticeList.Count > 0) {
            for(int i = 0; i < moruParticeList.Count; i++) {
                if(moruParticeList[i] != null) {
                    Destroy(moruParticeList[i]);
                }
            }
        }
    }

    /// <summary>
    /// 모루 파티클 이펙트 게임 오브젝트 비활성화
    /// </summary>
    /// <param name="isActivate"></param>
    public void MoruCenterParticlesActivate(bool isActivate) {
        for(int i = 0; i < moruParticeList.Count; i++) {
            moruParticeList[i].SetActive(isActivate);
        }
    }

    /// <summary>
    /// 장비 획득 연출 시작
    /// </summary>
    public void StartCreateEquipment(object invenListInfo, string[] iconNames) {
        // Particles must exist before the sequence starts, since step 1 indexes them by material
        // count.
        MoruCenterParticlesCreate(iconNames.Length); //파티클 이펙트 생성

        moruWhiteCircle.GetComponent<UISprite>().color = Color.white;   //흰색 모루 활성화.
        moruWhiteCircle.transform.localScale = Vector3.one; //크기 스케일 초기화.

        // Exactly one of the two results is kept, depending on the runtime type; GetEquipment
        // reads the message result whenever the inventory result is null.
        invenCreatedEquipmentResult = null;
        msgCreatedEquipmentResult = null;
        if(invenListInfo is NetworkPacketProtocol.CUserInvenList) {
            invenCreatedEquipmentResult = (NetworkPacketProtocol.CUserInvenList)invenListInfo; //입고 정보 저장.
        }
        if(invenListInfo is NetworkPacketProtocol.CMessageList) {
            msgCreatedEquipmentResult = (NetworkPacketProtocol.CMessageList)invenListInfo;  //구글 정보 저장.
        }

        // Turns the dark backdrop on for the duration of the effect; WhiteCircleScaleComplete
        // turns it off.
        Singleton<CommandManager>.instance.Excute(eventPanelBlurClose, true);
        StartConvergeStuffItems(iconNames.Length, iconNames); // 연출 시작. 
    }

    /// <summary>
    /// 장비 생성 이펙트 시작
    /// </summary>
    /// <param name="itemMax">재료 갯수</param>
    /// <param name="itemIconName">재료 아이콘 이름</param>
    public void StartConvergeStuffItems(int itemMax, string[] itemIconName) {
        moru.gameObject.SetActive(true);

        GameObject[] stuffSpritesGo = new GameObject[itemMax];

        for(int i = 0; i < itemMax; i++) {
            stuffSpritesGo[i]
                = UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.NGUIResourcesPath.NGUILobbyPanelPath
                    + "LobbyCreateEquipment_Event_Item", gameObject, Vector3.zero, Vector3.zero);
            stuffSpritesGo[i].SetActive(false);
            stuffSpritesGo[i].transform.GetChild(0).gameObject.SetActive(false);
        }

        //연출에서 사용될 구룹을 선출
        int selectGroupNumber = 0;
        // Only 3 to 6 materials have a layout group; any other count falls back to group 0.
        switch(stuffSpritesGo.Length) {
            case 3:
            selectGroupNumber = 0;
            break;
            case 4:
            selectGroupNumber = 1;
            break;
            case 5:
            selectGroupNumber = 2;
            break;
            case 6:
            selectGroupNumber = 3;
            break;
        }

        //각 장비으 위치 설정.
        for(int i = 0; i < itemEventGroups[selectGroupNumber].transform.childCount; i++) {
            // Parented to the group's parent, not to the group, so child local positions from the
            // group carry over directly.
            stuffSpritesGo[i].transform.parent = itemEventGroups[selectGroupNumber].transform.parent;
            stuffSpritesGo[i].transform.localPosition = itemEventGroups[selectGroupNumber].transform.GetChild(i).localPosition;
        }

        //각 장비의 아이콘 이름 설정
        for(int i = 0; i < stuffSpritesGo.Length; i++) {
            stuffSpritesGo[i].GetComponent<UISprite>().spriteName = itemIconName[i];
        }

        // Started by name so it could be stopped with StopCoroutine by the same string.
        StartCoroutine("Step1ItemScaleEvent", stuffSpritesGo); //1번째 연출 시작.
    }
    
    /// <summary>
    /// 1번째 연출
    /// 재료들 스케일 조정해서 보여줌.
    /// </summary>
    /// <param name="stuffSpritesGo">재료의 스프라이트들.</param>
    /// <returns></returns>
    IEnumerator Step1ItemScaleEvent(GameObject[] stuffSpritesGo) {
        int count = 0;
        //연출 마지막 갯수가 될때까지 실행
        while(count < stuffSpritesGo.Length) {
            TweenScale stuffScale = stuffSpritesGo[count].GetComponent<TweenScale>();
            if(stuffScale == null) {
                stuffScale = stuffSpritesGo[count].AddComponent<TweenScale>();
            }
            // Each material pops from double size down to normal over 0.5 s, the next starting
            // 0.25 s later, so they overlap.
            stuffScale.from = Vector3.one * 2.0f;
            stuffScale.to = Vector3.one;
            stuffScale.duration = 0.5f;
            stuffSpritesGo[count].SetActive(true);
            NGUIHelper.ResetUITween(stuffScale);

            //사운드 실행
            UnitySingleton<AudioManager>.instance.PlaySound("No10", false);

            //0.25초간 대기
            yield return new WaitForSeconds(0.25f);

            //모루에 연출 실행
            StuffStarParticleBegin(count, Vector3.right * stuffSpritesGo[count].transform.localPosition.x
                + Vector3.up * stuffSpritesGo[count].transform.localPosition.y
                + Vector3.forward * (-30.0f));

            count++; //다음 연출을 위한 증가값.
        }

        //0.5초간 대기
        yield return new WaitForSeconds(0.5f);

        #region 카운트를 세팅.

        count = 0; //카운트 설정 초기화.

        #endregion

        #region stuffSpritesGo가 설정한 카운트 값보다 작을 동안 재료를 모루간의 위치로 이동.
        // Second pass: each material shrinks to nothing while moving to the anvil centre, and its
        // anvil particle fires 0.25 s after it starts.
        while(count < stuffSpritesGo.Length) {
            TweenPosition stuffPosition = stuffSpritesGo[count].GetComponent<TweenPosition>();
            if(stuffPosition == null) {
                stuffPosition = stuffSpritesGo[count].AddComponent<TweenPosition>();
            }
            stuffPosition.from = stuffSpritesGo[count].transform.localPosition;
            stuffPosition.to = Vector3.zero;
            stuffPosition.duration = 0.5f;

            TweenScale stuffScale = stuffSpritesGo[count].GetComponent<TweenScale>();
            if(stuffScale == null) {
                stuffScale = stuffSpritesGo[count].AddComponent<TweenScale>();
            }
            stuffScale.from = Vector3.one;
            stuffScale.to = Vector3.zero;
            stuffScale.duration = 0.5f;

            stuffSpritesGo[count].transform.GetChild(0).gameObject.SetActive(true);
            TweenAlpha stuffShockAlpha = stuffSpritesGo[count].transform.GetChild(0).GetComponent<TweenAlpha>();
            if(stuffShockAlpha == null) {
                // If the child has no TweenAlpha, the tween is added to the parent object instead,
                // so it fades the whole material rather than the child.
                stuffShockAlpha = stuffSpritesGo[count].AddComponent<TweenAlpha>();
            }
            stuffShockAlpha.from = 0;
            stuffShockAlpha.to = 1.0f;
            stuffShockAlpha.duration = 0.5f;

            NGUIHelper.ResetUITween(stuffPosition);
            NGUIHelper.ResetUITween(stuffScale);
            NGUIHelper.ResetUITween(stuffShockAlpha);

            //사운드 실행
            UnitySingleton<AudioManager>.instance.PlaySound("No11", false);

            //0.25초간 대기
            yield return new WaitForSeconds(0.25f);

            //모루에 이펙트 시작
            MoruCenterParticlesBegin(count);
            count++; //다음 연출을 위한 증가값.
        }
        #endregion

        StartMoruHammerEvent(); //모루 망치 연출 시작.
    }

    /// <summary>
    /// 모루 망치 연출 시작.
    /// </summary>
    public void StartMoruHammerEvent() {
        moruHammer.SetActive(true); //망치 활성화
        StartCoroutine("Step2MoruHammerEvent"); //2번째 연출.
    }

    /// <summary>
    /// 2번째 연출
    /// 모루에 망치로 장비 생성 시퀀스
    /// </summary>
    IEnumerator Step2MoruHammerEvent() {
        TweenAlpha hammerTweenAlpha = moruHammer.GetComponent<TweenAlpha>();
        if(hammerTweenAlpha == null) {
            hammerTweenAlpha = moruHammer.AddComponent<TweenAlpha>();
        }

        hammerTweenAlpha.from = 0;
        hammerTweenAlpha.to = 1.0f;
        hammerTweenAlpha.duration = 1.0f;
        NGUIHelper.ResetUITween(hammerTweenAlpha);

        // Waits for the hammer fade-in of 1.0 s to finish before the anvil particles are removed
        // and the swing begins.
        yield return new WaitForSeconds(1.0f);

        //모루 이펙트 삭제
        MoruCenterParticlesEnd();
        //1.HammerStep1GoUp(); HammerStep2GoDown(); HammerRotateComplete(); 호출
        HammerStep1GoUp();  //망치 올림.
    }

    #region HammerStep1GoUp  HammerStep2GoDown  HammerRotateComplete

    /// <summary>
    /// 해머 내려놓은 곳에 이펙트 -> 모루 나타남.
    /// 3.DelayWhiteCircleShow(); WHiteCircleScaleCenterState(); WhiteCircleScaleComplete(); 호출
    /// </summary>
    public void HammerStep1GoUp() {
        //움직임
        iTween.RotateTo(moruHammer.gameObject, iTween.Hash("time", 1.0f, "rotation", Vector3.forward * -85.0f, "easetype", iTween.EaseType.easeInExpo));
        // Cancelling first keeps a repeat start from scheduling a second strike.
        if(IsInvoking("HammerStep2GoDown")) {
            CancelInvoke("HammerStep2GoDown"); //HammerStep2GoDown 함수가 호출 중이라면 실행 취소.
        }
        Invoke("HammerStep2GoDown", 1.1f); //1.1초 후 HammerStep2GoDown 함수 호출.
    }

    /// <summary>
    /// 해머를 내림.
    /// 2.HammerRotateComplete(); 호출
    /// </summary>
    public void HammerStep2GoDown() {
        //움직임
        iTween.RotateTo(moruHammer.gameObject, iTween.Hash("time", 0.15f, "rotation", Vector3.forward * 14.5f, "easetype", iTween.EaseType.easeInBounce));
        if(IsInvoking("HammerRotateComplete")) {
            CancelInvoke("HammerRotateComplete"); //HammerRotateComplete 함수가 호출 중이라면 실행 취소.
        }
        // Matches the 0.15 s down-swing, so the shake and spark start at impact.
        Invoke("HammerRotateComplete", 0.15f); //0.15초후 HammerRotateComplete 함수 호출.
    }

    /// <summary>
    /// 망치 회전 후 이펙트 시작.
    /// </summary>
    public void HammerRotateComplete() {
        sparkSpriteAnimation.gameObject.SetActive(true); //밝게 빛나는 별 이펙트 활성화

        // A spark that does not loop plays once for each strike.
        sparkSpriteAnimation.loop = false; //루프 아니게 설정

        //해머와 모루에 카메라 흔들림 실행
        Singleton<NGUIHelper>.instance.Shake(LANVAREX.CameraShakeType.Roll, moru.transform);
        Singleton<NGUIHelper>.instance.Shake(LANVAREX.CameraShakeType.Roll, moruHammer.transform);

        //사운드 실행
        UnitySingleton<AudioManager>.instance.PlaySound("No12", false);

        if(IsInvoking("DelayWhiteCircleShow")) {
            CancelInvoke("DelayWhiteCircleShow"); //DelayWhiteCircleShow 함수가 호출 중이라면 실행 취소.
        }
        Invoke("DelayWhiteCircleShow", 0.3f); //0.3초 후 DelayWhiteCircleShow 함수 호출.
    }

    #endregion

    #region DelayWhiteCircleShow  WHiteCircleScaleCenterState  WhiteCircleScaleComplete

    /// <summary>
    /// 모루가 밝게 빛나게 조정
    /// 4.WHiteCircleScaleCenterState(); WhiteCircleScaleComplete(); 호출
    /// </summary>
    public void DelayWhiteCircleShow() {
        moruWhiteCircle.SetActive(true);
        TweenScale moruWhiteCircleTween = moruWhiteCircle.GetComponent<TweenScale>();
        if(moruWhiteCircleTween == null) {
            moruWhiteCircleTween = moruWhiteCircle.AddComponent<TweenScale>();
        }

        moruWhiteCircleTween.from = Vector3.one;
        // The white circle grows fifteenfold in 0.25 s; the sound at 0.15 s falls near its peak
        // and the completion at 0.3 s comes just after it ends.
        moruWhiteCircleTween.to = Vector3.one * 15.0f;
        moruWhiteCircleTween.duration = 0.25f;

        NGUIHelper.ResetUITween(moruWhiteCircleTween);

        if(IsInvoking("WHiteCircleScaleCenterState")) {
            CancelInvoke("WHiteCircleScaleCenterState"); //WHiteCircleScaleCenterState 함수가 호출 중이라면 실행 취소.
        }
        Invoke("WHiteCircleScaleCenterState", 0.15f); //0.15초 후 WHiteCircleScaleCenterState 함수 호출.

        if(IsInvoking("WhiteCircleScaleComplete")) {
            CancelInvoke("WhiteCircleScaleComplete"); //WhiteCircleScaleComplete 함수가 호출 중이라면 실행 취소.
        }
        Invoke("WhiteCircleScaleComplete", 0.3f); //0.3초 후 WhiteCircleScaleComplete 함수 호출.
    }

    /// <summary>
    /// 모루의 빛 연출 가장 밝은 상태 체크.
    /// 4.WHiteCircleScaleCenterState(); WhiteCircleScaleComplete(); 호출
    /// </summary>
    public void WHiteCircleScaleCenterState() {
        //사운드 실행
        UnitySingleton<AudioManager>.instance.PlaySound("No13", false);
    }

    /// <summary>
    ///  모루 빛 연출 마지막 상태 체크. 
    ///  5.GetEquipment(); 호출
    /// </summary>
    public void WhiteCircleScaleComplete() {
        //튜토리얼 진행중일 경우 막아주기.
        if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0) {
            Singleton<LobbyController>.instance.GETTutorialPanel.gameObject.SetActive(true);
            Singleton<LobbyController>.instance.GETTutorialPanel.ShowNoTouchGround(true);
        }

        moru.SetActive(false);  // 모루 비활성화
        moruHammer.SetActive(false);    //해머 비활성화

        // The collider on the flash blocks taps on what lies underneath until the fade ends.
        moruWhiteCircle.GetComponent<BoxCollider>().enabled = true; //모루 빛나는 이미지 콜라이더 활성화

        TweenAlpha moruWhiteCircleTween = moruWhiteCircle.GetComponent<TweenAlpha>();
        if(moruWhiteCircleTween == null) {
            moruWhiteCircleTween = moruWhiteCircle.AddComponent<TweenAlpha>();
        }

        moruWhiteCircleTween.from = 1.0f;
        moruWhiteCircleTween.to = 0;
        moruWhiteCircleTween.duration = 1.0f;
        moruWhiteCircleTween.delay = 1.0f;

        NGUIHelper.ResetUITween(moruWhiteCircleTween);

        Singleton<CommandManager>.instance.Excute(eventPanelBlurClose, false);


        if(IsInvoking("WhiteCircleAlphaComplete")) {
            CancelInvoke("WhiteCircleAlphaComplete"); //WhiteCircleAlphaComplete 함수가 호출 중이라면 실행 취소.
        }
        // Delay 1.0 s plus duration 1.0 s gives 2.0 s, timed to land when the fade-out ends.
        Invoke("WhiteCircleAlphaComplete", moruWhiteCircleTween.duration + 1.0f); //모루 백색 이미지의 시간 + 딜레이 값 후 WhiteCircleAlphaComplete 함수 호출.

        // The popup opens at once, under the fading flash, rather than after the fade.
        GetEquipment();
    }

    /// <summary>
    /// 모루 빛 연출의 종료 시간
    /// </summary>
    void WhiteCircleAlphaComplete() {
        moruWhiteCircle.GetComponent<BoxCollider>().enabled = false; //모루 백색 이미지 콜라이더 비활성화.

        //튜토리얼 진행 중이라면 막아줬전 패널 비활성화
        if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0) {
            Singleton<LobbyController>.instance.GETTutorialPanel.ShowNoTouchGround(false);
            //튜토리얼 진행
            Singleton<LobbyController>.instance.GETTutorialPanel.NoAddIDExternalCall();
        }

        //모든 연출 끝났으면 false값으로 전환.
        Singleton<LobbyController>.instance.GETIsCreateEquipState = false;
    }

    #endregion

    /// <summary>
    /// 연출이 다 끝났을 때 생성 장비들 가 보여지는 부분
    /// </summary>
    void GetEquipment() {
        createEquipmentPopup = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.CREATE_EQUIP_POPUP_PANEL, true) as UICreateEquipmentPopupPanel;
        if(createEquipmentPopup != null) {
            string itemId = string.Empty;

            string itemIconName = string.Empty;
            string itemGrade = string.Empty;
            string starGrade = string.Empty;
            string itemLevel = "Lv 1";

            string itemName = string.Empty;
            string comment = string.Empty;

            int health = 0;
            int mana = 0;
            int damage = 0;

            int integerInvenType = 0;
            // A message result holds a prize key and not an item id; the level "0" table row maps
            // the prize to the id used below.
            if(invenCreatedEquipmentResult == null) {
                string invenType = msgCreatedEquipmentResult.inven_type;
                integerInvenType = System.Convert.ToInt32(invenType); //생성된 아이템(장비)에 대한 인벤토리 가져오기.
                // Types other than weapon or armour leave itemId empty, and the later switch then
                // shows nothing in the popup.
                switch(integerInvenType) {
                    case (int)LANVAREX.InventoryType.WEAPON: //무기면 무기 데이블 정보에서 조회
                    LANVAREX.TableWeapon weapon = UnitySingleton<DataManager>.instance.GetWeaponInfo(msgCreatedEquipmentResult.prize, "0");
                    itemId = weapon.id.ToString();
                    break;

                    case (int)LANVAREX.InventoryType.ARMOR: //방어구면 방어구 데이블 정보에서 조회
                    LANVAREX.TableArmor armor = UnitySingleton<DataManager>.instance.GetArmorInfo(msgCreatedEquipmentResult.prize, "0");
                    itemId = armor.id.ToString();
                    break;
                }
            }

            else {
                string invenType = invenCreatedEquipmentResult.inven_type;
                integerInvenType = System.Convert.ToInt32(invenType); //생성된 아이템(장비)에 대한 인벤토리 가져오기.
                itemId = invenCreatedEquipmentResult.item_id;
            }

            switch(integerInvenType) {
                case (int)LANVAREX.InventoryType.WEAPON: //무기
                // Stats and text are read from the level "1" row, matching the fixed "Lv 1" label.
                LANVAREX.TableWeapon weapon = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemId, "1");
                itemIconName = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemId, "1").iconName;
                itemGrade = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemId, "1").grade;

                LANVAREX.TableWeapon weaponInfoLevel1 = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemId, "1");
                starGrade = weaponInfoLevel1.gradeStar.ToString();

                itemName = UnitySingleton<DataManager>.instance.GetWeapontxtInfo(weapon.text1).nameText; // 이름
                comment = UnitySingleton<DataManager>.instance.GetWeapontxtInfo(weapon.text5).hanText; // 설명
                comment = comment.Replace("\\n", "\n");

                createEquipmentPopup.SetItem(itemIconName, starGrade, itemGrade, itemLevel, itemName, comment, weapon.damage1);
                break;

                case (int)LANVAREX.InventoryType.ARMOR: //방어구
                equipmentItemStatInfo.Clear(); //방어구 스텟 정보 리스트 초기화.
                LANVAREX.TableArmor armor = UnitySingleton<DataManager>.instance.GetArmorInfo(itemId, "1");
                itemIconName = UnitySingleton<DataManager>.instance.GetArmorInfo(itemId, "1").iconName;
                itemGrade = UnitySingleton<DataManager>.instance.GetArmorInfo(itemId, "1").grade;

                LANVAREX.TableArmor armorInfoLevel1 = UnitySingleton<DataManager>.instance.GetArmorInfo(itemId, "1");
                starGrade = armorInfoLevel1.gradeStar.ToString();

                itemName = UnitySingleton<DataManager>.instance.GetArmorTxtInfo(armor.text1).nameText; // 이름
                comment = UnitySingleton<DataManager>.instance.GetArmorTxtInfo(armor.text6).hanText; // 방어구 코멘트

                health = armor.health;//체력 스텟 추가옵션
                mana = armor.mana; //마나 스텟 추가옵션
                damage = armor.damage1; // 데미지 스텟 추가옵션

                //해당 내용은 추가옵션에 해당되는 내용이므로 0이면 리스트에 추가하지 않음.
                if(health != 0) { equipmentItemStatInfo.Add(health.ToString()); }
                if(mana != 0) { equipmentItemStatInfo.Add(mana.ToString()); }
                if(damage != 0) { equipmentItemStatInfo.Add(damage.ToString()); }

                comment = comment.Replace("\\n", "\n");

                createEquipmentPopup.SetItem(itemIconName, starGrade, itemGrade, itemLevel, itemName, comment, equipmentItemStatInfo.ToArray());
                break;
            }
        }
    }

    #endregion

    /// <summary>
    /// Removes the command keys so they no longer point at a destroyed panel.
    /// </summary>
    public override void OnDestroy() {
        base.OnDestroy();
        Singleton<CommandManager>.instance.Remove(eventPanelClose);
        Singleton<CommandManager>.instance.Remove(eventPanelBlurClose);
    }
}
