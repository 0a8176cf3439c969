// Stand-in for the IAS in-app ad plug-in (not rebuilt): logs which banners it resets.
using UnityEngine;

public class IAS_Manager : MonoBehaviour
{
	public static IAS_Manager Instance;

	void Awake()
	{
		Instance = this;
	}

	public void ResetMainBanners()
	{
		Debug.Log("IAS: main banners reset");
	}

	public void ResetBackscreenBanners()
	{
		Debug.Log("IAS: backscreen banners reset");
	}
}
