/*
 * Sends Show or Hide to this object depending on whether the fog triangle below it is cleared.
 * Each Update reads the fog mesh and fetches FogOfWarCS on the first pass, then casts a ray down
 * on layer 8. The three vertex indices of the hit triangle are checked through IsVertRevealed.
 */
using UnityEngine;

public class FogOfWarEnemyCS : MonoBehaviour {
	
	//bound in editor to the FogOfWar gameObject
	public GameObject fogOfWar;
	
	private Mesh fogOfWarMesh;
	private FogOfWarCS fogOfWarScript;
	
	// Use this for initialization
	void Start () {
	  
	  if (fogOfWar == null) {
	    Debug.Log("FOW NULL");
	  }
		
	}
	
	private void HideOrShow () {
    float xPos = transform.position.x;
    float zPos = transform.position.z;
    
    RaycastHit rayHit;
    int layerMask = 1 << 8; 
    Debug.DrawRay(new Vector3(xPos, FogOfWarCS.RAYCAST_HEIGHT, zPos), -Vector3.up  * FogOfWarCS.RAYCAST_HEIGHT );
    if (Physics.Raycast(new Vector3(xPos, FogOfWarCS.RAYCAST_HEIGHT, zPos), -Vector3.up, out rayHit, Mathf.Infinity, layerMask)) {
      MeshCollider meshCollider = rayHit.collider as MeshCollider;
      if (meshCollider == null || meshCollider.sharedMesh == null) {
        return;
      }
      int[] triangles = fogOfWarMesh.triangles;
      // Each triangle takes three consecutive entries, so triangle 4 uses entries 12, 13 and 14.
      int vertIdxA = triangles[rayHit.triangleIndex * 3];
      int vertIdxB = triangles[rayHit.triangleIndex * 3 + 1];
      int vertIdxC = triangles[rayHit.triangleIndex * 3 + 2];
      if (fogOfWarScript.IsVertRevealed(vertIdxA) && fogOfWarScript.IsVertRevealed(vertIdxB) && fogOfWarScript.IsVertRevealed(vertIdxC)) {
        // Show is sent only when all three corners are revealed, and a partly cleared triangle
        // still hides the object.
        SendMessage("Show");
      } else {
        SendMessage("Hide");
      }
    }
  }
	
	// Update is called once per frame
	void Update () {
		if (fogOfWar.GetComponent<MeshFilter>().mesh != null) {
	    this.fogOfWarMesh = fogOfWar.GetComponent<MeshFilter>().mesh;
	  } else {
	    return;
	  }
	  
	  // The frame that first caches the script returns early, so HideOrShow runs from the next
	  // frame on.
	  if (fogOfWarScript == null) {
	    this.fogOfWarScript = fogOfWar.GetComponent<FogOfWarCS>();
	    return;
	  }
	  
	  HideOrShow();
	  
	}
}
