/*
 * Slides four cloud pieces to their local origin as one staggered tween flow, and plays that flow
 * backwards to move them out again. Awake builds the flow paused. Show plays it forward and Hide
 * plays it backwards; while the flow is running, either request is only recorded in willShow or
 * willHide. onCompleteHandler clears isPlaying, runs the stored Show callback once after a forward
 * run, and then starts any queued opposite run. Hide does nothing until Show has been called at
 * least once.
 */
using System;
using UnityEngine;

/// <summary>
/// Cloud.cs
/// 云层动画
/// </summary>
public class Cloud : MonoBehaviour
{
    public GameObject leftTopTween;
    /// <summary>
    /// The left bottom tween.
    /// </summary>
    public GameObject leftBottomTween;
    /// <summary>
    /// The right top tween.
    /// </summary>
    public GameObject rightTopTween;
    /// <summary>
    /// The right bottom tween.
    /// </summary>
    public GameObject rightBottomTween;

    private bool isPlaying = false;
    private bool willShow = false;
    private bool willHide = false;

    /// <summary>
    /// The callback stored by Show. While it is non-null, a later Show returns at once, so a second
    /// Show before the forward run finishes is dropped.
    /// </summary>
    private Action callBack;

    private GoTweenFlow tweenChain;
    private GoTweenConfig config;
    public float time = 0.5f;
    /// <summary>
    /// Stays true until the first Show, so an earlier Hide cannot start a backward run.
    /// </summary>
    private bool isInit = true;

    //Awake be called befor Start
    public void Awake()
    {
        config = new GoTweenConfig();
        config.localPosition(Vector3.zero, false).setIterations(1);
        // All four tweens share one config and read time here, so changing time after Awake does
        // not change the flow. With the default 0.5 and the last offset of 0.2, one run lasts 0.7
        // s.
        tweenChain = new GoTweenFlow(new GoTweenCollectionConfig().setIterations(1));
        tweenChain.insert(0f, new GoTween(leftTopTween.transform, time, config));
        tweenChain.insert(0.1f, new GoTween(leftBottomTween.transform, time, config));
        tweenChain.insert(0.15f, new GoTween(rightTopTween.transform, time, config));
        tweenChain.insert(0.2f, new GoTween(rightBottomTween.transform, time, config));
        tweenChain.setOnCompleteHandler(onCompleteHandler);
        tweenChain.pause();
    }

    public void Show(Action callBack)
    {
        if (this.callBack != null)
            return;
        if (isInit)
            isInit = false;
        this.callBack = callBack;
        if (isPlaying)
            willShow = true;
        else
        {
            willShow = false;
            isPlaying = true;
            tweenChain.playForward();
        }
    }

    public void Hide()
    {
        if (isInit)
            return;
        // Dropping the callback means a Show that is overtaken by a Hide never fires its callback.
        callBack = null;
        if (isPlaying)
            willHide = true;
        else
        {
            willHide = false;
            isPlaying = true;
            tweenChain.playBackwards();
        }
    }

    private void onCompleteHandler(AbstractGoTween tween)
    {
        isPlaying = false;
        // Only a queued Show follows a backward run. A forward run first fires the callback and
        // then honours a queued Hide.
        if (tween.isReversed)
        {
            if (willShow)
            {
                willShow = false;
                isPlaying = true;
                tween.playForward();
            }
        }
        else
        {
            if (callBack != null)
            {
                callBack();
                callBack = null;
            }
            if (willHide)
            {
                willHide = false;
                isPlaying = true;
                tween.playBackwards();
            }
        }
    }
}
