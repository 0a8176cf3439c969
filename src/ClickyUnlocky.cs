/*
 * Shows subObject only while car myCarID is locked, checking on Start and then once every 50 fixed
 * steps as overCount cycles through 0 to 49.
 */
using UnityEngine;

public class ClickyUnlocky : MonoBehaviour {
	int overCount = 0;
	public int myCarID;
	public GameObject subObject;

	private bool lastEnabled;

	void Start () {
		doUpdate();
	}

	void FixedUpdate () {
		if(overCount == 0){
			doUpdate();
		}
		overCount++;
		if(overCount == 50){
			overCount = 0;
		}
	}

	void doUpdate(){
        bool enabled = Instructor.carUnlocked(myCarID);
		subObject.gameObject.SetActive(!enabled);
		lastEnabled = enabled;
	}
}
