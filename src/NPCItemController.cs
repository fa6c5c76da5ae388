/*
 * Spawns pooled items from ItemManager in a coroutine for ItemManager.GetItem, one per frame, each
 * placed at the given position. Each item is launched with a random ItemManager.Force velocity
 * unless the magnet booster is on, then given gravity and shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPCItemController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public void GetItemInfo(string key, Vector3 pos, bool isRig = true, int count = 1)
    {
        // Unity cannot start a coroutine on an inactive object, so the request is dropped in that
        // case and no items spawn.
        if(gameObject.activeSelf)
            StartCoroutine(GetItem(key, pos, isRig, count));
    }

    private IEnumerator GetItem(string key, Vector3 pos, bool isRig = true, int count = 1)
    {
        if (gameObject.activeSelf)
        {
            int _count = 0;
            while (_count < count)
            {
                PoolItem _poolItem = UnitySingleton<ItemManager>.instance.GetBreaksObject(key);
                UnitySingleton<ItemManager>.instance.ActiveObject(_poolItem, pos);
                _poolItem.transform.position = pos;

                if (isRig && !UnitySingleton<InGamePlayManager>.instance.GETIsThumBoosterMagnet)
                    _poolItem.rigidbody2D.velocity = UnitySingleton<ItemManager>.instance.Force[Random.Range(0, 4)];

                _poolItem.rigidbody2D.gravityScale = 1;

                _poolItem.GetComponent<MapObjectInfo>().ShowObject();

                _count++;
                yield return null;
            }
        }
    }
}
