// Stand-in for the NGUI user-interface kit (not rebuilt): only the widgets and members the game's scripts use.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	// Frames in which every panel redraws in full.
	public static int fullUpdateFrames = 0;
}

public class UIPanel : UIRect
{
}

public class UILabel : UIRect
{
	public string text = "";
	public float alpha = 1f;
}

public class UISprite : UIRect
{
}

public class UITweener : MonoBehaviour
{
}

public class UICenterOnChild : MonoBehaviour
{
	GameObject mCenteredObject;

	// The child last centred on.
	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	public void CenterOn(Transform target)
	{
		mCenteredObject = target != null ? target.gameObject : null;
	}
}
