// Replacement for NGUI's UIPlayTween: plays its target's tweens forward or back. Nothing moves;
// as the windows' prefabs are set up, playing forward enables the target and playing back
// disables it when done (at once, as no time passes for a tween here).
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
    public enum EnableCondition { DoNothing = 0, EnableThenPlay, IgnoreDisabledState }
    public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public AnimationOrTween.EnableCondition ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
    public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
    /// <summary>Whether each play starts the tweens again from their beginning.</summary>
    public bool resetOnPlay;

    /// <summary>Whether the last play went forward.</summary>
    public bool playedForward;
    public int playCount;

    public void Play(bool forward)
    {
        GameObject target = tweenTarget != null ? tweenTarget : gameObject;
        playedForward = forward;
        playCount++;
        if (!target.activeSelf)
        {
            if (ifDisabledOnPlay != AnimationOrTween.EnableCondition.EnableThenPlay) return;
            target.SetActive(true);
        }
        foreach (UITweener tw in target.GetComponentsInChildren<UITweener>(true))
        {
            if (resetOnPlay) tw.ResetToBeginning();
            tw.Play(forward);
        }
        if ((int)disableWhenFinished == (forward ? 1 : -1)) target.SetActive(false);
    }
}

/// <summary>Replacement for NGUI's UITweener: it keeps the direction it was last played in.</summary>
public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public bool playedForward;
    public float tweenFactor;

    public void Play(bool forward)
    {
        playedForward = forward;
        tweenFactor = forward ? 1f : 0f;
        enabled = true;
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void ResetToBeginning() { tweenFactor = 0f; }
}
