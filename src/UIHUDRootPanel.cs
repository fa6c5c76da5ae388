/*
 * Stores its own GameObject in the static go during Awake_Init and destroys that object when the
 * panel is destroyed.
 */
using UnityEngine;

public class UIHUDRootPanel : UIPanelBase
{
    public static GameObject go;

    protected override void PopupClose (GameObject go)
    {
    }

    public override void Awake_Init ()
    {
        base.Awake_Init ();

        go = gameObject;
    }

    public override void OnDestroy ()
    {
        base.OnDestroy ();

        if (go != null)
        {
            Object.Destroy(go);
        }
    }
}
