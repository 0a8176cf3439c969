/*
 * Chases Target with a kinematic, interpolated rigidbody: each physics step moves part way toward
 * a point Distance behind and Height above the target, and turns part way toward facing it.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	
	private Rigidbody SelfRigidbody;
	public Transform Target;
	
	public float Distance = 5.0f;
	public float Height = 2.5f;
	public float MovementStrength = 25.0f;
	public float RotationStrength = 10.0f;
	
	void Awake()
	{
		gameObject.AddComponent<Rigidbody>();
		SelfRigidbody = GetComponent<Rigidbody>();
		
		SelfRigidbody.isKinematic = true;
		SelfRigidbody.useGravity = false;
		SelfRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
	}
	
	void FixedUpdate()
	{
		
		
		// Lerp clamps its factor at 1; with fixedDeltaTime 0.02 and MovementStrength 25 it is 0.5,
		// so half the remaining gap closes each step.
		SelfRigidbody.MovePosition(Vector3.Lerp(transform.position, Target.position - Target.forward * Distance + Target.up * Height, Time.fixedDeltaTime * MovementStrength));
		
		SelfRigidbody.MoveRotation( Quaternion.Lerp(transform.rotation,  Quaternion.LookRotation((Target.position - SelfRigidbody.position).normalized) , Time.fixedDeltaTime * RotationStrength)); 
	}
}
