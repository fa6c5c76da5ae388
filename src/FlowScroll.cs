/*
 * Scrolls the object left every frame at flowTranslateSpeed times flowSpeedMultiple. Awake caches
 * the transform in a field that hides the inherited one and adds a kinematic Rigidbody2D.
 */
using UnityEngine;

public class FlowScroll : MonoBehaviour
{
    [HideInInspector]
    public new Transform transform;

    private Vector3 leftCache;

    protected void Awake()
    {
        this.transform = base.transform;

        var rigidbody = base.gameObject.AddComponent<Rigidbody2D>();
        if (rigidbody) rigidbody.isKinematic = true;

        this.leftCache = Vector3.left;
    }

    protected void Update()
    {
        this.transform.position += this.leftCache * LANVAREX.FlowSpeed.flowTranslateSpeed * Time.deltaTime * LANVAREX.FlowSpeed.flowSpeedMultiple;
    }
}
