/*
 * Turns this object with the virtual joystick, and only during the Game state. Pitch and yaw are
 * summed from the two axes, with pitch held to ±90°. Both are eased by SmoothDamp and applied
 * together as one Euler rotation. LookTarget and SetDelta rotate CameraTform directly, with pitch
 * limited to ±85°.
 */
using UnityEngine;

public class LookOnTarget : MonoBehaviour
{
	#region PUBLIC_VAR
	public float lookSensitivity = 1f;
	[HideInInspector]
	public float xRotation 			= 0f;
	[HideInInspector]
	public float yRotation 			= 0f;
	[HideInInspector]
	public float currXRotation 		= 0f;
	[HideInInspector]
	public float currYRotation 		= 0f;
	/// <summary>
	/// SmoothDamp's velocity is kept between frames, and resetting it makes the view jump.
	/// </summary>
	[HideInInspector]
	public float xRotationVelocity 	= 0f; // This is needed for the smooth damp function
	[HideInInspector]
	public float yRotationVelocity 	= 0f; // This is needed for the smooth damp function

	public float smoothDampTime = 0.1f;
	#endregion

	#region PRIVATE_VAR
	public Transform CameraTform;			// точка обзора

	public CNJoystick NJoy;
	private Vector2 Delta;
	#endregion

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if(NGameMenu.Instance.State == NGameMenu.NGameMenuState.Game)
		{
			// The Y axis is subtracted because a negative X angle pitches upward in Unity.
			xRotation -= NJoy.GetAxis(NJoy.AxisNameY) * lookSensitivity;
			yRotation += NJoy.GetAxis(NJoy.AxisNameX) * lookSensitivity;
			
			xRotation = Mathf.Clamp(xRotation, -90f, 90f);
			
			currXRotation = Mathf.SmoothDamp(currXRotation, xRotation, 
			                                 ref xRotationVelocity, smoothDampTime);
			
			currYRotation = Mathf.SmoothDamp(currYRotation, yRotation, 
			                                 ref yRotationVelocity, smoothDampTime);
			
			transform.rotation = Quaternion.Euler(currXRotation, currYRotation, 0);
		}
	}

	void LookTarget()
	{
		// Yaw uses Delta from the previous call, because SetDelta refreshes it only after this
		// line.
		CameraTform.Rotate(0, Delta.x, 0, Space.World);
		SetDelta();
		Delta = Vector2.ClampMagnitude(Delta, 10);
		CameraTform.Rotate(Delta.y, 0, 0, Space.Self);
		
		float eulX = CameraTform.localEulerAngles.x;
		// Euler x comes back as 0..360, so 350 becomes −10 before the 85° limit is checked.
		if(Mathf.Abs(eulX) > 180f )
		{
			eulX -= 360 * Mathf.Sign(eulX);
		}
		if(Mathf.Abs(eulX) > 85f)
		{
			Quaternion rot = Quaternion.Euler(85f * Mathf.Sign (eulX), CameraTform.localEulerAngles.y, CameraTform.localEulerAngles.z);
			CameraTform.localRotation = rot;
		}	
	}
	
	void SetDelta()
	{
		if(NGameMenu.Instance.State == NGameMenu.NGameMenuState.Game)
		{			
			float dx = NJoy.GetAxis(NJoy.AxisNameX);
			float dy = NJoy.GetAxis(NJoy.AxisNameY);
			Delta = new Vector2(dx, -dy); 
		}
		else
			Delta = Vector2.zero;
	}
}
