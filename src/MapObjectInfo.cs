/*
 * Base behaviour for map objects that scroll left and react to trigger contacts. Update moves the
 * object left by moveSpeed, scaled by flowSpeedMultiple while the game state runs and unscaled
 * while the player is dead. Start calls Initialize, which loads the NoGravity prefab with this
 * object and gives the result a copy of this object's box or circle collider. OnTriggerEnter2D
 * sorts the other collider by tag, name and layer into empty virtual hooks that subclasses
 * override. HideObject deactivates the object and its pool entry. Components and shared lookups
 * are fetched lazily and cached.
 */
using UnityEngine;

public class MapObjectInfo : MonoBehaviour
{
	public float					moveSpeed	=	0.0f;
	public AudioClip				Sound;

	private Vector3					leftChache;
	private 	Transform			m_Tran;
	private PoolItem				mPoolItem;
	private tk2dSprite				mSprite;

    private const string notDamageBarricade = "NotDamageBarricade";

    /// <summary>
    /// Static, so the prefab is loaded once and shared by every instance.
    /// </summary>
    private static Object m_NoGravity = null;

    private PCStatInfo pcStatInfo = null;

    /// <summary>
    /// Hides the inherited transform with a cached lookup; Position and Update go through it.
    /// </summary>
    public Transform transform
    {
		get
        {
			if( m_Tran == null )
				m_Tran	=	base.transform;

			return m_Tran;
		}
	}

	public Vector3	Position
    {
		get
        {
			return transform.position;
		}
        set
        {
			transform.position	=	value;
		}
	}

	protected PoolItem poolitem
    {
		get
        {
			if( mPoolItem == null )
				mPoolItem	=	GetComponent<PoolItem>( );
			return mPoolItem;
		}
        set { mPoolItem = value; }
	}

	public tk2dSprite Sprite
    {
		get
        {
			if( mSprite == null )
				mSprite	=	this.GetComponent<tk2dSprite>( );
			return mSprite;
		}
        set { mSprite = value; }
	}

    private Object NoGravity
    {
        get
        {
            if (m_NoGravity == null)
            {
                m_NoGravity = UnitySingleton<ResourceManager>.instance.LoadPrefap(string.Format("{0}NoGravity", LANVAREX.TK2DResourcesPath.MapPath));
            }

            return m_NoGravity;
        }
    }

    public PCStatInfo GETPCStatInfo
    {
        get
        {
            if (pcStatInfo == null)
            {
                // A null result is not cached, so the lookup repeats on each access until the
                // player info exists.
                pcStatInfo = UnitySingleton<InGamePlayManager>.instance.GetPlayerInfo;
            }

            return pcStatInfo;
        }
    }

	void Awake(){
		AwakeInit();
	}

    public virtual void AwakeInit()
    {
		leftChache	=	Vector3.left;
	}

	void Start(){
		Initialize( );
	}

	public virtual void Initialize(){
		// NoGravity Prefap Load
		// 이 부모 객체에 사용자 컴포넌트를 두개 추가하자마자.. 충돌시 잘못된 층돌체크가 발생하기에, 이를 회피하는 방법 ㅡㅡ;;
		GameObject _go = UnitySingleton<ResourceManager>.instance.LoadPrefap(NoGravity, this.gameObject);
		// A box collider takes precedence over a circle collider; with neither, the loaded object
		// gets no collider. Only size or radius and center are copied; every other setting keeps
		// its default.
		BoxCollider2D _myBoxCollider = this.GetComponent<BoxCollider2D>();
		if (_myBoxCollider)
		{
			BoxCollider2D _nowboxCollider = _go.AddComponent<BoxCollider2D>();
			_nowboxCollider.size = _myBoxCollider.size;
			_nowboxCollider.center = _myBoxCollider.center;
		}
		else if (GetComponent<CircleCollider2D>())
        {
            CircleCollider2D _nowcircleCollider = _go.AddComponent<CircleCollider2D>();
            _nowcircleCollider.radius = GetComponent<CircleCollider2D>().radius;
            _nowcircleCollider.center = GetComponent<CircleCollider2D>().center;
        }
	}

