/*
 * Loading UI state: entering loads GameScene, and only from the load callback does ResourceLoad
 * load all resources and show the loading panel; leaving hides that panel.
 */
using UnityEngine;
using System;

public class UILoadingState : UIStateBase {

    private void SceneLoad(string sceneName)
    {
		UnitySingleton<UtilManager>.instance.LoadLevel(sceneName, ()=>
        {
            ResourceLoad();

        });
    }
    private void ResourceLoad()
    {
        ResourcesLoad.instance.ResourcesLoadAll();
        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LOADING_PANEL, true);
    }

    public override void OnEnter( Action callback ) {
        base.OnEnter(callback);

        SceneLoad("GameScene");
    }

    public override void OnLeave( Action callback ) {
        UnitySingleton<UIManager>.instance.HidePanel( UI_PANEL.LOADING_PANEL);
        
        base.OnLeave( callback );
    }
}
