using UnityEngine;

/// <summary>
/// Simple car motion: speed eases toward the throttle, the front wheels' steer turns the car in
/// proportion to its speed.
/// </summary>
public class CarControl : MonoBehaviour {

	public float SteerAngle = 30f;
	public WheelCollider[] Wheel_coll;

	public float Speed;
	public float maxSpeed = 10f;
	public float motorInput;
	public float turn_rate = 2f;

	void FixedUpdate () 
	{
		Speed += (motorInput * maxSpeed - Speed) * Time.deltaTime;

		float steer = (Wheel_coll [0].steerAngle + Wheel_coll [1].steerAngle) * 0.5f;
		float yaw = steer * (Speed / maxSpeed) * turn_rate * Time.deltaTime;
		transform.rotation = Quaternion.Euler (0, yaw, 0) * transform.rotation;

		transform.position += transform.forward * Speed * Time.deltaTime;
	}
}
