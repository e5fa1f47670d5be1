/*
 * A touchpad whose axis values are the finger's world-space motion since the previous frame,
 * optionally normalized to unit length.
 */
using UnityEngine;

public class CNTouchpad : CNAbstractController
{

    #region Editor Fields

    [SerializeField, HideInInspector]
    private bool _isAlwaysNormalized = true;

    #endregion

    #region Public Properties

    public bool IsAlwaysNormalized
    {
        get { return _isAlwaysNormalized; }

        set { _isAlwaysNormalized = value; }
    }

    public Vector3 PreviousPosition { get; set; }

    #endregion

    #region Protected Methods

    protected virtual void Update ()
    {
        if (TweakIfNeeded ())
            return;

        Touch touch;

        bool isTouchCaptured = IsTouchCaptured (out touch);

        if (!isTouchCaptured)
            return;

        // The touch point is recorded while not tweaking, so the first tweak measures from where
        // the finger landed.
        PreviousPosition = ParentCamera.ScreenToWorldPoint (touch.position);
    }

    protected override void TweakControl (Vector2 touchPosition)
    {
        Vector3 fingerPosition = ParentCamera.ScreenToWorldPoint (touchPosition);

        Vector3 direction = fingerPosition - PreviousPosition;

        // A move from (0,0,0) to (3,4,0) becomes (0.6,0.8,0); a zero move stays zero.
        if (this.IsAlwaysNormalized)
            direction.Normalize ();

        CurrentAxisValues = direction;

        OnControllerMoved (direction);

        PreviousPosition = fingerPosition;
    }

    #endregion
}
