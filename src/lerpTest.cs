/*
 * Shows a rounded number on the label that eases toward score, which each hover raises by 100.
 */
using UnityEngine;

public class lerpTest : MonoBehaviour {
	UILabel label;

	float score = 1;

	float curVal = 1;

	void Awake () {

		label = GetComponent<UILabel>();
	}

	void OnHover () {
		score += 100;
	}

	void Update () {
		curVal += (score - curVal) * Time.deltaTime;
		label.text = Mathf.RoundToInt(curVal).ToString();
	}
}
