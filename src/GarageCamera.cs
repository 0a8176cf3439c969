using UnityEngine;

/// <summary>
/// The garage's camera, which CarDisplay moves.
/// </summary>
public class GarageCamera : MonoBehaviour
{
	public static GarageCamera self;

	void Awake()
	{
		self = this;
	}
}
