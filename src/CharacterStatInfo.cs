/// <summary>
/// Character stat info
/// 캐릭터 스텟 정보
/// 유니코드 : EUC-KR
/// </summary>
using UnityEngine;

/// <summary>
/// Shared health and attack. Init runs in Awake and LateInit in Start, so subclasses load stats at
/// those two points.
/// </summary>
public class CharacterStatInfo : MonoBehaviour
{
	/// <summary>
	/// 체력
	/// </summary>
	public int health; 
	
	/// <summary>
	/// 최대 체력
	/// </summary>
	private int maxHealth;
	
	/// <summary>
	/// 공격력
	/// </summary>
	protected int attack;
	
	/// <summary>
	/// 체력에 대한 getter
	/// </summary>
	public int GetHealth{ get { return health;} }
	/// <summary>
	/// 최대 체력에 대한 getter
	/// </summary>
	public int GetMaxHealth{ get { return maxHealth;} }
	/// <summary>
	/// 기본 체력 셋팅
	/// </summary>
	public void SetBaseHealth( )
	{
		health = maxHealth;
	}

	/// <summary>
	/// 대미지 처리
	/// </summary>
	/// <param name='damage'>
	/// 대미지 할 양
	/// </param>
	public void Damage( int damage )
	{
		// Clamped at 0, so IsDie holds exactly when health reaches 0.
		health -= damage;
		if ( health < 0 )
		{
			health = 0;
		}
	}
	
	/// <summary>
	/// 체력을 올린다.
	/// </summary>
	/// <param name='hp'>
	/// 올릴 체력량
	/// </param>
	public void RecoveryHPInfo( int hp )
	{
		// No upper clamp; health can go above maxHealth.
		health += hp;
	}
	
	/// <summary>
	/// 사망처리 체크
	/// </summary>
	public bool IsDie
	{
		get {return health <= 0;}
	}
	
	/// <summary>
	/// 공격력에 대한 Getter
	/// </summary>
	public virtual int GetAttack
	{
		get {return attack;}
	}	
	
	/// <summary>
	/// 초기화 처리
	/// </summary>
	void Awake( )
	{
		Init();
	}
	
	/// <summary>
	/// 스탯 셋팅
	/// </summary>
	public virtual void Init()
	{	
	}
	
	/// <summary>
	/// 게임오브젝트 활성화되고 게임 시작 쯤에 스텟 셋팅
	/// </summary>
	void Start()
	{
		LateInit();
	}
	
	/// <summary>
	/// 한프레임 뒤에 스탯 정보 설정
	/// </summary>
	protected virtual void LateInit()
	{
	}
	
	/// <summary>
	/// 스탯 셋팅 처리
	/// </summary>
	/// <param name='health'>
	/// 체력
	/// </param>
	/// <param name='attack'>
	/// 기본 공격력
	/// </param>
	/// <param name='charge_attack'>
	/// 차지 공격
	/// </param>
	/// <param name='mana'>
	/// 마나
	/// </param>
	public virtual void SetStatsInfo(int health, int attack, int charge_attack = 0, int mana = 0)
	{
		// Sets both the current and max health; the charge and mana arguments are ignored at this
		// level.
		this.maxHealth = this.health = health;		
		this.attack = attack;
	}
}
