/*
 * Moves the staff-info object steadily upward every frame and hides the panel through the UI
 * manager when the close button is clicked. Awake_Init caches the transform that the per-frame
 * scroll moves, so it must run before Update.
 */
using UnityEngine;

public class UIStaffRollPanel : UIPanelBase
{
    public UILabel          title;
    public GameObject       popupCloseBtn;
    public GameObject       icon;
    public GameObject       staffInfo;
    public GameObject       eventHelper;
    public float            scrollTextSpeed = 0.1f;

    private Transform       cachedStaffTransfom;

    protected override void PopupClose(GameObject go)
    {
		
	}

    public override void Awake_Init()
    {
        base.Awake_Init();
        UIEventListener.Get(popupCloseBtn).onClick = PopupCloseBtnClicked;
        cachedStaffTransfom = staffInfo.transform;
    }

    void PopupCloseBtnClicked(GameObject go)
    {
        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.STAFF_ROLL_PANEL);
    }

    public override void Init()
    {
        base.Init();
    }

    void Update()
    {
        StaffRollMove();
    }

    void StaffRollMove()
    {
        // The offset is scaled by deltaTime, so scrollTextSpeed is in local units per second: 0.1
        // at 60 frames per second gives about 0.0017 per frame.
        cachedStaffTransfom.localPosition += (Vector3.up * scrollTextSpeed * Time.deltaTime);
    }
	
	public override void OnDestroy ()
	{
		base.OnDestroy ();
	}
}
