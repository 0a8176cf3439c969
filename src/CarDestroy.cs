using UnityEngine;

/// <summary>
/// Removes a vehicle left in a scene; code that copies a vehicle takes this off first.
/// </summary>
public class CarDestroy : MonoBehaviour
{
	void Start()
	{
		Destroy(gameObject);
	}
}
