using UnityEngine;

/// <summary>
/// Orbits a camera around a target for the menu view, driven by touch drags, idle auto-rotation,
/// device tilt and two-finger pinch zoom. Each LateUpdate builds a rotation from pitch y, yaw x and
/// a tilt-based roll, then places the camera distance units behind the target along that rotation.
/// Start overrides the inspector values for x, y and distance.
/// </summary>
public class MyCameraOrbit : MonoBehaviour {

	public Transform Camera;


	public Transform target;
	public float x = 0.0f;
	public float y = 0.0f;
	public float distance = 6.0f;
	public float xSpeed = 5.0f;
	public float ySpeed = 5.0f;
	
	public float yMinLimit = -4f;
	public float yMaxLimit = 60f;
	
	public float distanceMin = 3f;
	public float distanceMax = 6f;

	Touch touch;

	public float pinchSpeed;
	private float lastDist;
	private float curDist;


	Transform m_transform;
	
	[SerializeField] private float m_smooth = 0.25f;
	[SerializeField] private float m_linearity = 0.6f;
	private float m_currentTilt;
	private float m_tiltVelocity;

	float TelviniaZ;


	public float smooth 
	{ 
		get { return m_smooth; } 
		set { m_smooth = value; } 
	}
	
	
	void Start () 
	{
			x	=	200;
			y	=	-1;
			distance	=	5.5f;
			m_transform = Camera;
		
	}
	
	void LateUpdate () 
	{
		if (target)
		{

			if(Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					touch		=	Input.GetTouch(0);

					x += touch.deltaPosition.x * xSpeed * distance * 0.02f;
					y -= touch.deltaPosition.y * ySpeed * 0.02f;
				}
				
			}
			else if(Input.touchCount == 0)
			{
				// With no touches, yaw drifts at xSpeed times 3 degrees per second, 15 with the
				// default xSpeed of 5.
				x -= xSpeed * 3f* Time.deltaTime;
			}

			//limit vertical rotation

			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			float deltaTime = Time.deltaTime;
			// When time is stopped, the roll is not updated and keeps its last value.
			if(deltaTime != 0f)
			{
				float tilt		=	-Input.acceleration.x;

				float sign 	= Mathf.Sign(tilt); 
				// Blends squared and linear tilt to soften small tilts; at 0.5 with linearity 0.6,
				// lerp(0.25, 0.5, 0.6) gives 0.4.
				tilt = Mathf.Lerp(tilt * tilt, Mathf.Abs(tilt), m_linearity)*sign; 

				 
				m_currentTilt = Mathf.SmoothDamp(m_currentTilt, tilt, ref m_tiltVelocity, m_smooth, float.MaxValue, deltaTime);

				// A smoothed tilt of 0.4 gives a roll of 10 degrees.
				TelviniaZ = m_currentTilt*25;

			}

			Quaternion rotation = Quaternion.Euler(y, x, TelviniaZ);


			if(Input.touchCount > 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
				{
					Touch touchZero		= 	Input.GetTouch(0);
					Touch touchOne		= 	Input.GetTouch(1); 


					curDist			=	Vector2.Distance(touchZero.position,touchOne.position);

					// Spreading the fingers shortens the distance, zooming in, and pinching
					// lengthens it, clamped between 3 and 6 by default.
					if(curDist > lastDist)
					{
						distance 	-= 	Vector2.Distance(touchZero.deltaPosition, touchOne.deltaPosition) * pinchSpeed/10;
						distance 	= 	Mathf.Clamp(distance, distanceMin, distanceMax);
					}
					else
					{
						distance 	+= 	Vector2.Distance(touchZero.deltaPosition, touchOne.deltaPosition) * pinchSpeed/10;
						distance 	= 	Mathf.Clamp(distance, distanceMin, distanceMax);
					}

					lastDist		=	curDist;
						
				}
			}
			
			Vector3 negDistance = new Vector3(0, 0, -distance);
			// Rotating (0, 0, -distance) puts the camera behind the target along its own forward
			// axis, so it faces the target.
			Vector3 position = rotation * negDistance + target.position;
			
			Camera.rotation = rotation;
			Camera.position = position;
		}
	}
	
	/// <summary>
	/// Wraps the angle by at most one turn, then clamps it; for example, 370 becomes 10 before the
	/// clamp.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max) 
	{
		if (angle < -360)
		{
			angle += 360;
		}
			
		if (angle > 360)
		{
			angle -= 360;
		}
			
		return Mathf.Clamp (angle, min, max);
	}
}
