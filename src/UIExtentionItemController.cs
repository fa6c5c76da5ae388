using UnityEngine;

/// <summary>
/// The inventory's add-slot button; it shows how many slots are used out of the capacity.
/// </summary>
public class UIExtentionItemController : MonoBehaviour
{
    public UILabel inventoryStateLabel;

    public void SetInventoryState(int min, int max)
    {
        inventoryStateLabel.text = string.Format("{0}/{1}", min, max);
    }
}
