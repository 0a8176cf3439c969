// Base of the objects PoolManager hands out again.
using UnityEngine;

public class Poolable : MonoBehaviour
{
	public virtual void resetPoolable()
	{
	}
}
