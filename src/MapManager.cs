/*
 * Builds and runs the scrolling stage map. Init loads a main field, an optional field-flow layer
 * and two boss-field prefabs under a new "MapGroup" object, choosing them by game mode, chapter
 * and stage. Each frame, Update watches the field scroll left. Once the field passes a point taken
 * from its rightmost batched sprite, Update shows the boss fields, blocks skills and starts either
 * the boss event or the monster-map flag event. After that, the two boss fields leapfrog each
 * other to form an endless strip. A death-line trigger slides left and hands each NPC it touches
 * to NPCDeathLine, which calls TakeDamaged with that NPC's health value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapManager : UnitySingleton<MapManager>
{

	//맵 정보를 불러오기 위한 변수
	private bool isBossSceneStart;

	/// <summary>
	/// The two boss-field prefabs. bossMapTransform, bossFieldsBounds and bossMapPos are parallel
	/// arrays indexed the same way.
	/// </summary>
	private GameObject[] bossMapInfo = new GameObject[2];
	private Transform[] bossMapTransform = new Transform[2];
	/// <summary>
	/// Holds only the x width (Vector3.right * bounds.size.x), so adding it to a position moves
	/// exactly one field-width to the right.
	/// </summary>
	private Vector3[] bossFieldsBounds = new Vector3[2];
	/// <summary>
	/// Index of the boss field currently in front; Update flips it between 0 and 1 each time that
	/// field scrolls past its threshold.
	/// </summary>
	private int bossMapIndex;
	/// <summary>
	/// The x position at which each boss field counts as scrolled off. Init sets both entries from
	/// field 0's width.
	/// </summary>
	private float[] bossMapPos = new float[2];
	/// <summary>
	/// The boss transition starts this many units before the rightmost batched sprite of the field.
	/// </summary>
	private float bossMapShowPos = 15f;

	private GameObject filedFlow;
	private GameObject field;
	private Transform fieldTransform;
	private Vector3 fieldBounds;
	/// <summary>
	/// Set once in Init; Update compares the field's x against its negation.
	/// </summary>
	private float fieldOfEndXPos;


	/// <summary>
	/// Write-only. When true, Update skips the death line and the boss/monster event, and
	/// BossMapEvent does nothing.
	/// </summary>
	public bool GETEventMapState
	{
		set
		{
			this.isEventMapState = value;
		}
	}
	

	/// <summary>
	/// Set by PublicMapEvent; while true, BossMapEvent does nothing.
	/// </summary>
	public bool publicMapEventState;
	private PCBehavior pcBehavior;
	/// <summary>
	/// Created only when the transition fires; Update moves it while it exists.
	/// </summary>
	private GameObject npcDeathLine;
	
	private bool isEventMapState;
	
	
	private GameObject flag;
	private tk2dSprite finalBossTextureAlphaEvent;

	public float colorEventTime = 0.1f;
	
	/// <summary>
	/// Shared by both alpha coroutines and changed in steps of 0.01; the loops read it back through
	/// the sprite colour.
	/// </summary>
	private float currentAlphaValue;
	
	private GameObject horseEventFlow;
	/// <summary>
	/// Recorded in Init and restored by TutorialMapReset.
	/// </summary>
	private Vector3 originalPosBaseMap;
	private Vector3 originalPosBossMap1;
	private Vector3 originalPosBossMap2;

	/// <summary>
	/// Returns false when no horse event was loaded.
	/// </summary>
	public bool GETHorseEventFlowActivate
	{
		get 
		{
			bool ret = false;

			if(horseEventFlow != null)
			{
				ret = horseEventFlow.activeSelf;
			}

			return ret;
		}
	}
	public void HorseEventFlowActivate(bool isActivate)
	{
		if(horseEventFlow != null)
		{
			horseEventFlow.SetActive(isActivate);
		}
	}

	/// <summary>
	/// Raises alpha by 0.01 every colorEventTime seconds until it reaches 0.35. From alpha 0 with
	/// the default 0.1 s, that is roughly 35 steps, about 3.5 s. It is started by name so that
	/// StopCoroutine by name can stop it.
	/// </summary>
	IEnumerator AlphaUpEvent(tk2dSprite finalBossTexture)
	{
		while(finalBossTexture.color.a < 0.35f)
		{
			yield return new WaitForSeconds(colorEventTime);
			currentAlphaValue += 0.01f;
			
			finalBossTexture.color = new Color(1, 1, 1, currentAlphaValue);
		}
		
		StartCoroutine("AlphaDownEvent", finalBossTexture);
	}
	
	/// <summary>
	/// Lowers alpha until it is 0.1 or below, then restarts AlphaUpEvent, so the overlay pulses
	/// between about 0.1 and 0.35 until stopped.
	/// </summary>
	IEnumerator AlphaDownEvent(tk2dSprite finalBossTexture)
	{
		while(finalBossTexture.color.a > 0.1f)
		{
			yield return new WaitForSeconds(colorEventTime);
			currentAlphaValue -= 0.01f;
			
			finalBossTexture.color = new Color(1, 1, 1, currentAlphaValue);
		}
		
		StartCoroutine("AlphaUpEvent", finalBossTexture);
	}
	
	/// <summary>
	/// Both names must be stopped because each coroutine starts the other; stopping only one would
	/// let the cycle resume.
	/// </summary>
	public void FinalBossAlphaEventEnd()
	{
		StopCoroutine("AlphaUpEvent");
		StopCoroutine("AlphaDownEvent");
		
		if(finalBossTextureAlphaEvent != null && finalBossTextureAlphaEvent.gameObject != null)
		{
			finalBossTextureAlphaEvent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Polls each frame until InGamePlayManager has a player, then caches it for Update and
	/// PublicMapEvent.
	/// </summary>
	IEnumerator GetPlayerInfoCorotine()
	{
		while(UnitySingleton<InGamePlayManager>.instance.GetPlayer == null)
		{
			yield return null;
		}
		
		pcBehavior = UnitySingleton<InGamePlayManager>.instance.GetPlayer;
	}
	
	protected override void AwakeInit()
	{
		// Clears the don't-destroy option before base initialisation runs.
		isUseDontDestroyOption = false;
		
		base.AwakeInit();
	}

	/// <summary>
	/// Debounces the call: each call restarts a one-second timer, so BossMapEvent runs once, one
	/// second after the last call.
	/// </summary>
	public void DongTakBonusStage()
	{
		if(IsInvoking("DongTakBonusMapEvent"))
		{
			CancelInvoke("DongTakBonusMapEvent");
		}

		Invoke("DongTakBonusMapEvent",1f);
	}

	private void DongTakBonusMapEvent()
	{
		BossMapEvent();
	}

	/// <summary>
	/// Clears both event flags, stops the background flow and moves the field and both boss fields
	/// back to the positions recorded in Init.
	/// </summary>
	public void TutorialMapReset()
	{
		publicMapEventState = false;
		isBossSceneStart = false;
		
		UnitySingleton<UtilManager>.instance.GameBackGroundFlowStop(true, 0f, true);
		
		field.transform.position = originalPosBaseMap;

		bossMapInfo[0].transform.position = originalPosBossMap1;
		bossMapInfo[1].transform.position = originalPosBossMap2;
		
	}

	protected override void Init()
	{
		base.Init();
		
		publicMapEventState = false;
		
		//pc 정보를 가져와야함
		StartCoroutine(GetPlayerInfoCorotine());
		
		isBossSceneStart = false;

		// Removes a MapGroup left over from an earlier run before creating a new one.
		if(GameObject.Find("MapGroup"))
		{
			Destroy(GameObject.Find("MapGroup"));
		}
		
		GameObject mapGroup = new GameObject("MapGroup");
		mapGroup.transform.position = Vector3.zero;
		mapGroup.AddComponent<FlowScroll>();
		
		string strFieldPath = string.Empty;
		string strBossPath = string.Empty;
		switch(UnitySingleton<DataManager>.instance.GETGameMode)
		{
		case LANVAREX.GameMode.Normal:
		case LANVAREX.GameMode.Experience:
		{
			DataManager dt = UnitySingleton<DataManager>.instance;
			
			int chapter = dt.Chapter;
			int stage = dt.Stage;
			
			string stageName = string.Format("Stage{0}_{1}",chapter,stage);

			// The pulsing red overlay is used only in the two listed chapters, and only in stages
			// above MaxStageHalf.
			if(chapter == (LANVAREX.Common.MaxChapterHalf - 1) || chapter == LANVAREX.Common.MaxChapter)
			{
				if(stage > LANVAREX.Common.MaxStageHalf)
				{
					finalBossTextureAlphaEvent = UnitySingleton<ResourceManager>.instance.LoadPrefap(
						LANVAREX.TK2DResourcesPath.EventPath + "RedColorTexture").GetComponent<tk2dSprite>();

					finalBossTextureAlphaEvent.SortingOrder = -3;
					
					finalBossTextureAlphaEvent.color = new Color(1, 1, 1, 0f);
					
					StartCoroutine("AlphaUpEvent", finalBossTextureAlphaEvent);
				}
			}

			// Stages up to MaxStageHalf use the "_1" background and horse-event variants; later
			// stages use "_2".
			int pass = 1;
			if(stage <= LANVAREX.Common.MaxStageHalf)
			{
				pass = 1;
			}
			else
			{
				pass = 2;
			}			
			
			UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.BackGroundPath
				+ "BackGround" + UtilManager.ChapterConverter() + "_" + pass.ToString());
			
			// Chapter 0 gets no horse event.
			if(horseEventFlow == null && UnitySingleton<DataManager>.instance.Chapter > 0)
			{
				GameObject loadObj = 
					UnitySingleton<ResourceManager>.instance.LoadPrefap(
						string.Format("{0}HorseEventRoot_{1}_{2}",
						              LANVAREX.TK2DResourcesPath.HorseEventPath,
						              UtilManager.ChapterConverter(UnitySingleton<DataManager>.instance.Chapter), pass));
				
				horseEventFlow = loadObj;
				horseEventFlow.gameObject.SetActive(false);
			}

			strFieldPath = string.Format("{0}{1}{2}",
			                             LANVAREX.TK2DResourcesPath.FieldsInfoForStagesPath,
			                             stageName,
			                             "_FieldInfo");		
			
			strBossPath = UnitySingleton<DataManager>.instance.GETBossName();
		}
			break;
		// Each guerrilla chapter maps to a fixed background, horse event and boss name. The
		// category, not the chapter, goes into the file name: chapter 1001, stage 3 gives
		// ".../1001/MapInfo/Field/Stage4_3_FieldInfo". A chapter not listed leaves category 0 and
		// strBossPath empty.
		case LANVAREX.GameMode.Guerrilla:
		{
			int chapter = UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter;
			int stage = UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage;
			
			int category = 0;
			
			switch(chapter)
			{
			case 1000:
				UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.BackGroundPath + "BackGround1_2");
				if(horseEventFlow == null)
				{
					GameObject loadObj = 
						UnitySingleton<ResourceManager>.instance.LoadPrefap(
						string.Format("{0}HorseEventRoot_{1}_{2}",
						              LANVAREX.TK2DResourcesPath.HorseEventPath,
						              1, 2));

					horseEventFlow = loadObj;
					horseEventFlow.gameObject.SetActive(false);
				}
				strBossPath = "HwaUng";
				category = 1;
				break;
			case 1001:
				UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.BackGroundPath + "BackGround4_2");
				if(horseEventFlow == null)
				{
					GameObject loadObj = 
						UnitySingleton<ResourceManager>.instance.LoadPrefap(
						string.Format("{0}HorseEventRoot_{1}_{2}",
						              LANVAREX.TK2DResourcesPath.HorseEventPath,
						              4, 2));
					
					horseEventFlow = loadObj;
					horseEventFlow.gameObject.SetActive(false);
				}
				strBossPath = "YuPo";
				category = 4;
				break;
			case 1002:
				UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.BackGroundPath + "BackGround1002");
				if(horseEventFlow == null)
				{
					GameObject loadObj = 
						UnitySingleton<ResourceManager>.instance.LoadPrefap(
						string.Format("{0}HorseEventRoot_{1}_{2}",
						              LANVAREX.TK2DResourcesPath.HorseEventPath,
						              1, 2));

					horseEventFlow = loadObj;
					horseEventFlow.gameObject.SetActive(false);
				}
				strBossPath = "Mandu"; 
				category = 1;
				break;
			}

			string path = "Stage" + category + "_" + stage + "_FieldInfo";

			strFieldPath = string.Format("{0}{1}/MapInfo/Field/{2}",LANVAREX.TK2DResourcesPath.GuerrillaMapPath,chapter,path);

			Debug.Log("strFieldPath is = " + strFieldPath);
		}
			break;
		// Only chapter 10000 has settings in boss mode.
		case LANVAREX.GameMode.Boss:
		{
			int chapter = UnitySingleton<DataManager>.instance.GETBossDungeonChapter;
			int stage = UnitySingleton<DataManager>.instance.GETBossDungeonStage;
			
			int category = 0;
			
			switch(chapter)
			{
			case 10000:
				UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.BackGroundPath + "BackGround1_1");
				if(horseEventFlow == null)
				{
					GameObject loadObj = 
						UnitySingleton<ResourceManager>.instance.LoadPrefap(
						string.Format("{0}HorseEventRoot_{1}_{2}",
						              LANVAREX.TK2DResourcesPath.HorseEventPath,
						              1, 1));

					horseEventFlow = loadObj;
					horseEventFlow.gameObject.SetActive(false);
				}
				strBossPath = "DTank";
				category = 1;
				break;
			}

			string path = "Stage" + category + "_" + stage + "_FieldInfo";

			strFieldPath = string.Format("{0}{1}/MapInfo/Field/{2}",LANVAREX.TK2DResourcesPath.BossMapPath,chapter,path);
		}
			break;
		}
		
		// The rest of Init uses field and its sprite batcher without a null check.
		field = UnitySingleton<ResourceManager>.instance.LoadPrefap(strFieldPath);
		
		if(field)
		{
			fieldTransform = field.transform;
			fieldBounds = Vector3.right * fieldTransform.renderer.bounds.size.x;
			originalPosBaseMap = fieldTransform.transform.position;
			
			field.transform.parent = mapGroup.transform;

			FlowScroll fs = field.GetComponent<FlowScroll>();

			if(fs)
			{
				// Each loaded piece has its own FlowScroll removed, so the one added to MapGroup
				// is the only FlowScroll in this hierarchy.
				Destroy(fs);
			}
		}	

		// Replace changes every occurrence of "Field". For example,
		// ".../MapInfo/Field/Stage4_3_FieldInfo" becomes
		// ".../MapInfo/FieldFlow/Stage4_3_FieldFlowInfo".
		filedFlow = UnitySingleton<ResourceManager>.instance.LoadPrefap(strFieldPath.Replace("Field","FieldFlow"));

		if(filedFlow)
		{
			filedFlow.transform.parent = mapGroup.transform;

			FlowScroll fs = filedFlow.GetComponent<FlowScroll>();
			
			if(fs)
			{
				Destroy(fs);
			}
		}
		

		// The last entry of the sorted list is the largest sprite x. If that is 200,
		// fieldOfEndXPos is 185, and the transition fires once the field's x is -185 or less.
		List<float> fieldBatchedSpritesPositionList = MapBatchedSpritesPositionGet(field.GetComponent<tk2dStaticSpriteBatcher>().batchedSprites);
		
		fieldOfEndXPos = fieldBatchedSpritesPositionList[fieldBatchedSpritesPositionList.Count - 1] - bossMapShowPos;
		
		fieldBatchedSpritesPositionList.Clear();

		// Builds the boss-field prefix and fixes the casing of two boss names. Infinity mode is
		// handled here but not in the first switch.
		string prePath = string.Empty;
		switch(UnitySingleton<DataManager>.instance.GETGameMode)
		{
		case LANVAREX.GameMode.Infinity:
		case LANVAREX.GameMode.Guerrilla:
		case LANVAREX.GameMode.Boss:
			prePath = LANVAREX.TK2DResourcesPath.BossFieldPath + strBossPath + "BossField";
			
			prePath = prePath.Replace("HwaUng","Hwaung");
			prePath = prePath.Replace("ZhuRong","Zhurong");
			break;
		case LANVAREX.GameMode.Normal:
		case LANVAREX.GameMode.Experience:
		{
			if(UnitySingleton<DataManager>.instance.Chapter == 0)
			{
				prePath = LANVAREX.TK2DResourcesPath.BossFieldPath + "TutorialBossField";
			}
			else
			{
				prePath = LANVAREX.TK2DResourcesPath.BossFieldPath + strBossPath + "BossField";
				
				prePath = prePath.Replace("HwaUng","Hwaung");
				prePath = prePath.Replace("ZhuRong","Zhurong");
			}
		}
			break;
		}		

		// Loads "<prefix>_1" and "<prefix>_2" into slots 0 and 1.
		for(int i = 0; i < bossMapInfo.Length; ++i)
		{
			bossMapInfo[i] = UnitySingleton<ResourceManager>.instance.LoadPrefap(prePath + "_" + (i + 1));

			if(bossMapInfo[i])
			{
				bossMapTransform[i] = bossMapInfo[i].transform;
				bossFieldsBounds[i] = Vector3.right * bossMapTransform[i].renderer.bounds.size.x;
				
				bossMapTransform[i].parent = mapGroup.transform;


				FlowScroll fs = bossMapTransform[i].GetComponent<FlowScroll>();
				
				if(fs)
				{
					Destroy(fs);
				}
			}
		}		
		
		// Both thresholds come from field 0's width: a width of 40 gives -70 for each.
		bossMapPos[0] = -bossFieldsBounds[0].x - 30f;
		bossMapPos[1] = -bossFieldsBounds[0].x - 30f;

		// The boss fields stay hidden until Update starts the transition.
		for(int i = 0; i < bossMapInfo.Length; ++i)
		{
			bossMapInfo[i].SetActive(false);
		}

		// Places boss field 0 right after the main field, and boss field 1 one field-0 width after
		// that.
		bossMapTransform[0].position = fieldTransform.position + fieldBounds;
		bossMapTransform[1].position = bossMapTransform[0].position + bossFieldsBounds[0];

		originalPosBossMap1 = bossMapTransform[0].position;
		originalPosBossMap2 = bossMapTransform[1].position;

		flag = 
			UnitySingleton<ResourceManager>.instance.LoadPrefap(string.Format("{0}{1}",LANVAREX.TK2DResourcesPath.FlagEffectPath,"Public_Flag"),
		                                    bossMapInfo[0]);

		// The flag stays hidden until PublicMapEvent positions it.
		flag.SetActive(false);
	}
	
	/// <summary>
	/// Runs in two phases. Before the transition, it waits for the field to reach its end point.
	/// After it, it cycles the two boss fields.
	/// </summary>
	void Update()
	{
		if(npcDeathLine)
		{
			// The death line moves left at six times the flow speed.
			npcDeathLine.transform.position += Vector3.left * LANVAREX.FlowSpeed.flowTranslateSpeed * 6f * Time.deltaTime;
		}
		
		if(isBossSceneStart == false)
		{
			// While the player is confirmed dead, the transition never starts.
			if(pcBehavior && pcBehavior.DieConfirm())
			{
				return;
			}

			if(field != null && field.activeSelf == true)
			{
				if(fieldTransform.position.x <= -fieldOfEndXPos)
				{
					for(int i = 0; i < bossMapInfo.Length; ++i)
					{
						bossMapInfo[i].SetActive(true);
					}
					
					if(pcBehavior != null)
					{
						pcBehavior.ExternalCallEndHorseEvent();
					}

					isBossSceneStart = true;

					UnitySingleton<InGamePlayManager>.instance.GETIsPreventTheUseOfSkill = true;

					// If the game mode is not handled below, info keeps its default value.
					LANVAREX.StageInfo info = new LANVAREX.StageInfo();

					switch(UnitySingleton<DataManager>.instance.GETGameMode)
					{
						case LANVAREX.GameMode.Normal:
						case LANVAREX.GameMode.Experience:
							if(UnitySingleton<DataManager>.instance.Chapter > 0)
							{
							// In the tutorial (chapter 0), actions stay allowed.
							UnitySingleton<InGamePlayManager>.instance.GETActionPossible = false;
							}
							info = UnitySingleton<DataManager>.instance.CurrentStageInfo().Value;
							break;
						case LANVAREX.GameMode.Guerrilla:
							UnitySingleton<InGamePlayManager>.instance.GETActionPossible = false;
							info = UnitySingleton<DataManager>.instance.GetStageInfo(UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter
								, UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage).Value;
							break;
						case LANVAREX.GameMode.Boss:
							UnitySingleton<InGamePlayManager>.instance.GETActionPossible = false;
							info = UnitySingleton<DataManager>.instance.GetStageInfo(UnitySingleton<DataManager>.instance.GETBossDungeonChapter
								, UnitySingleton<DataManager>.instance.GETBossDungeonStage).Value;
							break;
					}

					if(isEventMapState == false)
					{

						DeathLineCreate();
						DeathLineActiveState(true);

						switch(info.MapType)
						{
							case LANVAREX.StageSelectType.BOSS_MAP:
								// For a boss map, the music fades out over one second and
								// BossMapEvent runs when the fade completes.
								UnitySingleton<AudioManager>.instance.StopSoundBgmFadeOut(1f, () =>{BossMapEvent();});
								break;
							case LANVAREX.StageSelectType.MONSTER_MAP:
								PublicMapEvent();
								break;
						}
					}
				}
			}
		}
		else
		{
			// Example trace: index 0 passes its threshold, index becomes 1, nextMapIndex is 0, and
			// field 0 moves to right after field 1. On the next pass, index 2 gives nextMapIndex
			// 1, index is set to 0, and field 1 moves to right after field 0. The main field and
			// flow are hidden on the first pass made with index 1.
			if(bossMapTransform[bossMapIndex].position.x <= bossMapPos[bossMapIndex])
			{
				if(bossMapIndex != 0 && field.activeSelf == true)
				{
					field.SetActive(false);

					if(filedFlow)
					{
						filedFlow.SetActive(false);
					}
				}

				bossMapIndex++;
				
				int nextMapIndex = bossMapIndex == 1 ? 0 : 1;

				switch(nextMapIndex)
				{
				case 0:
					bossMapIndex = 1;
					break;
				case 1:
					bossMapIndex = 0;
					break;
				}
				bossMapTransform[nextMapIndex].position = bossMapTransform[bossMapIndex].position + bossFieldsBounds[bossMapIndex];
			}
		}
	}
	
	
	/// <summary>
	/// Returns the batched sprites' x positions in ascending order. An empty array gives an empty
	/// list, and indexing Count - 1 in Init then throws ArgumentOutOfRangeException.
	/// </summary>
	List<float> MapBatchedSpritesPositionGet(tk2dBatchedSprite[] batchedSprites)
	{
		List<float> posXList = new List<float>();
		
		for(int i = 0; i < batchedSprites.Length; ++i)
		{
			posXList.Add(batchedSprites[i].position.x);
		}
		posXList.Sort();
		
		return posXList;
	}
	
	/// <summary>
	/// Skipped in the tutorial. The object is placed at x 10 with a 10 by 100 trigger box offset 10
	/// to the right, so at creation the box spans x 15 to 25 when there is no rotation or scale.
	/// </summary>
	private void DeathLineCreate()
	{
		if(UnitySingleton<InGamePlayManager>.instance.GETIsTutorial == false)
		{
			npcDeathLine = new GameObject("DeathLine");
			
			npcDeathLine.transform.position = Vector3.right * 10f;
			npcDeathLine.layer = LANVAREX.LayerNumber.PCWeapoLayer;
			npcDeathLine.SetActive(true);
			
			if(npcDeathLine.GetComponent<NPCDeathLine>() == false)
			{
				npcDeathLine.AddComponent<NPCDeathLine>();
			}

			if(npcDeathLine.GetComponent<BoxCollider2D>() == false)
			{
				npcDeathLine.AddComponent<BoxCollider2D>();
			}

			BoxCollider2D deathLineCollider = npcDeathLine.GetComponent<BoxCollider2D>();

			if(deathLineCollider)
			{
				deathLineCollider.size = new Vector2(10,100f);
				deathLineCollider.isTrigger = true;
				deathLineCollider.center = Vector3.right * 10f;
			}
		}
	}
	
	/// <summary>
	/// Passing true shows the line at once. Passing false does not hide it now; it schedules
	/// DeathLineHide in 30 seconds and restarts any pending timer.
	/// </summary>
	private void DeathLineActiveState(bool isActive)
	{
		if(UnitySingleton<InGamePlayManager>.instance.GETIsTutorial == false && npcDeathLine)
		{		
			if(isActive)
			{
				npcDeathLine.SetActive(true);
			}
			else
			{
				if(IsInvoking("DeathLineHide"))
				{
					CancelInvoke("DeathLineHide");
				}
				
				Invoke("DeathLineHide",30f);
			}
		}
	}

	void DeathLineHide()
	{
		if(npcDeathLine)
		{
			npcDeathLine.SetActive(false);
		}
	}
	
	/// <summary>
	/// Runs at most once while both flags are clear. It sets isEventMapState so later calls do
	/// nothing, hides all monsters outside the tutorial, then summons the boss.
	/// </summary>
	void BossMapEvent()
	{
		if(isEventMapState == false && publicMapEventState == false)
		{
			isEventMapState = true;
			
			DeathLineActiveState(false);
			
			if(UnitySingleton<InGamePlayManager>.instance.GETIsTutorial == false)
			{
				UnitySingleton<MonsterMananger>.instance.HideAllMonster();
			}
			
			UnitySingleton<MonsterMananger>.instance.BossMonsterSummon();
		}
	}
	
	/// <summary>
	/// Blocks BossMapEvent, resets the player's attack and shows the flag.
	/// </summary>
	void PublicMapEvent()
	{
		isEventMapState = true;
		
		publicMapEventState = true;

		UtilManager.CallFunctionFromTarget(UnitySingleton<InGamePlayManager>.instance.GetPlayer.gameObject, "ResetAttack");
		
		
		// The absolute value of boss field 0's local y.
		float bossMapCenterY = 0;
		
		if(bossMapInfo[0].transform.localPosition.y > 0)
		{
			bossMapCenterY = bossMapInfo[0].transform.localPosition.y;
		}
		else if(bossMapInfo[0].transform.localPosition.y < 0)
		{
			bossMapCenterY = -bossMapInfo[0].transform.localPosition.y;
		}
		
		float pcPosY = 0;
		pcPosY = pcBehavior.GETPCOriginalPos.y;
		
		// The x is kept, and y becomes the player's original y minus bossMapCenterY. For example,
		// a local y of -3 and a player y of 1 give a flag y of 4.
		flag.transform.localPosition = Vector3.right * flag.transform.localPosition.x + Vector3.up * (pcPosY - bossMapCenterY);
		flag.SetActive(true);
	}

	/// <summary>
	/// Destroys the loaded map pieces, the cached player, the death line and the overlay along with
	/// this manager.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		if(bossMapInfo != null)
		{
			for(int i = 0; i < bossMapInfo.Length; ++i)
			{
				if(bossMapInfo[i] != null)
				{
					Destroy(bossMapInfo[i]);
				}
			}
		}

		if(bossMapTransform != null)
		{
			for(int i = 0; i < bossMapTransform.Length; ++i)
			{
				Destroy(bossMapTransform[i]);
			}
		}

		if(filedFlow != null)
		{
			Destroy(filedFlow);
		}

		if(field != null)
		{
			Destroy(field);
		}

		if(fieldTransform != null)
		{
			Destroy(fieldTransform);
		}
		if(pcBehavior != null)
		{
			Destroy(pcBehavior);
		}
		
		if(npcDeathLine != null)
		{
			Destroy(npcDeathLine);
		}

		if(finalBossTextureAlphaEvent != null)
		{
			Destroy(finalBossTextureAlphaEvent);
		}
	}
}

/// <summary>
/// Trigger handler for the death line. It acts only on colliders in the NPC body or weapon layer.
/// </summary>
public class NPCDeathLine : MonoBehaviour
{	
	void OnTriggerEnter2D(Collider2D npc)
	{
		if(npc == null)
		{
			return;
		}
		if(npc.gameObject == null)
		{
			return;
		}
		
		if(npc.gameObject.layer == LANVAREX.LayerNumber.NPCBodyLayer 
		   || npc.gameObject.layer == LANVAREX.LayerNumber.NPCWeaponLayer)
		{
			NPCBehavior npcBehavior = null;
			
			// When the collider has a parent, only the parent is searched for NPCBehavior; the
			// collider's own object is checked only when it has no parent.
			GameObject npcObj = npc.transform.parent != null ? npc.transform.parent.gameObject : null;
			
			if(npcObj)
			{
				npcBehavior = npcObj.GetComponent<NPCBehavior>();
				
				if(npcBehavior)
				{
					// Passes the NPC's health value to TakeDamaged.
					UtilManager.CallFunctionFromTarget(npcObj, "TakeDamaged", npcBehavior.GETStatInfo.GetHealth);
				}
			}
			else
			{
				npcBehavior = npc.gameObject.GetComponent<NPCBehavior>();
				
				if(npcBehavior)
				{
					UtilManager.CallFunctionFromTarget(npc.gameObject, "TakeDamaged", npcBehavior.GETStatInfo.GetHealth);
				}
			}
		}
	}
}
