using UnityEngine;

/// <summary>
/// Holds the camera in use; CamEffects sets it.
/// </summary>
public class Billboarder : MonoBehaviour
{
	public static Camera currentCamera;
}
