// Stand-in for NGUI's tweens (UITweener, TweenScale, TweenAlpha, TweenVolume): a factor runs 0..1 over duration after delay while enabled, and a tween played once calls its "On Finished" list at its end; not NGUI's code.
using UnityEngine;
using UnityEngine.Simulation;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public Style style = Style.Once;
    public float duration = 1f;
    public float delay;
    public bool ignoreTimeScale = true;
    public System.Collections.Generic.List<EventDelegate> onFinished = new System.Collections.Generic.List<EventDelegate>();

    [SerializeField] float mFactor;
    [SerializeField] float mDirection = 1f;
    float mWait = -1f;

    protected abstract void OnUpdate(float factor);
    void Sample(float f) { OnUpdate(f); }

    void OnEnable() { mWait = delay; }

    void Update()
    {
        float dt = ignoreTimeScale ? Runtime.FrameTime : Time.deltaTime;
        if (mWait > 0f) { mWait -= dt; return; }
        mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
        if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        else if (style == Style.Once && (mDirection > 0f ? mFactor >= 0.9999f : mFactor <= 0.0001f))
        {
            mFactor = mDirection > 0f ? 1f : 0f;
            Sample(mFactor);
            enabled = false;
            foreach (EventDelegate d in onFinished.ToArray()) d.Execute();
            return;
        }
        Sample(mFactor);
    }

    // Plays toward the end (forward) or the start; a tween already at that end plays again.
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        // Restarting from the far end is done only by this stub: NGUI's Play only sets the
        // direction and enables the tween, so a finished Once tween stays at its end unless
        // ResetToBeginning is called first.
        if (style == Style.Once && (forward ? mFactor >= 1f : mFactor <= 0f)) mFactor = forward ? 0f : 1f;
        // NGUI also runs an Update inside Play, so the first sample lands in the same frame; here
        // it waits for the next Update.
        enabled = true;
    }
    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void ResetToBeginning()
    {
        mFactor = mDirection < 0f ? 1f : 0f;
        mWait = delay;
        Sample(mFactor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    protected override void OnUpdate(float f)
    {
        UIRect r = GetComponent<UIRect>();
        if (r != null) r.alpha = Mathf.Lerp(from, to, f);
    }
}

public class TweenVolume : UITweener
{
    public float from = 1f;
    public float to = 1f;
    protected override void OnUpdate(float f)
    {
        AudioSource a = audio;
        if (a != null) a.volume = Mathf.Lerp(from, to, f);
    }

    // Fades the object's AudioSource from its current volume to volume over duration seconds.
    public static TweenVolume Begin(GameObject go, float duration, float volume)
    {
        TweenVolume tw = go.GetComponent<TweenVolume>();
        if (tw == null) tw = go.AddComponent<TweenVolume>();
        AudioSource a = go.audio;
        tw.from = a != null ? a.volume : 0f;
        tw.to = volume;
        tw.duration = duration;
        tw.style = Style.Once;
        tw.Play(true);
        tw.ResetToBeginning();
        return tw;
    }
}
