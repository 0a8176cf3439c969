/*
 * Each frame shows ui while preclose is false and hides it while true.
 */
using UnityEngine;

public class preclosefix : MonoBehaviour {
	public static bool preclose;
	public GameObject ui;
	private void Awake () {
		preclose = false;
	}
	private void Update () {
		if(preclose){
			ui.SetActive(false);
		}
		else{
			ui.SetActive(true);
		}
	}
}
