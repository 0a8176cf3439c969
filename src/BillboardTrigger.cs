/*
 * Hides the renderer for eight seconds when a collider enters the trigger, with puffs at the
 * player and an optional sound.
 */
using UnityEngine;

public class BillboardTrigger : MonoBehaviour {

	/// <summary>
	/// -1 means nothing is pending; a re-entry while hidden restarts the eight seconds.
	/// </summary>
	float returnTime = -1;
	public AudioSource myClip;
	
	void OnTriggerEnter (Collider coll)
	{
		returnTime = Time.time + 8;
		if (Motorcycle_Controller.playerCar != null)
		{
			Puff.makeManyPuffs(Motorcycle_Controller.playerCar.transform.position);
		}
		if (myClip != null)
		{
			myClip.Play();
		}
		renderer.enabled = false;
	}
	
	void FixedUpdate ()
	{
		if (returnTime > -1)
		{
			if (Time.time > returnTime)
			{
				returnTime = -1;
				renderer.enabled = true;
			}
		}
	}
}
