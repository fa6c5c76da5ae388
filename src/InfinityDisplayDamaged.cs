/*
 * A variant of DisplayDamaged that anchors the HUD text to a direct child named InfinityTimeText
 * instead of the damage pivot, then repeats the base setup steps.
 */
using UnityEngine;
using LANVAREX;

public class InfinityDisplayDamaged : DisplayDamaged 
{
    protected override void Set()
    {
        // Every setup step sits inside this check, so a target assigned in advance skips setup
        // entirely and leaves mText as it was.
        if (target == null)
        {
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                if (gameObject.transform.GetChild(i).name == "InfinityTimeText")
                {
                    target = gameObject.transform.GetChild(i);
                    break;
                }
            }


            if (HUDRoot.go == null)
            {
                Destroy(this);
                return;
            }

            if (prefab.transform.parent != HUDRoot.go.transform.parent)
            {
                child = NGUITools.NotInstantiateAddChild(HUDRoot.go, prefab);
            }

            mText = child.GetComponentInChildren<HUDText>();
            child.AddComponent<UIFollowTarget>().target = target;
        }
    }
}
