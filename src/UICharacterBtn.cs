using UnityEngine;

/// <summary>
/// One character button of the character shop. The button is named after its character id, which
/// the click handler reads; only one button of the row shows the select mark.
/// </summary>
public class UICharacterBtn : MonoBehaviour
{
    public GameObject lockMark;     // shown while the character is not owned
    public GameObject feelMark;     // booster mark
    public GameObject selectMark;   // shown on the selected button

    private UIEventListener.VoidDelegate clickEvent;

    public void Init(string characterID, UIEventListener.VoidDelegate onClick, bool isHave, bool isSelect = false)
    {
        gameObject.name = characterID;
        clickEvent = onClick;
        lockMark.SetActive(!isHave);
        UIEventListener.Get(gameObject).onClick = Select;

        // Marks the button as selected without calling the handler again.
        if (isSelect)
        {
            SetSelectMark();
        }
    }

    /// <summary>
    /// Selects the button as a click does; invoked by name once every button is set up.
    /// </summary>
    public void FirstSelect()
    {
        Select(gameObject);
    }

    public void SetFeelMark(bool isActive)
    {
        feelMark.SetActive(isActive);
    }

    private void Select(GameObject go)
    {
        SetSelectMark();
        if (clickEvent != null)
        {
            clickEvent(gameObject);
        }
    }

    private void SetSelectMark()
    {
        foreach (UICharacterBtn button in transform.parent.GetComponentsInChildren<UICharacterBtn>(true))
        {
            button.selectMark.SetActive(button == this);
        }
    }
}
