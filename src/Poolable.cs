using UnityEngine;

/// <summary>
/// Base of the objects PoolManager hands out again.
/// </summary>
public class Poolable : MonoBehaviour
{
	public virtual void resetPoolable()
	{
	}
}
