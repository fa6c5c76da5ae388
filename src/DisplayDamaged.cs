/*
 * Builds a HUD text that follows a pivot transform when first needed. The GetText getter runs Set
 * on first use, which adds the prefab under HUDRoot.go and points a UIFollowTarget at target.
 */
using UnityEngine;

public class DisplayDamaged : MonoBehaviour {
    public HUDText mText;
    public Transform target;
    public GameObject prefab;
    public GameObject child;

    public HUDText GetText {
        
        get
        {
            if (mText == null)
                Set();
            return mText;
        }
    }


    protected virtual void Set() {
        if (target == null) {
            target = transform.FindChild ("DisplayDamagedPivot");
        }

        // Without a HUD root, the component destroys itself and mText stays unset, so GetText
        // returns null.
        if (HUDRoot.go == null) {
            Destroy (this);
            return;
        }

        if (prefab.transform.parent != HUDRoot.go.transform.parent) {
            child = NGUITools.NotInstantiateAddChild (HUDRoot.go, prefab);
        }

        mText = child.GetComponentInChildren<HUDText> ();
        child.AddComponent<UIFollowTarget> ().target = target;
    }
}
