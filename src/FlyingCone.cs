/*
 * Pooled debris that drifts, spins and shrinks after doBlip, then returns itself to the pool once
 * m_TimeoutTime seconds pass.
 */
using UnityEngine;

public class FlyingCone : Poolable {
	
	float _endTime;
	public float m_TimeoutTime = 5f;
	
	Vector3 _velocity = Vector3.zero;
	Vector3 _rotation = Vector3.zero;
	
	public override void resetPoolable ()
	{
		
		base.resetPoolable();
	}
	
	public void doBlip(Vector3 inPos, Vector3 inVelocity, Vector3 inRotation){
		resetPoolable ();
		_velocity = inVelocity;
		_rotation = inRotation;
		
		_endTime = Time.time + m_TimeoutTime;
		
		transform.localScale = Vector3.one;
		transform.position = inPos;
	}
	
	void Update()
    {
		// Velocity and rotation are per-frame amounts not scaled by deltaTime, while gravity
		// subtracts 0.1 * deltaTime each frame.
		_velocity += Vector3.up * -Time.deltaTime * 0.1f;
        transform.position += _velocity;
		transform.localEulerAngles += _rotation;
		// At 60 frames per second the scale is multiplied by about 0.992 each frame.
		transform.localScale *= 1 - Mathf.Clamp01(Time.deltaTime * 0.5f);
		
		if(Time.time > _endTime) PoolManager.unMake(this.gameObject);
	}
}
