using UnityEngine;

public class EditorOnly : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// The whole game object is removed as soon as it starts.
		DestroyImmediate(this.gameObject);
	}
}
