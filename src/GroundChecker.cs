/*
 * Reports whether the object stands on ground by casting 2D lines from its own position to a child
 * marker named GroundCheck. It casts straight at the marker first, then at points moved to the
 * renderer's left and right edges. Each cast is tried against four layers in turn, and the
 * marker's transform is cached after the first lookup.
 */
using UnityEngine;
using LANVAREX;

public class GroundChecker : MonoBehaviour {
	
	Transform mCharacterGround = null ;
	
    public bool isGrounded
    {
        get {
			
			if( GroundCheck( GroundPosition ) )
			{		
				return true ;
			}
			
			// The side probes keep the marker's y and z but move x to each renderer edge: a sprite
			// 2 units wide at x = 5 probes x = 4 and x = 6.
			Vector3 leftGroundPosition			= GroundPosition ;
			Vector3 rightGroundPosition			= GroundPosition ;	
			float	halfWidth 		= renderer.bounds.size.x * 0.5f ;
			leftGroundPosition.x		 		= transform.position.x - halfWidth ;
			rightGroundPosition.x 				= transform.position.x + halfWidth ;	
			
			return GroundCheck(leftGroundPosition) || GroundCheck(rightGroundPosition) ;
		}
    }
    
    Vector3 GroundPosition
	{
	    get {
			if ( mCharacterGround == null )
			{
				 Transform thisTransform = transform;
				 mCharacterGround = thisTransform.FindChild("GroundCheck");
				 
				// Without the child the probe point is the world origin, and the lookup is retried
				// on every read.
				if ( mCharacterGround == null )
				{
					return Vector3.zero;
				}
			}
			
	        return mCharacterGround.position ;
	    }
	}
	
	bool GroundCheck(Vector3 pos)
	{
		if ( Physics2D.Linecast( transform.position, pos , 1 << LayerNumber.FLOWGroupLayer) )
		{
			return true ;
		}
		
		if ( Physics2D.Linecast( transform.position, pos , 1 << LayerNumber.BOSSFLOWGroupLayer1) )
		{
			return true ;
		}	
		
		if ( Physics2D.Linecast( transform.position, pos , 1 << LayerNumber.BOSSFLOWGroupLayer2) )
		{
			return true ;
		}		
		
		if ( Physics2D.Linecast( transform.position, pos , 1 << LayerNumber.SKILL_FLOWGroup) )
		{
			return true ;
		}		
		return false ;
	}
	
	void Start () 
	{
	
	}
}
