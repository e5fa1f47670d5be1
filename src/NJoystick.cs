/*
 * Drives an NGUI on-screen joystick by turning a press near its resting spot into two smoothed
 * axis values. Start finds the UI camera under the object named "UI Root", the base widget on this
 * object and the stick widget under it, and sets the touch zone and smoothing defaults. Each
 * Update converts pointer positions to world space with that camera. firstTapPoint is non-null
 * only between a press in the zone and the release, and marks an active drag. During a drag the
 * stick is kept within 0.5 units of the base and the stored values are stepped toward its offset.
 */
using UnityEngine;

public class NJoystick : MonoBehaviour
{
    // NGUI widgets
    UIWidget Joystick;
    UIWidget stick;
    float DragRadius = 0.2f;// looks like perfect for all mobile devices
    // valueChangeCoef !!! NEVER EVER CHANGE IT !!!
    float valueChangeCoef = 2.0f;

    float fakeHorizontal;
    float fakeVertical;
    /// <summary>
    /// Holds a reference to the base's own Transform, not a copy, so its position follows the base
    /// when it is moved by snapping or release.
    /// </summary>
    Transform firstTapPoint;

    Vector3 staticPosition;


    float valueVert;
    float valueHor;

    bool standaloneSetup;
    Camera GUICamera;

    [Header("Settings")]
    public bool Hide;
    public bool HideOnRelease;
    public bool SnapsToFinger;
    public float TochZoneRadius;
    public float VerticalSmoothness;
    public float HorizontalSmoothness;
    [Header("Axis")]
    public string AxisVerticalName = "Vertical";
    public string AxisHorizontalName = "Horizontal";

    public float ValueVertical
    {
        // Touch value plus the named Input axis, so other input devices add to the drag.
        get { return valueVert + Input.GetAxis(AxisVerticalName); }
    }

    public float ValueHorizontal
    {
        get { return valueHor + Input.GetAxis(AxisHorizontalName); }
    }


    void Start()
    {
        GUICamera = GameObject.Find("UI Root").GetComponentInChildren<Camera>();
        Joystick = gameObject.GetComponent<UIWidget>();
        stick = Joystick.transform.GetChild(0).GetComponentInChildren<UIWidget>();
        standaloneSetup = false;
        if (!SnapsToFinger)
        {
            // The zone is compared against a squared distance, so 0.2 here means a radius of about
            // 0.45 world units.
            TochZoneRadius = DragRadius;
        }
        else
        {
            // Inspector values are divided by 100, e.g. 30 becomes 0.3, which is also compared as
            // a squared distance.
            TochZoneRadius = TochZoneRadius / 100.0f;
        }
        staticPosition = Joystick.gameObject.transform.position;

        if (HorizontalSmoothness <= 0)
        {
            HorizontalSmoothness = 0.1f;
        }
        if (VerticalSmoothness <= 0)
        {
            VerticalSmoothness = 0.1f;
        }
        // HideOnRelease overrides Hide and starts the widgets hidden.
        if (HideOnRelease)
        {
            Hide = false;
        }

        if (Hide || HideOnRelease)
        {
            Joystick.enabled = false;
            stick.enabled = false;
        }
    }

    void Update()
    {
        if (!standaloneSetup)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A press 0.4 world units from the resting spot gives 0.16, which is inside the
                // default 0.2.
                if ((staticPosition - GUICamera.ScreenToWorldPoint(Input.mousePosition)).sqrMagnitude < TochZoneRadius)
                {
                    firstTapPoint = Joystick.transform;
                    // Snapping uses the first touch, so with a mouse and no touches the base stays
                    // put.
                    if (SnapsToFinger && Input.touchCount > 0)
                    {
                        Touch touch = Input.touches[0];
                        Joystick.gameObject.transform.position = GUICamera.ScreenToWorldPoint(touch.position);
                    }
                    // The stick starts centred on the base for the new drag.
                    stick.transform.position = firstTapPoint.position;

                    if (HideOnRelease && !Hide)
                    {
                        Joystick.enabled = true;
                        stick.enabled = true;
                    }
                }

            }
            //maintaining drag
            if ((Input.GetMouseButton(0) && firstTapPoint != null))
            {
                // Both offsets point from the pointer or stick toward the base; fakeStick uses the
                // stick position from before this frame's move.
                Vector3 positionVector = firstTapPoint.position - GUICamera.ScreenToWorldPoint(Input.mousePosition);

                Vector3 fakeStick = firstTapPoint.position - stick.transform.position;

                // Multiplying by -2 flips the sign and scales the 0.5 rim to 1: a stick 0.5 right
                // of the base gives fakeHorizontal 1, and 0.25 left gives -0.5.
                fakeHorizontal = fakeStick.x * -valueChangeCoef;
                fakeVertical = fakeStick.y * -valueChangeCoef;

                if (positionVector.magnitude > DragRadius / 0.4f)
                {
                    positionVector.Normalize();
                    // The clamp places the stick DragRadius/0.4 = 0.5 units from the base.
                    stick.transform.position = firstTapPoint.position - positionVector * DragRadius / 0.4f;

                }
                else
                {
                    stick.transform.position = GUICamera.ScreenToWorldPoint(Input.mousePosition);
                }


                // A value is stepped only toward a target of the same sign, while it has not
                // passed that target; a zero target, or a smaller one of that sign, leaves it
                // unchanged until release resets it.
                if (fakeHorizontal > 0 && ValueHorizontal <= fakeHorizontal)
                {
                    valueHor += Time.deltaTime / HorizontalSmoothness;
                }
                else
                if (fakeHorizontal < 0 && ValueHorizontal >= fakeHorizontal)
                {
                    valueHor -= Time.deltaTime / HorizontalSmoothness;
                }

                if (fakeVertical > 0 && ValueVertical <= fakeVertical)
                {
                    valueVert += Time.deltaTime / VerticalSmoothness;
                }
                else
                if (fakeVertical < 0 && ValueVertical >= fakeVertical)
                {
                    valueVert -= Time.deltaTime / VerticalSmoothness;
                }

            }
            // Runs on any release, even with no drag, putting the base back at rest and zeroing
            // both values.
            if (Input.GetMouseButtonUp(0))
            {

                Joystick.transform.position = staticPosition;

                valueHor = 0;
                valueVert = 0;


                // With HideOnRelease the widgets are hidden; either way the drag ends here.
                if (HideOnRelease)
                {
                    if (!Hide)
                    {
                        Joystick.enabled = false;
                        stick.enabled = false;
                    }
                    firstTapPoint = null;
                }
                else
                if (firstTapPoint != null)
                {
                    // The base has already moved back, so this centres the stick on the resting
                    // base.
                    stick.transform.position = firstTapPoint.position;
                    firstTapPoint = null;
                }
            }

        }
        else
        {
            // When standaloneSetup is set, the widgets are only kept disabled.
            if (Joystick.enabled||stick.enabled)
            {
                Joystick.enabled = false;
                stick.enabled = false;
            }
        }
    }

}
