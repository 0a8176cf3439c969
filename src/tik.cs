using UnityEngine;

/// <summary>
/// Level loader: remembers the current level and which levels have been played.
/// </summary>
public class tik : MonoBehaviour
{
	public static tik Instance;

	// One flag per level, index = level number - 1.
	public static bool[] ll = new bool[20];

	public string curLevel = "";

	void Awake()
	{
		Instance = this;
	}

	public void loadLevel(string name)
	{
		curLevel = name;
		Application.LoadLevel(name);
	}

	public void preCloseResume()
	{
		preCloseWindow.Instance.selfWindow.SetActive(false);
	}
}
