using UnityEngine;

/// <summary>
/// Bursts of pooled cones flying out from a point.
/// </summary>
public static class Puff
{
	public static void makeManyPuffs(Vector3 pos)
	{
		for (int i = 0; i < 5; i++)
		{
			GameObject go = PoolManager.make("Puff");
			if (go == null)
				return;
			// Velocity and spin are per frame.
			Vector3 velocity = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(0.05f, 0.15f), Random.Range(-0.1f, 0.1f));
			Vector3 spin = new Vector3(Random.Range(-10f, 10f), Random.Range(-10f, 10f), Random.Range(-10f, 10f));
			go.GetComponent<FlyingCone>().doBlip(pos, velocity, spin);
		}
	}
}
