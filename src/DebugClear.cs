/*
 * One click consumes the purchases bought_car_1 through bought_car_N, N being the item details
 * count, wipes PlayerPrefs and prefabs, then quits.
 */
using UnityEngine;

public class DebugClear : MonoBehaviour {
	float ticking = -1;

	public void OnClick(){
		if(ticking > -1)
			return;
		
		DebugLogger.forceOpen();
		DebugLogger.forceHideCameras();
		
		for(int i = 1; i <= IAB_Manager.Instance.ItemDetailsList.Count; i++){
			GoogleIAB.Instance().Consume("bought_car_" + i);
		}
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		
		
		Debug.Log("The game will close momentarily.");
		Debug.Log("The game will close momentarily.");
		Debug.Log("The game will close momentarily.");
		Debug.Log("The game will close momentarily.");


        GameManager.Instance.removeAllPrefabs();
				
		// Counts down by fixed steps from 4 to -1 or below, so the quit comes about five seconds
		// later; clicks in the meantime are ignored.
		ticking = 4;
	}

	public void FixedUpdate(){
		if(ticking > -1){
			ticking -= Time.fixedDeltaTime;
			
			if(ticking <= -1)
				Application.Quit();
		}
	}
}
