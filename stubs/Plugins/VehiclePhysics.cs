// Stand-in for the vehicle-physics package (CarController, Drivetrain, CarDynamics, Skidmarks,
// SoundController, CarCameras, CarCamerasController): plain, but cars really drive. The game's own
// scripts give the inputs; a car speeds up, brakes, reverses, turns and moves through its Rigidbody.
using UnityEngine;

/// <summary>
/// Takes each car's inputs every fixed step: an opponent's from its AICar, the player's from the
/// race buttons and the steering slider or the tilt. Without control the inputs are zero.
/// </summary>
public class CarController : MonoBehaviour
{
	public bool aiCar;
	public AICar aiCarScr;
	public float steerInput;
	public float throttleInput;
	public float brakeInput;
	public float handbrakeInput;

	private bool hasControl = true;

	public void Toggle(bool control)
	{
		hasControl = control;
	}

	private void FixedUpdate()
	{
		if (!hasControl)
		{
			steerInput = throttleInput = brakeInput = handbrakeInput = 0f;
		}
		else if (aiCar)
		{
			steerInput = aiCarScr.newSteerNormalize;
			throttleInput = aiCarScr.newThrottleVal;
			brakeInput = aiCarScr.newBrakeVal;
			handbrakeInput = 0f;
		}
		else
		{
			MobileControllerButtons buttons = MobileControllerButtons.instance;
			throttleInput = buttons.throttleButton.isPressed ? 1f : 0f;
			brakeInput = buttons.brakeButton.isPressed ? 1f : 0f;
			handbrakeInput = buttons.handbrakeButton.isPressed ? 1f : 0f;
			steerInput = Options.SteeringWithGyro ? GyroControl.Instance.currentInput : buttons.steeringSlider.currentPosition;
		}
	}

	private void OnDisable()
	{
		steerInput = throttleInput = brakeInput = handbrakeInput = 0f;
	}
}

/// <summary>
/// velo is the forward speed; the speed shown is twice it, in km/h: velo * 2 * 3.6.
/// </summary>
public class Drivetrain : MonoBehaviour
{
	public float velo;
	public float veloLimit = 30f;
	public float acceleration = 8f;
	public float braking = 20f;
	public float rolling = 0.5f;
	public float reverseLimit = 5f;
	public float maxSteerAngle = 30f;
	public float wheelbase = 2.6f;

	private CarController control;
	private Rigidbody body;

	private void Awake()
	{
		control = GetComponent<CarController>();
		body = GetComponent<Rigidbody>();
	}

	public int GetDisplaySpeed()
	{
		return (int)Mathf.Abs(velo * 2f * 3.6f);
	}

	/// <summary>
	/// Throttle raises velo toward veloLimit; brake lowers it and, held at a standstill with no
	/// throttle, reverses; with neither it rolls slowly to a stop. The car turns at a rate that
	/// grows with its speed, and the velocity (so air drag, too) carries over between steps.
	/// </summary>
	private void FixedUpdate()
	{
		float dt = Time.deltaTime;
		velo = Vector3.Dot(body.velocity, transform.forward);
		float throttle = control.throttleInput, brake = Mathf.Max(control.brakeInput, control.handbrakeInput);

		if (throttle > 0f && velo < veloLimit)
		{
			velo = Mathf.Min(velo + acceleration * throttle * dt, veloLimit);
		}
		if (brake > 0f)
		{
			if (velo > 0.05f)
			{
				velo = Mathf.Max(0f, velo - braking * brake * dt);
			}
			else if (throttle <= 0f)
			{
				velo = Mathf.Max(-reverseLimit, velo - acceleration * brake * dt);
			}
		}
		if (throttle <= 0f && brake <= 0f)
		{
			velo = Mathf.MoveTowards(velo, 0f, rolling * dt);
		}

		float yawRate = velo * Mathf.Sin(control.steerInput * maxSteerAngle * Mathf.Deg2Rad) / wheelbase;
		transform.Rotate(0f, yawRate * Mathf.Rad2Deg * dt, 0f);
		body.velocity = transform.forward * velo;
	}
}

public class CarDynamics : MonoBehaviour
{
	public Skidmarks skidmarks;
	public float airDensity = 1.2f;

	/// <summary>
	/// Puts the car there, standing still.
	/// </summary>
	public void ResetCarPosition(Vector3 position, Vector3 eulerAngles)
	{
		transform.position = position;
		transform.eulerAngles = eulerAngles;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Drivetrain>().velo = 0f;
	}
}

public class Skidmarks : MonoBehaviour
{
}

/// <summary>
/// The engine sound's volume follows the sound option.
/// </summary>
public class SoundController : MonoBehaviour
{
	public AudioSource engineSound;

	private void FixedUpdate()
	{
		ForceFixedUpdate();
	}

	public void ForceFixedUpdate()
	{
		engineSound.volume = Options.SoundVolume;
	}
}

/// <summary>
/// A camera that follows behind its target.
/// </summary>
public class CarCameras : MonoBehaviour
{
	public Transform target;
	public float distance = 6f;
	public float height = 2.5f;

	private void LateUpdate()
	{
		if (target)
		{
			Follow();
		}
	}

	public void Follow()
	{
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt(target.position + Vector3.up);
	}
}

public class CarCamerasController : MonoBehaviour
{
	public CarCameras[] cameras;

	/// <summary>
	/// Points camera index at target; snap puts it behind the target at once.
	/// </summary>
	public void SetCamera(int index, Transform target, bool snap)
	{
		cameras[index].target = target;
		if (snap)
		{
			cameras[index].Follow();
		}
	}
}
