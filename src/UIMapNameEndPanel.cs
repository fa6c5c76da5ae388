/*
 * Slides the map-name panel's child left off screen or in from the right with a TweenPosition.
 * When the tween finishes, it runs an optional callback and then the base animation-end step.
 * TweenEvent sets the endpoints and the finish message, then restarts the tween.
 */
using System;
using UnityEngine;
using LANVAREX;

public class UIMapNameEndPanel : UIPanelBase
{
    public enum TweenDirection
    {
        /// <summary>
        /// FromCenterToLeft
        /// </summary>
        FromCenterToLeft,
        /// <summary>
        /// FromRightToCenter
        /// </summary>
        FromRightToCenter,
    }

    private TweenPosition m_tweenPosition;
    private Action mapTweenEndCallBack;

    /// <summary>
    /// Finds the first TweenPosition among the children on first use and caches it.
    /// </summary>
    private TweenPosition childTweenPosition
    {
        get
        {
            if (m_tweenPosition == null)
                m_tweenPosition = this.GetComponentInChildren<TweenPosition>();
            return m_tweenPosition;
        }
    }

    public void TweenEvent(TweenDirection tweenDir, Action callBack = null)
    {
        // A null callback keeps the previously stored one, so that one fires again at the end of
        // later tweens.
        if(callBack != null) {
            mapTweenEndCallBack = callBack;
        }

        if (childTweenPosition) {
            switch(tweenDir) {
            case TweenDirection.FromCenterToLeft:
                childTweenPosition.from = Vector3.zero;
                // Centre out to 2000 units left; the other direction starts 1500 units right and
                // ends at the origin.
                childTweenPosition.to = Vector3.left * 2000;
                break;
            case TweenDirection.FromRightToCenter:
                childTweenPosition.from = Vector3.right * 1500;
                childTweenPosition.to = Vector3.zero;
                break;
            }
        }

        childTweenPosition.eventReceiver = gameObject;
        // On finish, the tween sends this method name to the panel's GameObject, which reaches the
        // private TweenEventEnd.
        childTweenPosition.callWhenFinished = "TweenEventEnd";
        NGUIHelper.ResetUITween(childTweenPosition, true, false, 0, true);
    }

    private void TweenEventEnd()
    {
        if(mapTweenEndCallBack != null) {
            mapTweenEndCallBack();
        }
        AnimationEndSuccess();
    }
}
