/*
 * A touchpad whose motion carries on after a swipe: each frame it shrinks the axis values by
 * SpeedDecay and keeps reporting them.
 */
using UnityEngine;

public class CNThrowableTouchpad : CNTouchpad
{

    #region Editor Data

    [SerializeField, HideInInspector]
    private float _speedDecay = 0.9f;

    #endregion

    #region Public Properties

    public float SpeedDecay
    {
        get { return _speedDecay; }
        set { _speedDecay = value; }
    }

    #endregion

    #region Unity Methods

    protected override void Update ()
    {
        base.Update ();

        // With the default 0.9, a unit swipe reports 0.9, 0.81 and so on, and stops after about 33
        // frames.
        if (CurrentAxisValues.sqrMagnitude <= 0.001f)
        {
          CurrentAxisValues = Vector2.zero;
          return;
        }

        CurrentAxisValues *= SpeedDecay;

        OnControllerMoved (CurrentAxisValues);
    }

    #endregion

    #region Overridden Methods

    /// <summary>
    /// CurrentAxisValues are left untouched, so Update keeps decaying them after the finger lifts.
    /// </summary>
    protected override void ResetControlState ()
    {
        this.IsCurrentlyTweaking = false;

        OnFingerLifted ();
    }

    #endregion
}
