// Replacement for CN Controls: the touch controller base and the joystick that the game reads.
using System;
using UnityEngine;

public abstract class CNAbstractController : MonoBehaviour
{
    public string AxisNameX = "Horizontal";
    public string AxisNameY = "Vertical";
    // World units of ParentCamera, centred on transform.position
    public Vector2 TouchZoneSize = new Vector2(2f, 2f);

    public event Action<Vector2, CNAbstractController> ControllerMovedEvent;
    public event Action<CNAbstractController> FingerLiftedEvent;

    Camera parentCamera;
    int capturedFingerId = -1;

    public Vector2 CurrentAxisValues { get; protected set; }
    public bool IsCurrentlyTweaking { get; protected set; }

    public Camera ParentCamera
    {
        get
        {
            if (parentCamera == null)
                return Camera.main;
            return parentCamera;
        }
        set { parentCamera = value; }
    }

    public float GetAxis(string axisName)
    {
        if (axisName == AxisNameX)
            return CurrentAxisValues.x;
        if (axisName == AxisNameY)
            return CurrentAxisValues.y;
        return 0f;
    }

    // Follows the captured finger; resets the control once that finger is lifted.
    protected bool TweakIfNeeded()
    {
        if (!IsCurrentlyTweaking)
            return false;

        Touch[] touches = Input.touches;
        for (int i = 0; i < touches.Length; i++)
        {
            if (touches[i].fingerId != capturedFingerId)
                continue;
            if (touches[i].phase == TouchPhase.Ended || touches[i].phase == TouchPhase.Canceled)
                break;
            TweakControl(touches[i].position);
            return true;
        }

        capturedFingerId = -1;
        ResetControlState();
        return false;
    }

    // A finger that began this frame inside the touch zone.
    protected bool IsTouchCaptured(out Touch capturedTouch)
    {
        Camera cam = ParentCamera;
        Touch[] touches = Input.touches;
        for (int i = 0; cam != null && i < touches.Length; i++)
        {
            if (touches[i].phase != TouchPhase.Began)
                continue;
            Vector3 world = cam.ScreenToWorldPoint(touches[i].position);
            Vector3 centre = transform.position;
            if (Mathf.Abs(world.x - centre.x) <= TouchZoneSize.x / 2f
                && Mathf.Abs(world.y - centre.y) <= TouchZoneSize.y / 2f)
            {
                capturedFingerId = touches[i].fingerId;
                IsCurrentlyTweaking = true;
                capturedTouch = touches[i];
                return true;
            }
        }
        capturedTouch = default(Touch);
        return false;
    }

    protected abstract void TweakControl(Vector2 touchPosition);

    protected virtual void ResetControlState()
    {
        IsCurrentlyTweaking = false;
        CurrentAxisValues = Vector2.zero;
        OnFingerLifted();
    }

    protected void OnControllerMoved(Vector2 input)
    {
        if (ControllerMovedEvent != null)
            ControllerMovedEvent(input, this);
    }

    protected void OnFingerLifted()
    {
        if (FingerLiftedEvent != null)
            FingerLiftedEvent(this);
    }
}

public class CNJoystick : CNAbstractController
{
    // World units: a finger this far from the base gives a full axis
    public float DragRadius = 1f;

    void Update()
    {
        if (TweakIfNeeded())
            return;

        Touch touch;
        if (IsTouchCaptured(out touch))
            TweakControl(touch.position);
    }

    protected override void TweakControl(Vector2 touchPosition)
    {
        Vector3 world = ParentCamera.ScreenToWorldPoint(touchPosition);
        Vector2 axis = Vector2.zero;
        if (DragRadius > 0f)
        {
            axis = new Vector2(world.x - transform.position.x, world.y - transform.position.y) / DragRadius;
            if (axis.magnitude > 1f)
                axis = axis.normalized;
        }

        CurrentAxisValues = axis;
        OnControllerMoved(CurrentAxisValues);
    }
}
