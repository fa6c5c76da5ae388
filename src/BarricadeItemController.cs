/*
 * Spawns pooled items from ItemManager at a position inside a coroutine, one item per frame. Each
 * item gets a random launch velocity from ItemManager.Force unless the magnet booster is on, then
 * gravity is turned on and the item is shown. ItemManager.GetItemBarricade is the call that starts
 * it.
 */
using UnityEngine;
using System.Collections;

public class BarricadeItemController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public void GetBoxItemInfo(string key, Vector3 pos, bool isRig = true, int count = 1)
    {
        StartCoroutine(GetBoxItem(key, pos, isRig, count));
    }

    private IEnumerator GetBoxItem(string key, Vector3 pos, bool isRig = true, int count = 1)
    {
        int _count = 0;

        while (_count < count)
        {
            PoolItem _poolItem = UnitySingleton<ItemManager>.instance.GetBreaksObject(key);
            UnitySingleton<ItemManager>.instance.ActiveObject(_poolItem, pos);
            _poolItem.transform.position = pos;

            if (UnitySingleton<InGamePlayManager>.instance != null)
            {
                if (isRig && !UnitySingleton<InGamePlayManager>.instance.GETIsThumBoosterMagnet)
                    _poolItem.rigidbody2D.velocity = UnitySingleton<ItemManager>.instance.Force[Random.Range(0, 4)];
            }


            _poolItem.rigidbody2D.gravityScale = 1;

            _poolItem.GetComponent<MapObjectInfo>().ShowObject();

            _count++;
            // Yielding null spreads the spawns across frames, so a count of 3 finishes on the
            // third frame.
            yield return null;
        }
    }
}
