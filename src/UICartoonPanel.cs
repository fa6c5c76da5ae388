/*
 * Shows a series of cartoon images, one per tap, then moves to the next UI state. Awake_Init
 * starts the opening music, records that the cartoons were displayed, and wires the tap and skip
 * targets. Each tap fades the current image out and the next one in, and skip leaves at once.
 */
using UnityEngine;
using LANVAREX;

[AddComponentMenu("UI/UICartoonPanel")]
public class UICartoonPanel : UIPanelBase
{
	public TweenAlpha[] cartoons;

	/// <summary>
    /// 터치 판정 바운더리.
    /// </summary>
	public GameObject touchScreen;
	
	public GameObject touchSkip;
	
	private int cartoonCountMax = 0;
	private int cartoonCountCurrent = 0;
	
	public float fDuration = 0.25f;

	protected override void PopupClose (GameObject go)
	{
	}

	public override void Awake_Init()
	{
		base.Awake_Init();
		
		UnitySingleton<AudioManager>.instance.StopNoAssetBundleBGM();
		UnitySingleton<AudioManager>.instance.PlayNoAssetBundleBGM(AudioManager.PlayBGMType.OPENING, true);
		
		CustomPlayerPrefs.SetBool(DataKey.DisplayedCartoons, true);
		
		UIEventListener.Get(touchScreen).onClick = CartoonTouched;
		UIEventListener.Get(touchSkip).onClick = SkipTouched;
		
		cartoonCountMax = cartoons.Length;
		cartoonCountCurrent = 0;
		
		for(int i = 0; i < cartoonCountMax; i++)
		{
			cartoons[i].duration = fDuration;
		}
	}
	
	private void MoveLobby()
	{
		UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
	}

	/// <summary>
	/// On the last image, a tap fades it out and calls MoveLobby after 0.5 seconds. Taps during
	/// that wait are ignored.
	/// </summary>
	private void CartoonTouched(GameObject go)
	{
		if(cartoonCountCurrent == cartoonCountMax - 1)
		{	
			if (IsInvoking("MoveLobby"))
				return;
			cartoons[cartoonCountCurrent].PlayReverse();
			CancelInvoke("MoveLobby");
			Invoke("MoveLobby", 0.5f);
		}
		else
		{
			cartoons[cartoonCountCurrent].PlayReverse();
			cartoonCountCurrent++;
			cartoons[cartoonCountCurrent].PlayForward();
		}
	}
	
	private void SkipTouched(GameObject go)
	{
		MoveLobby();
	}

	public override void Init()
	{
		base.Init();
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
	}
}
