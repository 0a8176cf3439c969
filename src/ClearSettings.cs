using UnityEngine;

/// <summary>
/// Clears every saved setting once when asked.
/// </summary>
public class ClearSettings : MonoBehaviour
{
	public static bool forceClear;

	void Update()
	{
		if (!forceClear)
			return;
		forceClear = false;
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Debug.Log("Settings cleared");
	}
}
