// Stand-in for Unity's CombineChildren standard asset (not rebuilt): merges the child meshes' vertices into one mesh.
using System.Collections.Generic;
using UnityEngine;

public class CombineChildren : MonoBehaviour
{
	public void Combine()
	{
		List<Vector3> vertices = new List<Vector3>();
		foreach (MeshFilter filter in GetComponentsInChildren<MeshFilter>())
		{
			if (filter.gameObject == gameObject || filter.sharedMesh == null)
				continue;
			// Child space -> world -> this object's space.
			foreach (Vector3 v in filter.sharedMesh.vertices)
				vertices.Add(transform.InverseTransformPoint(filter.transform.TransformPoint(v)));
			if (filter.renderer != null)
				filter.renderer.enabled = false;
		}

		MeshFilter own = GetComponent<MeshFilter>();
		if (own == null)
			own = gameObject.AddComponent<MeshFilter>();
		Mesh combined = new Mesh();
		combined.name = "Combined";
		combined.vertices = vertices.ToArray();
		own.mesh = combined;
	}
}
