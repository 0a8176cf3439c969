/*
 * Launches the player vehicle when a collider whose name lacks "wheel" enters the trigger, then
 * pushes the flipper outward for one second before it rearms. OnTriggerEnter picks the launch
 * direction, sets the body's velocity and enters the regenerating state. Tick eases an extension
 * offset and moves the flipper along its forward axis from _startPos. ResetObject returns it to
 * ready at the start position.
 */
using UnityEngine;

public class CFlipper : CObject
{
    public enum CollectableState
    {
        state_ready,
        state_regenerating,
        state_null
    }

    public const float TARG_SCALE = 1.5f;

    public bool isHinged = true;

	const float maxExtensionDistance = 2;

	CFlipper.CollectableState state;

	public	GameObject	targetObject;

    float resetTime;

	public	float	launchAngle;

	public	float	forcedExitSpeed;
    float extensionDistance;
    float lastExtensionDistance;

	public	AudioSource	myClip;

	public	bool	fixVehiclePosition;


	// Use this for initialization
	public override void Start () {
        base.Start();
    }

	void OnTriggerEnter(Collider obj)
	{

		// Only the ready state reacts, so further contacts during the one-second cooldown are
		// ignored.
		if (state == CFlipper.CollectableState.state_ready)
		{
			// Colliders whose name contains "wheel" never trigger, so only other colliders start a
			// launch.
			if(obj.name.IndexOf("wheel") == -1)
			{
				state = CFlipper.CollectableState.state_regenerating;
				resetTime = Time.time + 1;

				//	Reposition the player vehicle
				if(fixVehiclePosition) {
					// Keeps the vehicle's current distance but moves it onto the flipper's forward
					// line, e.g. 3 units away ends up at position + forward * 3.
					float playVehDist = (transform.position - Motorcycle_Controller.playerCar.transform.position).magnitude;
					Motorcycle_Controller.playerCar.transform.position = transform.position + transform.forward * playVehDist;
				}
				// The angle is in degrees, converted to radians, though both branches
				// below overwrite this vector.
				vector_from_angle = new Vector3(Mathf.Cos(launchAngle * Mathf.Deg2Rad), Mathf.Sin(launchAngle * Mathf.Deg2Rad), 0);
				if(targetObject != null) {
					vector_from_angle = (targetObject.transform.position - Motorcycle_Controller.self.body.transform.position).normalized;
				}
				else {
					vector_from_angle = transform.forward;
				}


				// Angular velocity is cleared so the body leaves along the chosen direction
				// without carrying its previous spin.
				Motorcycle_Controller.self.body.velocity = vector_from_angle * forcedExitSpeed;
				Motorcycle_Controller.self.body.angularVelocity = Vector3.zero;
				if(myClip != null) {
					myClip.Play();
				}
			}
        }
    }


    public override void Tick()
    {
        base.Tick();

        if (state == CFlipper.CollectableState.state_regenerating)
        {
			if(reapply_heading_on_next_frame) {
				reapply_heading_on_next_frame = false;
				Motorcycle_Controller.self.body.velocity = vector_from_angle * forcedExitSpeed;
				Motorcycle_Controller.self.body.angularVelocity = Vector3.zero;
			}

            // Each tick closes a quarter of the gap to 2 units: 0, 0.5, 0.875, 1.156 and so on,
            // approaching but never reaching 2.
            extensionDistance += (maxExtensionDistance - extensionDistance) / 4;
            if (Time.time > resetTime)
            {
                state = CFlipper.CollectableState.state_ready;
				extensionDistance = 0;
            }
        }

        // The transform is written only when the offset changed, so an idle flipper at 0 is left
        // untouched.
        if (extensionDistance != lastExtensionDistance)
        {
            transform.position = _startPos + transform.forward * extensionDistance;   
        }
        lastExtensionDistance = extensionDistance;
    }

    public override void ResetObject()
    {
        base.ResetObject();
        state = CFlipper.CollectableState.state_ready;
        transform.position = _startPos;
        extensionDistance = 0;
    }

	Vector3 vector_from_angle;
	bool reapply_heading_on_next_frame;

}
