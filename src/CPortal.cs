/*
 * Teleports the player body from a start portal to its target portal and sets its heading and exit
 * velocity there, while the target grows from zero scale and then hides again. The start portal
 * copies the exit angle and velocity into the target, and the target's Tick reapplies them for
 * several ticks so the body keeps that heading. A start portal rearms one second after use, and
 * Start and ResetObject keep non-start portals hidden.
 */
using UnityEngine;

public class CPortal : CObject
{
    public enum CollectableState
    {
        state_ready,
        state_regenerating,
        state_null
    }

    public const float TARG_SCALE = 1.5f;

	public const int rotation_enforce_frames = 10;

    public bool isStart;
    public CPortal target;

    float resetTime;

    CPortal.CollectableState state;

    float outScale;

	public float forcedExitSpeed;
	public float minimum_forcedExitSpeed;

	public float boostTime = 1;
	public float boostMultiplier = 1;


	public AudioSource mySource;

	bool reapply_heading_on_next_frame;

	Vector3 cachedVelocity = Vector3.zero;
	Vector3 cachedAngle = Vector3.zero;

	public int reapply_frames = -1;

    // Use this for initialization
    public override void Start()
    {
        base.Start();

        if (!isStart)
        {
            hidePortal();
        }
    }

    void OnTriggerEnter(Collider obj)
    {
        // Only start portals handle triggers; exit portals are reached through target.
        if (isStart && state == CPortal.CollectableState.state_ready)
        {
            state = CPortal.CollectableState.state_regenerating;
            resetTime = Time.time + 1;
            Motorcycle_Controller.self.body.transform.position = target.transform.position;

		//	Work out our exit angle
			cachedAngle = target.transform.eulerAngles;

		//	Apply the angle change
			Motorcycle_Controller.self.body.transform.eulerAngles = cachedAngle;

        //  calculate our exit velocity

			//	Get the current body velocity
			float velMag = Motorcycle_Controller.self.body.velocity.magnitude;

			//	Check if we have a predefined exit velocity
			if(target.forcedExitSpeed != 0) {
				// A nonzero forcedExitSpeed takes precedence over the other two cases.
				cachedVelocity = target.transform.forward * target.forcedExitSpeed;
			}
			//	Check if we have a minimum exit velocity
			else if(target.minimum_forcedExitSpeed != 0 && velMag < target.minimum_forcedExitSpeed) {
				// The minimum only lifts slower bodies: with minimum 8, speed 5 leaves at 8, while
				// speed 12 falls through and leaves at 12.
				cachedVelocity = target.transform.forward * target.minimum_forcedExitSpeed;
			}
			//	Just forwards the velocity
			else {
				cachedVelocity = target.transform.forward * velMag;
			}

		//	Apply the velocity change
			Motorcycle_Controller.self.body.velocity = cachedVelocity;
			Motorcycle_Controller.self.body.angularVelocity = Vector3.zero;

            target.animate();
			// Boost reaches the player only when both the target's boostTime and boostMultiplier
			// are nonzero; the multiplier itself is not applied here.
			if(target.boostTime != 0 && target.boostMultiplier != 0)
				Motorcycle_Controller.playerCar.boostTime = target.boostTime;

			// With reapply_frames set to 10, the target's Tick restores the cached angle and
			// velocity on 11 consecutive ticks, counting 10 down to 0, and stops once it reaches
			// -1.
			target.reapply_heading_on_next_frame = true;
			target.reapply_frames = rotation_enforce_frames;
			target.cachedAngle = cachedAngle;
			target.cachedVelocity = cachedVelocity;


			if(mySource != null) {
				mySource.Play();
			}
        }
    }

    public void animate()
    {
        hidePortal();
        state = CPortal.CollectableState.state_regenerating;
    }

    void hidePortal()
    {
        outScale = 0;
        transform.localScale = Vector3.zero;
    }

    public override void Tick()
    {
        base.Tick();

        if (isStart)
        {
            if (state == CPortal.CollectableState.state_regenerating)
            {
                if (Time.time > resetTime)
                {
                    state = CPortal.CollectableState.state_ready;
                    showMesh(true);
                }
            }
        }
        else
        {
            if (state == CPortal.CollectableState.state_regenerating)
            {
				// With reapply_frames at -1, only the one-shot flag can trigger a reapply.
				if(reapply_heading_on_next_frame || reapply_frames > -1) {
					reapply_heading_on_next_frame = false;
					Motorcycle_Controller.self.body.transform.eulerAngles = cachedAngle;
					Motorcycle_Controller.self.body.velocity = cachedVelocity;
					Motorcycle_Controller.self.body.angularVelocity = Vector3.zero;
					if(reapply_frames > -1) {
						reapply_frames--;
					}
				}

                // Scale closes a tenth of the gap to 1.5 each tick, 1.5*(1-0.9^n), so it passes
                // 1.485 after 44 ticks, well after the 11 reapply ticks; the portal is then hidden
                // and rearmed.
                outScale += (TARG_SCALE - outScale) / 10;
                if (outScale > TARG_SCALE - 0.015f)
                {
                    outScale = TARG_SCALE;
                    hidePortal();
                    state = CPortal.CollectableState.state_ready;
                }
                // After hidePortal, outScale is 0, so this line keeps the portal at zero scale.
                transform.localScale = Vector3.one * outScale;
            }
        }
    }

    public override void ResetObject()
    {
        base.ResetObject();
        state = CPortal.CollectableState.state_ready;

        if (!isStart)
        {
            hidePortal();
        }
    }
}
