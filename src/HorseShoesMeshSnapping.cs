using UnityEngine;

public class HorseShoesMeshSnapping : MonoBehaviour {

	void Start(){
		AdaptMeshToTerrain();
	}
	/// <summary>
	/// Same draping as the hex, but vertex offsets are not scaled, so it only lines up when the
	/// local scale is one.
	/// </summary>
	private void AdaptMeshToTerrain() {
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;

		int i = 0;
		Vector3 flatPosition = Vector3.zero;
		while (i < vertices.Length) {
			
			// need to move to local space to world space then back again to avoid the mesh not lining up with the tile
			flatPosition.x = transform.position.x +  vertices[i].x;
			flatPosition.y = transform.position.y;
			flatPosition.z = transform.position.z + vertices[i].z;

			// The 0.1 lift keeps the marker just above the ground surface.
			vertices[i].y = Terrain.activeTerrain.SampleHeight(flatPosition) + Terrain.activeTerrain.transform.position.y - transform.position.y + 0.1f;
			i++;
		}

		mesh.vertices = vertices;
		// Recalcualte all mesh stats
		mesh.RecalculateBounds();
		
		MeshCollider col = GetComponent<MeshCollider>();
		if(col != null)
		{
			col.sharedMesh = mesh;
		}
	}
}
