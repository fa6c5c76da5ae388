/*
 * Turns its object into a thin vertical trigger line that removes pooled items it touches. Start
 * ensures a Rigidbody2D and a BoxCollider2D exist and sets them up. OnTriggerEnter2D then
 * deactivates any entering object whose name contains "Item_" and that carries a PoolItem.
 */
using UnityEngine;

public class BossCoinDestroy : MonoBehaviour 
{
    void Start()
    {
        if(!GetComponent<Rigidbody2D>())
        {
            gameObject.AddComponent<Rigidbody2D>();
        }

        if(!GetComponent<BoxCollider2D>())
        {
            gameObject.AddComponent<BoxCollider2D>();
        }

        Rigidbody2D rigBody = GetComponent<Rigidbody2D>();

        if(rigBody)
        {
            // Zero gravity and a fixed angle keep the body from falling or rotating. Continuous
            // detection keeps fast items from passing between physics steps without a hit.
            rigBody.gravityScale = 0f;
            rigBody.fixedAngle = true;
            rigBody.interpolation = RigidbodyInterpolation2D.Interpolate;
            rigBody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        }
        
        BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();

        if(boxCollider)
        {
            boxCollider.isTrigger = true;
            // 0.0001 wide by 20 tall gives an almost zero-width vertical line; z is dropped in the
            // conversion to Vector2.
            boxCollider.size = Vector3.right * 0.0001f + Vector3.up * 20f;
            boxCollider.center = Vector3.zero;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other == null)
        {
            return;
        }

        if(other.gameObject == null)
        {
            return;
        }

        if(other.gameObject.name.Contains("Item_"))
        {
            PoolItem poolItem = other.gameObject.GetComponent<PoolItem>();

            if(poolItem)
            {
                // The pool entry is marked inactive as well as having its GameObject disabled.
                poolItem.ActiveObject = false;
                poolItem.gameObject.SetActive(false);
            }
        }
    }
}
