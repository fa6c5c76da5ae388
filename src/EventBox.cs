/*
 * A breakable group of boxes. Start loads a destroy-animation prefab at this object's position and
 * hides it. It also makes each child's BoxCollider2D a trigger, adding one where missing. When
 * CollisionDestroyEvent is called, it marks the event, plays a crash sound and hides the intact
 * box sprites. It then shows the animation and a punch effect, and hides the animation again when
 * its first child's clip completes.
 */
using UnityEngine;

public class EventBox : MonoBehaviour
{
    public bool isTriggerEventStart = false;
    GameObject animationBox;
    
    void Start()
    {
        animationBox = UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.EventPath + "Stage1_BoxesDestroy",
                                                                          gameObject, transform.position);
        
        animationBox.SetActive(false);

        // The child count is read once after the prefab is loaded, so every child present at that
        // point is set up.
        int count = transform.childCount;

        for(int i = 0; i < count; i++)
        {
            Transform child = transform.GetChild(i);

            if(child)
            {
                BoxCollider2D boxCollider = child.GetComponent<BoxCollider2D>();

                if(boxCollider == null)
                {
                    boxCollider = child.gameObject.AddComponent<BoxCollider2D>();
                }

                boxCollider.isTrigger = true;
            }
        }
    }

    public void CollisionDestroyEvent()
    {
        isTriggerEventStart = true;
        UnitySingleton<AudioManager>.instance.PlaySound("BarrelCrash");


        for (int i = 0; i < transform.childCount; i++ )
        {
            Transform child = transform.GetChild(i);

            // Children whose names contain "Destroy" keep their colour; each other child must
            // carry a tk2dSprite.
            if (child.name.Contains("Destroy") == false)
            {
                // Color.clear makes the sprite invisible while the child object stays active.
                child.GetComponent<tk2dSprite>().color = Color.clear;
            }
        }

        animationBox.SetActive(true);

        animationBox.transform.position = gameObject.transform.position;

        UnitySingleton<EffectManager>.instance.ShowEffect("Public_Punch", transform.position + Vector3.one, 2f);
                                    

        // Assigning rather than adding the handler means repeated calls leave a single callback.
        animationBox.transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().AnimationCompleted = DestroyBoxAnimationEnd;
    }

    void DestroyBoxAnimationEnd(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        animationBox.SetActive(false);
    }
}
