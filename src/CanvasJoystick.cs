/*
 * Turns a press-and-drag inside a circular zone into two smoothed axis values for an on-screen
 * joystick made of a base graphic with a stick graphic under it. Start finds both graphics, fills
 * in defaults and applies the hide settings. On a press inside the zone, each Update starts a drag
 * and keeps the stick within half the base width of the base centre while the button is held. It
 * also moves the stored values toward the stick offset, and on release it re-centres everything
 * and zeroes the values. Callers read the result through ValueHorizontal and ValueVertical, which
 * also add the matching Input axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasJoystick : MonoBehaviour
{
    Graphic Joystick;
    Graphic stick;
    Vector3 firstTapPosition;
    Vector3 staticPosition;
    float valueVert;
    float valueHor;
    bool onTap;
    bool standaloneSetup;
    /// <summary>
    /// Multiplying by -1 turns the centre-minus-stick offset into stick-minus-centre, so right and
    /// up come out positive.
    /// </summary>
    int valueChangeCoef = -1;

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

    /// <summary>
    /// Sum of the touch value and the named Input axis, so keyboard or gamepad input adds to the
    /// drag; a full drag plus a full axis gives about 2.
    /// </summary>
    public float ValueVertical
    {
        get { return valueVert + Input.GetAxis(AxisVerticalName); }
    }

    public float ValueHorizontal
    {
        get { return valueHor + Input.GetAxis(AxisHorizontalName); }
    }

    void Start()
    {
        // GetComponentInChildren also matches the object itself, so the base is the first child's
        // own Graphic or the first one below it, and the stick is found the same way under the
        // base.
        Joystick = gameObject.transform.GetChild(0).GetComponentInChildren<Graphic>();
        stick = Joystick.transform.GetChild(0).GetComponentInChildren<Graphic>();
        standaloneSetup = false;
        onTap = false;
        if (!SnapsToFinger)
        {
            // Without snapping, presses count only on the base graphic itself, e.g. a base 200
            // wide gives a radius of 100.
            TochZoneRadius = Joystick.rectTransform.rect.width / 2;
        }
        staticPosition = Joystick.rectTransform.position;
        // Smoothness divides Time.deltaTime, so zero or negative values become 0.1; at 60 fps that
        // is a step of about 0.16 per frame, roughly six frames from 0 to 1.
        if (HorizontalSmoothness <= 0)
        {
            HorizontalSmoothness = 0.1f;
        }
        if (VerticalSmoothness <= 0)
        {
            VerticalSmoothness = 0.1f;
        }
        // HideOnRelease overrides Hide, so the graphics start hidden and appear only during a
        // drag.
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
                // The zone is measured from the resting position, not from where a snapped base
                // was last put.
                Vector3 tapVector = staticPosition - Input.mousePosition;
                if (Vector3.Magnitude(tapVector) < TochZoneRadius)
                {
                    onTap = true;
                    if (SnapsToFinger)
                        Joystick.rectTransform.position = Input.mousePosition;
                    else
                        Joystick.rectTransform.position = staticPosition;
                    // Drag origin for this tap; the offsets below are measured from it.
                    firstTapPosition = Joystick.rectTransform.position;
                }
            }

            if (onTap)
            {
                if (Input.GetMouseButton(0))
                {
                    Vector3 positionVector = firstTapPosition - Input.mousePosition;
                    // Uses the stick position from the previous frame, before it is moved below;
                    // dividing by the base half-width scales it to about -1..1, e.g. a stick 50
                    // right of centre on a 200-wide base gives x = 0.5.
                    Vector3 fakeStick = (firstTapPosition - stick.rectTransform.position) / (Joystick.rectTransform.rect.width / 2) * valueChangeCoef;
                    if (HideOnRelease && !Hide)
                    {
                        Joystick.enabled = true;
                        stick.enabled = true;
                    }
                    // Inside the rim the stick follows the pointer; beyond it the stick is put on
                    // the rim in the pointer's direction.
                    if (Vector3.Magnitude(positionVector) < Joystick.rectTransform.rect.width / 2)
                    {
                        stick.rectTransform.position = Input.mousePosition;
                    }
                    else
                    {
                        positionVector.Normalize();
                        stick.rectTransform.position = firstTapPosition - positionVector * Joystick.rectTransform.rect.width / 2;
                    }
                    // Each axis moves by a fixed step of deltaTime/smoothness toward its target,
                    // compared through the public property, so an Input axis reading shifts where
                    // the value settles.
                    if (ValueHorizontal > fakeStick.x)
                    {
                        valueHor -= Time.deltaTime / HorizontalSmoothness;
                    }
                    else
                    if (ValueHorizontal < fakeStick.x)
                    {
                        valueHor += Time.deltaTime / HorizontalSmoothness;
                    }
                    if (ValueVertical > fakeStick.y)
                    {
                        valueVert -= Time.deltaTime / VerticalSmoothness;
                    }
                    else
                    if (ValueVertical < fakeStick.y)
                    {
                        valueVert += Time.deltaTime / VerticalSmoothness;
                    }

                }
                if (Input.GetMouseButtonUp(0))
                {
                    // The stick is centred first; it sits under the base, so moving the base back
                    // afterwards carries it along, still centred.
                    stick.rectTransform.position = Joystick.rectTransform.position;
                    onTap = false;
                    Joystick.rectTransform.position = staticPosition;
                    valueHor = 0;
                    valueVert = 0;
                    if (HideOnRelease && !Hide)
                    {
                        Joystick.enabled = false;
                        stick.enabled = false;
                    }
                }
            }
        }
        else
        {
            Debug.Log("olo");
            // When standaloneSetup is set, the drag logic is skipped and the graphics are only
            // kept disabled.
            if (Joystick.enabled||stick.enabled)
            {
                Joystick.enabled = false;
                stick.enabled = false;
            }
        }
    }
}
