/*
 * Boss-side skill that, once shown, waits to touch ground, then slides right at moveSpeed units
 * per second. When its x passes moveEndPosX it calls MoveEnd each frame instead of moving. A
 * GroundChecker is added on first show, and ShowEffect resets the move latch. HideEffect restores
 * physics and sends SkillGroundActivateControll false to the player, or to every child of the PC
 * group when there is no player.
 */
using UnityEngine;
using LANVAREX ;

public class Skill_BossSkillBase : Skill_StopSceneSkill 
{
	
	public float moveEndPosX ;
	public float moveSpeed ;
    protected GroundChecker gcInstance;
	
	protected bool isMovePossible = false ;
    
	public override void ShowEffect()
	{
		base.ShowEffect() ;
		
	
		Sprite.SortingOrder = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1 ;
		ActiveSearch() ;

        TableSkillCard tableSkillCard
         = UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard();
        
        // The name is cut at the first occurrence of the card's replaceName, so "AB_X" with "_X"
        // becomes "AB", and the object moves to the NPC skill layer.
        if ( this.gameObject.name.Contains(tableSkillCard.replaceName))
        {
            int replaceWordPosition = this.gameObject.name.IndexOf(tableSkillCard.replaceName);            
            this.gameObject.name = this.gameObject.name.Substring(0, replaceWordPosition ) ;
            this.gameObject.layer = LayerNumber.NPC_SKILL ;
        }
		
        if (gcInstance == null)
        {
            gcInstance = this.gameObject.AddComponent<GroundChecker>();
        }
		
		isMovePossible  = false ;
        
	}
	
	public override void HideEffect ()
	{
		if ( rigidbody2D != null )
		{
			rigidbody2D.isKinematic	= false ;
		}

        if (UnitySingleton<InGamePlayManager>.instance.GetPlayer != null)
        {
            UtilManager.CallFunctionFromTarget(UnitySingleton<InGamePlayManager>.instance.GetPlayer.gameObject, "SkillGroundActivateControll", false);
        }
        else if ( Singleton<Groups>.instance.GETPCGroup ) {
            Transform pcGroup = Singleton<Groups>.instance.GETPCGroup.transform ;
            if ( pcGroup ) {
                for (int i = 0; i < pcGroup.childCount; i++) {
                    Transform thisPC = pcGroup.GetChild(i) ;
                    if ( thisPC ) {
                        UtilManager.CallFunctionFromTarget(thisPC.gameObject, "SkillGroundActivateControll", false);
                    }
                }
            }
        }

		base.HideEffect() ;
	}
	
	protected virtual void Moveing()
	{
		transform.position += Vector3.right * moveSpeed * Time.deltaTime ;
	}
	
    protected virtual void MoveEnd()
    {
        
    }
    
	protected override void Update()
	{
        base.Update() ;
        
        // Once grounded, movement stays allowed even if ground is lost later, until the next
        // ShowEffect resets it.
        if( gcInstance!= null && gcInstance.isGrounded )
        {
            isMovePossible = true ;           
        }

        if ( isMovePossible )
		{
		    if ( gameObject != null && gameObject.activeSelf )
		    {
				if (transform.position.x > moveEndPosX )
				{
				    MoveEnd() ;
				    return ;
				}
            }
			Moveing() ;
            
            if(gcInstance!= null && gcInstance.isGrounded  )
            {
                // While grounded during the slide the body is made kinematic, so forces and
                // gravity no longer move it.
                rigidbody2D.isKinematic = true ;
            }
		}
	}
}
