/*
 * Plays a guide character's entrance in the lobby: it grows the object, settles it, pops in its
 * speech box, then opens the tutorial popup for the saved text ID. Each step is a scale coroutine
 * whose completion callback starts the next one, so the sequence runs in order. If the text for
 * that ID fails the check in Start, the animation is skipped and the popup opens at once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Tutorial I tween controller.
/// </summary>
public class TutorialITweenController : MonoBehaviour
{
	public GameObject wordsBox;
	public GameObject words;
	
	/// <summary>
	/// Text ID read from the save store in Start and reused when the popup finally opens.
	/// </summary>
	private int latestPlayID;
	
	public void TweenScaleStart(bool forward, Transform target, float beginScale, float endScale, System.Action response = null)
	{
		StartCoroutine(TweenScaleEvent(forward, target, beginScale, endScale, response));
	}

	/// <summary>
	/// Sets x and y to the scale value and z to 0, then steps by 0.075 per frame until x passes
	/// endScale. The result overshoots slightly: 0.5 rising to 1.2 ends near 1.25 after about 10
	/// frames, and 1.2 falling to 1 ends near 0.975 after 3 frames. A null target exits without
	/// calling the callback, which stalls the chain.
	/// </summary>
	private IEnumerator TweenScaleEvent(bool forward, Transform target, float beginScale, float endScale, System.Action response = null)
	{
		if(target == null)
			yield break;
		
		 float scale = beginScale;
		 target.localScale = (Vector3.right + Vector3.up) * scale;	
		
		 if(forward)
		 {
		 	while(target.localScale.x < endScale)
		 	{
		 		scale += 0.075f;
		 		target.localScale = (Vector3.right + Vector3.up) * scale;
		 		
		 		yield return null;
		 	}
		 }
		 else
		 {
		 	while(target.localScale.x > endScale)
		 	{
		 		scale -= 0.075f;
		 		target.localScale = (Vector3.right + Vector3.up) * scale;
		 		
		 		yield return null;
		 	}
		 }
		 
		
		if(response != null)
		{
			response();
			response = null;
		}
	}

    // Use this for initialization
    void Start()
    {
		latestPlayID = UnitySingleton<TutorialSavePointController>.instance.GetSavePointInt(LANVAREX.TutorialKey.TutorialLatestPlayTextID);
		string text = UnitySingleton<DataManager>.instance.GetTutorialText(latestPlayID);
		
		// Empty text, or text containing "0" or "blank", hides this object and opens the popup
		// directly without any tweening.
		if(UtilManager.StringNullCheck(text) || text.Contains("0") || text.Contains("blank"))
		{
			gameObject.SetActive(false);
			Singleton<LobbyController>.instance.GETTutorialPanel.ShowLorrovioPopup(latestPlayID);
			Singleton<LobbyController>.instance.GETTutorialPanel.LorrovioScaleComplete();
		}
		else
		{
			// This starts the chain: grow to 1.2, shrink to 1, show the box and grow it to 1.2,
			// shrink it to 1, then TweenComplete.
			TweenScaleStart(true, transform, 0.5f, 1.2f, TweenScaleFrontEventComplete);
		}
    }
    
    public void TweenScaleFrontEventComplete()
	{
		TweenScaleStart(false, transform, 1.2f, 1f, WordBoxTweenScaleFrontComplete);
	}
	
	public void WordBoxTweenScaleFrontComplete()
	{
		wordsBox.SetActive(true);
		TweenScaleStart(true, wordsBox.transform, 0.5f, 1.2f, WordBoxTweenScaleReverseComplete);
	}
	
	public void WordBoxTweenScaleReverseComplete()
	{
		TweenScaleStart(false, wordsBox.transform, 1.2f, 1f, TweenComplete);
	}
	
	public void TweenComplete()
	{
		// The popup opens 0.2 seconds after the last tween finishes, through a string-named Invoke
		// of DelayShowWord.
		Invoke("DelayShowWord", 0.2f);
	}

	private void DelayShowWord()
	{
		Singleton<LobbyController>.instance.GETTutorialPanel.ShowLorrovioPopup(latestPlayID);
		Singleton<LobbyController>.instance.GETTutorialPanel.LorrovioScaleComplete();
	}
}
