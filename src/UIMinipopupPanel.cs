/*
 * Shows a popup whose dimmed background, set through SetBG at 0.6, closes it on click; private
 * helpers set the label text, from a text id or directly, and its font size.
 */
using UnityEngine;

public class UIMinipopupPanel : UIPanelBase {

	#region Public Var
	public UILabel m_Label;
	#endregion


	public override void Awake_Init ()
	{
		base.Awake_Init ();
		UIEventListener.SetOnClickEvent(SetBG(0.6f), Exit);
	}

	void SetText(int id)
	{
		m_Label.text = UnitySingleton<DataManager>.instance.GetText(id);
	}

	void SetText(string text)
	{
		m_Label.text = text;
	}

	void SetSize(int size)
	{
		m_Label.fontSize = size;
	}

	void Exit(GameObject go)
	{
		AnimationEndSuccess();
	}
}
