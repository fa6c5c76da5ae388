// Stand-in for Cartoon FX's CFX_AutoDestructShuriken as the game modified it (waitTime, FastDestroy, following a target): the effect object destroys itself after waitTime.
using System.Collections;
using UnityEngine;

// The game's copy derived from its own ParticleControllerBase, which this assembly cannot see. The game calls only
// waitTime, FastDestroy and ParticlePositionFlush(Transform, Vector3), so the follow is written here in the same way.
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public float waitTime = 0.5f;

    void Start() { Invoke("FastDestroy", waitTime); }

    public void FastDestroy() { Destroy(gameObject); }

    // Keeps the effect at the target's x and y plus the offset, at depth -1005, while the target is active.
    public void ParticlePositionFlush(Transform target, Vector3 showPos)
    {
        if (target == null || !gameObject.activeSelf) return;
        transform.localEulerAngles = Vector3.zero;
        StartCoroutine(Follow(target, showPos));
    }

    IEnumerator Follow(Transform target, Vector3 showPos)
    {
        while (target != null && target.gameObject.activeSelf)
        {
            transform.position = new Vector3(target.position.x + showPos.x, target.position.y + showPos.y, -1005f);
            yield return null;
        }
    }
}
