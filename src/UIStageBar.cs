/*
 * Lays out one chapter page of stage buttons. SetChapter numbers the buttons, places the page by
 * chapter, and hides the connecting line at each end of the chapter range.
 */
using UnityEngine;
using LANVAREX;
public class UIStageBar : MonoBehaviour
{
	public UIStageButton [] m_StageButtons;
	public UISprite m_LeftLine;
	public UISprite m_RightLine;

	public void SetChapter(int chapter , UIEventListener.VoidDelegate _event)
	{
		// Appends the chapter number to the object's current name, so a second call would append
		// it again.
		name += chapter;

		if(chapter == 0)
		{
			// Chapter 0 fills only the first Common.MaxStageHalf buttons, and the rest are left as
			// they are.
			for(int I = 0; I < Common.MaxStageHalf; I++)
			{
				m_StageButtons[I].SetStage(chapter,I+1,_event);
			}
		}
		else
		{
			for(int I = 0, max = m_StageButtons.Length; I < max; I++)
			{
				m_StageButtons[I].SetStage(chapter,I+1,_event);
			}
		}

		// Each chapter sits 1136 units to the right of the previous one, so chapter 2 is at x =
		// 2272.
		transform.localPosition = Vector3.right * chapter * 1136f;

		if(m_LeftLine != null)
		{
			m_LeftLine.alpha = chapter != 0 ? 1f : 0f; 
		}
		if(m_RightLine != null)
		{
			m_RightLine.alpha = chapter != Common.MaxChapter ? 1f : 0f; 
		}
	}
}
