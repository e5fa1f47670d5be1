// Replacement for NGUI: the widgets and tweens that the game's scripts use.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public class AnchorPoint
    {
        public int absolute;
    }

    public Color color = Color.white;
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UISprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
    string mText = "";

    public virtual string text
    {
        get { return mText; }
        set { mText = value; }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

public class UIEventTrigger : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;

    // Once: 0..1; Loop: 0..1 wrapping; PingPong: 0..2, the second half played backwards
    float phase;

    public void ResetToBeginning()
    {
        phase = 0f;
        Sample(0f);
    }

    public void PlayForward()
    {
        enabled = true;
    }

    protected void Update()
    {
        // A finished Once tween that is enabled again plays again.
        if (style == Style.Once && phase >= 1f)
            phase = 0f;

        // Tweens advance by the scaled Time.deltaTime here, so a timeScale of 0 freezes them,
        // whereas NGUI's tweeners ignore the time scale by default.
        float step = duration > 0f ? Time.deltaTime / duration : 2f;
        if (style == Style.Once)
            phase = Mathf.Min(phase + step, 1f);
        else if (style == Style.Loop)
            phase = duration > 0f ? (phase + step) % 1f : 1f;
        else
            phase = duration > 0f ? (phase + step) % 2f : 1f;

        Sample(phase <= 1f ? phase : 2f - phase);

        if (style == Style.Once && phase >= 1f)
            enabled = false;
    }

    protected abstract void Sample(float factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
            widget.alpha = Mathf.Lerp(from, to, factor);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Sample(float factor)
    {
        Color value = Color.Lerp(from, to, factor);
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = value;
            return;
        }
        Renderer rend = GetComponent<Renderer>();
        if (rend != null)
            rend.material.color = value;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }
}
