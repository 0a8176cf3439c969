/*
 * Registers its renderer for CamEffects distance culling, then removes this component.
 */
using UnityEngine;

public class Drawy : MonoBehaviour {


	void Start () {
		if(renderer != null)
			CamEffects.registerObject(renderer);
		Destroy(this);
	}
}
