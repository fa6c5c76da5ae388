using UnityEngine;
using LANVAREX;
using System;

namespace LANVAREX {
    /// <summary>
    /// A value type holding an int[] field: copies share the same StarRewards array, and a default
    /// instance holds null.
    /// </summary>
    public struct StageInfo {
        public int StageID;                 // 스테이지 테이블 ID
        public int ClearExp;               // 클리어시 증가량
        public int FailExp;                 // 실패시 증가량

        public int Mandu;                   // 만두(play count)
        public int OpenLevel;               // 오픈 레벨
        public int PlayLevel;               // 플레이 레벨

        public string stageText;              // 텍스트 키값
        public string stageInfoText;              // 텍스트 키값

        public StageSelectType MapType;     // 맵의 타입 (몬스터, 보스)
        public int ClearRewardID;           // 클리어시 지급 보상 ID
        public int randReward1;
        public int randReward1Amount;
        /// <summary>
        /// Each reward has three values (id, amount, probability) and these repeat for slots 1 to
        /// 3.
        /// </summary>
        public int randReward1Prob; // 지급 보상 1 아이템 타입
        public int randReward2;
        public int randReward2Amount;
        public int randReward2Prob; // 지급 보상 2 아이템 타입
        public int randReward3;
        public int randReward3Amount;
        public int randReward3Prob; // 지급 보상 3 아이템 타입
        /// <summary>
        /// Null on a default instance; check before indexing.
        /// </summary>
        public int[] StarRewards; // 별별 보상 ID
        public int AllStarReward; // 3별보상ID
        public string boss; // 보스 이름
        public string buttonText; // 스테이지 선택 버튼 이름
        public string dungeonImageName; // 이미지 배경이름
        /// <summary>
        /// Free text, not an enum, so compare it against the exact spelling the table uses.
        /// </summary>
        public string stageType; // 추가되는 이벤트 던전 타입 (DayBoss, NightBoss, HalloweinBoss)
    }

    public struct InfinityRewardInfo
    {
        public int rewardID; // 보상ID(1~100)
        /// <summary>
        /// The two kill fields together set the range of kills that earns this reward.
        /// </summary>
        public int star_kill; // 각 보상구간에 따른 reward
        public int end_kill; // 각 보상구간에 따른 reward
        public int item1; // 각 보상상자 종류 
        public int rewardAmount1; // 각 보상상자에 따른 갯수
        public int item2; // 각 보상상자 종류 
        public int rewardAmount2; // 각 보상상자에 따른 갯수
        public int item3; // 각 보상상자 종류 
        public int rewardAmount3; // 각 보상상자에 따른 갯수
    }

    public struct InfinityRankingReward
    {
        public int Ranking;         // 랭킹 보상 e.g 1~5, 6~10
        public string RewardName;   // 보상아이템 종류
        /// <summary>
        /// Named Type but commented as a count, and RewardAmount is a string; read it by the table,
        /// not by the name.
        /// </summary>
        public int RewardType;      // 각 보상상자에 따른 갯수
        public string RewardAmount; // 각 보상상자에 따른 갯수
    }

    public struct InfinityBunusTime
    {
        public int id;
        public int chapter;
        public int time;
    }

    /// <summary>
    /// Holds a Unity texture and a callback; copying the struct copies the references, not the
    /// objects.
    /// </summary>
    public struct InfinitySNSInfo
    {
        public Texture2D texture2D;
        /// <summary>
        /// Null on a default instance; callers must check before invoking it.
        /// </summary>
        public Action<bool> callBack;
        public string url;
    }

    public enum InfinityWarDifficulty
    {
        Normal,
        Hard,
    }

    public enum InfinityRewardType
    {
        Rand1_Reward,
        Rand2_Reward,
        Rand3_Reward,
    }

    /// <summary>
    /// Member order runs from -4 through 0 to 4, so X0 is the value 8, not 0, and
    /// default(GameSpeed) is XM4.
    /// </summary>
    public enum GameSpeed {
        XM4,
        XM3_5,
        XM3,
        XM2_5,
        XM2,
        XM1_5,
        XM1,
        XM0_5,
        X0,
        X1,
        X1_5,
        X2,
        X2_5,
        X3,
        X3_5,
        X4
    }

    public enum FontType
    {
        /// <summary>
        /// Names must match the font asset names if they are looked up by ToString.
        /// </summary>
        NotoSansCJKkrBold, NotoSansCJKkrMedium, FGCMRGYB, FGCLTOKU, DCHgm5 // font의 종류
    }

    public enum GameEndingEffectType
    {
        FadeIn,     // 해당 오브젝트 images 오브젝트의 색 변경
        FadeOut,    // 해당 오브젝트 images 오브젝트의 색 변경
        Shake_Rolling, // 해당 오브젝트 images 오브젝트의 회전 흔들림
        Shake_Vertical, // 해당 오브젝트 images 오브젝트의 전후진 흔들림
        ScaleIn,    // 해당 오브젝트 images 오브젝트 스케일 증가
        Active,     // 해당 오브젝트 SetActive(ture);
        DeActive,   // 해당 오브젝트 SetActive(false);
        CharacterSelect, // 해당 오브젝트 캐릭터 선택 여부
        None
    }

    public enum GameEndingType
    {
        EndingScene_5_10, // 가셰
        EndingScene_10_10, // 가다
    }
}
