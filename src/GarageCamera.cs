// The garage's camera, moved by CarDisplay.
using UnityEngine;

public class GarageCamera : MonoBehaviour
{
	public static GarageCamera self;

	void Awake()
	{
		self = this;
	}
}
