using UnityEngine;

/// <summary>
/// Tracker object that bonus handlers report to.
/// </summary>
public class c_tracker : MonoBehaviour
{
	public static c_tracker Instance;

	void Awake()
	{
		Instance = this;
	}
}