	public virtual void ShowObject()
    {
		gameObject.SetActive( true );
		// Clearing isKinematic hands the body back to physics, and the rotation is zeroed so a
		// shown object starts unrotated.
		rigidbody2D.isKinematic	=	false;
        transform.localEulerAngles = Vector3.zero;
	}

	protected void PlaySound()
    {
		UnitySingleton<AudioManager>.instance.PlaySound( Sound , false );
	}

	protected void PlaySound( AudioClip sound )
    {
		UnitySingleton<AudioManager>.instance.PlaySound( sound , false );
	}

	protected virtual void HideObject( bool isPlaySound = false)
    {
		if( isPlaySound )
			PlaySound( );

		// The pool flag is cleared only when a PoolItem component is present. The sound, if
		// requested, plays before deactivation.
		gameObject.SetActive( false );
        if( poolitem != null )
            poolitem.ActiveObject = false;
    }

	protected virtual void TriggerEnterEventBody( GameObject go )			{ }

	protected virtual void TriggerEnterEventWeapon( GameObject go )			{ }

	protected virtual void TriggerEnterEventEffect( GameObject go )			{ }

	protected virtual void TriggerEnterEventObject( GameObject go )			{ }

    protected virtual void TriggerEnterEventNPC( GameObject go)             { }

	protected virtual void TriggerEnterEventSkill( GameObject go )			{ }

	protected virtual void CollisionEvent( )									{ }

	protected virtual void OnTriggerEnter2D( Collider2D other )
    {
        if (other == null)
            return;

        // Colliders tagged NotDamageBarricade are ignored before any layer test.
        if (other.gameObject.tag.CompareTo(notDamageBarricade) == 0)
        {
            return;
        }

		int layer = other.gameObject.layer;

        // The non-short-circuit | evaluates both sides. Besides the player body layer, a collider
        // named BoxEvent counts as a body hit only when this object is on the barricade layer.
        // Branches are tested in order and the first match wins.
        if(( layer == LANVAREX.LayerNumber.PCBodyLayer ) | (other.gameObject.name.CompareTo("BoxEvent")==0&&(gameObject.layer == LANVAREX.LayerNumber.BARRICADELayer )))
        {
			TriggerEnterEventBody( other.gameObject );
		}
        else if( layer == LANVAREX.LayerNumber.PCWeapoLayer )
        {
			TriggerEnterEventWeapon( other.gameObject );
		}
        else if(( layer == LANVAREX.LayerNumber.PCGEffectLayer ) | ( layer == LANVAREX.LayerNumber.CommonEffectLayer ) | (layer == LANVAREX.LayerNumber.NPCGEffectLayer))
        {
			TriggerEnterEventEffect( other.gameObject );
		}

        else if (layer == LANVAREX.LayerNumber.DefaultLayer)//오브젝트 공격 막기
        {
			TriggerEnterEventObject( other.gameObject );
		}
        else if (layer == LANVAREX.LayerNumber.NPCBodyLayer)
        {
            TriggerEnterEventNPC(other.gameObject);
        }
        else if (layer == LANVAREX.LayerNumber.SKILL_ATTACK)
        {
            TriggerEnterEventSkill(other.gameObject);
        }
	}

	protected virtual void Update( )
    {
        // A moveSpeed of 0 keeps the object still. Example: moveSpeed 2, flowSpeedMultiple 1.5 and
        // a 0.02 s frame move it 0.06 left while running, and 0.04 after the player dies. In any
        // other state it stays put.
        if (moveSpeed != 0.0f)
        {
            if (UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun)
            {
                Position += leftChache * moveSpeed * Time.deltaTime * LANVAREX.FlowSpeed.flowSpeedMultiple;
            }
            else if (GETPCStatInfo != null && GETPCStatInfo.IsDie)
            {
                Position += leftChache * moveSpeed * Time.deltaTime;
            }
        }
	}
}
