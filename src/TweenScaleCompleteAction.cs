using UnityEngine;

public class TweenScaleCompleteAction : MonoBehaviour
{
	private bool isSwitch;

	public TweenScale TweenScaleUI;

	private void OnEnable()
	{
		// Before the tutorial is fully cleared, the button stays hidden at normal scale and does
		// not pulse.
		if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
		{
			TweenScaleUI.enabled = false;
			base.gameObject.SetActive(false);
			TweenScaleUI.transform.localScale = Vector3.one;
		}
		else if (isSwitch)
		{
			// On re-enable after a finished pulse, the tween restarts from half size and
			// overshoots to 1.05.
			NGUIHelper.SetTweenScale(TweenScaleUI, Vector3.one * 0.5f, Vector3.one * 1.05f, TweenScaleUI.duration);
			isSwitch = false;
		}
	}

	public void TweenScaleComplete()
	{
		// Only the first completion settles back to scale one; the flag stops that settle tween
		// from chaining again.
		if (!isSwitch)
		{
			isSwitch = true;
			NGUIHelper.SetTweenScale(TweenScaleUI, TweenScaleUI.to, Vector3.one, TweenScaleUI.duration);
		}
	}
}
