using UnityEngine;
using LANVAREX;

public class UIEquipInfoPanelItem : MonoBehaviour {

    
    public enum EquipInfoItemButtonType {
        CLICKED,        // 버튼이 클릭됨
        NOCLICKED,      // 버튼이 클릭되지 않음
    }

    public UILabel equipItemName;           // 장비 창의 무기
    public UILabel equipItemPickUpProb;     // 장비 창의 무기 획득 확률 
    public UILabel equipItemInfo;           // 장비 창의 무기 설명
    public GameObject displayButton;
    public UISprite displayButtonIamge;     // 표시 버튼
    public UILabel displayButtonState;      // 표시 버튼 상태

    void Start() {
        UIEventListener.Get(displayButton).onClick = DisplayButtonClicked;
    }

    /// <summary>
    /// 장비 창의 무기 설정
    /// </summary>
    public void SetEquipItem( string itemName, string itemPickUpProb, string itemInfo ) {
        // The name width is set again before each text change, so every entry wraps the same way.
        equipItemName.width = 300;
        equipItemName.text = itemName;
        equipItemPickUpProb.text = itemPickUpProb;
        equipItemInfo.text = itemInfo;
    }


    /// <summary>
    /// 보기 버튼 표시 설정
    /// </summary>
    void DisplayButtonClicked(GameObject go ) {
        // Flips between the on and off sprites; if the sprite is neither, the click does nothing.
        if ( displayButtonIamge.spriteName == "button_minitab_on" ) {
            displayButtonIamge.spriteName = "button_minitab_off";
            displayButtonState.text = UnitySingleton<DataManager>.instance.GetText((int)TEXT_LOBBY.HIDE);
        } else if ( displayButtonIamge.spriteName == "button_minitab_off" ) {
            displayButtonIamge.spriteName = "button_minitab_on";
            displayButtonState.text = UnitySingleton<DataManager>.instance.GetText((int)TEXT_LOBBY.DISPLAY);
        }
    }
}
