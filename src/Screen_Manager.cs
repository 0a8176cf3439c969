using UnityEngine;

/// <summary>
/// Moves between the game's main screens through GameManager.
/// </summary>
public class Screen_Manager : MonoBehaviour
{
	public static Screen_Manager Instance;

	// True while the stunt level is the one being played.
	public static bool currentlyStunt;

	void Awake()
	{
		Instance = this;
	}

	public void Screen_MainGame(bool stunt)
	{
		currentlyStunt = stunt;
		GameManager.Instance.loadScene(stunt ? "scene_TheCrazy" : "scene_TheCity");
	}

	public void Screen_LevelEnd()
	{
		GameManager.Instance.loadScene("scene_LevelEnd");
	}
}
