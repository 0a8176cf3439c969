// Removes a vehicle left in a scene; code that copies a vehicle takes this off first.
using UnityEngine;

public class CarDestroy : MonoBehaviour
{
	void Start()
	{
		Destroy(gameObject);
	}
}
