using UnityEngine;

/// <summary>
/// Base of the level objects that CObjectManager ticks and resets.
/// </summary>
public class CObject : MonoBehaviour
{
	protected Vector3 _startPos;

	// The objects only act once a player car exists.
	public static bool goodToGo
	{
		get { return Motorcycle_Controller.playerCar != null; }
	}

	public virtual void Start()
	{
		_startPos = transform.position;
		CObjectManager.registerObject(this);
	}

	public virtual void Tick()
	{
	}

	public virtual void ResetObject()
	{
		transform.position = _startPos;
	}

	protected void showMesh(bool show)
	{
		if (renderer != null)
			renderer.enabled = show;
	}
}
