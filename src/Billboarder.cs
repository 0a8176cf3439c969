// Billboards face the camera set here.
using UnityEngine;

public class Billboarder : MonoBehaviour
{
	public static Camera currentCamera;
}
