/*
 * While the magnet booster is active, pulls this pooled item toward a point 0.5 units above the
 * player. The item moves at 20 units per second once it is within 3 units horizontally. On
 * disable, the item goes back to the pool.
 */
using UnityEngine;
using LANVAREX;

public class ItemMagnetEvent : MonoBehaviour
{
    private bool isItemMagnetEvent;
    private Transform player;

    /// <summary>
    /// Looks up the player's transform on first use and caches it.
    /// </summary>
    public Transform GetPlayer
    {
        get
        {
            if (player == null)
            {
                player = InGamePlayManager.instance.GetPlayer.transform;
            }
            return player;
        }
    }

    void OnEnable()
    {
        isItemMagnetEvent = true;
    }

    void Update()
    {
        if (this.gameObject != null && this.gameObject.activeSelf && isItemMagnetEvent && GetPlayer != null)
        {
            if (InGamePlayManager.instance.GETIsThumBoosterMagnet)
            {
                float disLeft = Mathf.Abs(this.gameObject.transform.position.x - GetPlayer.position.x);

                // Only the horizontal distance is checked, so items far above or below the player
                // are still pulled.
                if (disLeft <= 3.0f)
                {
                    Vector3 from = transform.position;
                    Vector3 to = InGamePlayManager.instance.GetPlayer.transform.position + Vector3.up * 0.5f;

                    Vector3 newPos = Vector3.MoveTowards(from, to, 20f * Time.deltaTime);

                    transform.position = newPos;
                }
            }
        }
    }

    void OnDisable()
    {
        isItemMagnetEvent = false;
        ResourceManager.HidePoolItem(this.gameObject);
    }
}
