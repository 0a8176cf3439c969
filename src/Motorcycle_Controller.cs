using UnityEngine;

/// <summary>
/// The vehicle's controller: the player car, its body and boost, and how the garage camera frames it.
/// </summary>
public class Motorcycle_Controller : MonoBehaviour
{
	public static Motorcycle_Controller self;
	public static Motorcycle_Controller playerCar;

	public Rigidbody body;
	public Transform _thisTransform;

	// Seconds of boost left.
	public float boostTime;

	public float _garageCameraDistance = 6;
	public float _garageCameraHeight = 2;

	void Awake()
	{
		self = this;
		playerCar = this;
		body = GetComponentInChildren<Rigidbody>();
		_thisTransform = transform;
	}

	void Update()
	{
		if (boostTime > 0)
			boostTime = Mathf.Max(0, boostTime - Time.deltaTime);
	}
}
