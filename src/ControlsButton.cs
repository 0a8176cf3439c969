/*
 * Receives press events but does nothing with the press state.
 */
using UnityEngine;

public class ControlsButton : MonoBehaviour {
	void OnPress (bool state) {
	}
}
