using UnityEngine;

public class CarRerotation : MonoBehaviour {
	
	public float distance;
	public float maxdistance;
	public Transform PlayerCar;
	public bool look;
	// Use this for initialization
	
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
    	// Requires PlayerCar to be assigned; it is dereferenced every frame.
    	distance = Vector3.Distance(transform.position, PlayerCar.position);
		if (look)
		{
			// Turns the car to face this object, not the other way round.
			PlayerCar.LookAt( transform );
		}
	}
}
