using UnityEngine;

/// <summary>
/// Lifts each vertex of this object's mesh to the active terrain height once, at Start, so the hex
/// drapes over uneven ground.
/// </summary>
public class HexMeshSnapping : MonoBehaviour
{
	private void Start()
	{
		AdaptMeshToTerrain();
	}

	private void AdaptMeshToTerrain()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;

		int i = 0;
		Vector3 flatPosition = Vector3.zero;
		while (i < vertices.Length)
		{
			// need to move to local space to world space then back again to avoid the mesh not lining up with the tile
			flatPosition.x = transform.position.x + (vertices[i].x * transform.localScale.x);
			flatPosition.y = transform.position.y;
			flatPosition.z = transform.position.z + (vertices[i].z * transform.localScale.z);

			// Sampled height is multiplied by 10, unlike the horseshoe script; the vertex y stays
			// in local units, so this assumes a matching local scale.
			vertices[i].y = Terrain.activeTerrain.SampleHeight(flatPosition) * 10f;
			i++;
		}

		// Writing the array back is required; mesh.vertices returns a copy.
		mesh.vertices = vertices;
		// Recalcualte all mesh stats
		mesh.RecalculateBounds();

		MeshCollider col = GetComponent<MeshCollider>();
		if (col != null)
		{
			// Reassigning lets the collider pick up the reshaped mesh instead of the flat one.
			col.sharedMesh = mesh;
		}
	}

	private void Update()
	{
	}
}
