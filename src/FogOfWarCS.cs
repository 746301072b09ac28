/*
 * Builds a grid mesh laid over the terrain and uses its vertex colors as fog. Each vertex is black
 * at targetAlpha, and its alpha is faded down when revealers report it as visible. Start samples
 * the terrain height with a downward raycast for each point of an xLength by yLength grid, then
 * builds the triangles, colors and collider. AddVertToReveal either clears a vertex at once or
 * queues it, and Update fades queued vertices to zero. While resettingFog is set, Update also
 * raises revealedVerts back to targetAlpha. The shared colors array is pushed to the mesh after
 * these changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class FogOfWarCS : MonoBehaviour {
  
  public Material newMaterial;
	private Mesh mesh;
	private Color[] colors;
	private bool resettingFog = false;

  public float targetAlpha = 0.75f;
  public float alphaAnimationSpeed = 0.5f;
  public float gridSize = 3.0f;
	public int xLength = 10;
	public int yLength = 10;

	private List<System.Object> verticesToReveal = new List<System.Object>();
	private List<System.Object> revealedVerts = new List<System.Object>();

	private List<System.Object> initialRevealVerts = new List<System.Object>();
	private List<System.Object> revealers = new List<System.Object>();

  public static float RAYCAST_HEIGHT = 50.0f;
  
  public Vector3 AddVert (Vector3 pos, float x, float z) {
	  RaycastHit rayHit;
    int layerMask = 1 << 10; //get tiles layer
    Physics.Raycast(new Vector3(x + pos.x, RAYCAST_HEIGHT, z + pos.z), -Vector3.up, out rayHit, Mathf.Infinity, layerMask);
    // Only the height comes from the ray hit, and x and z stay relative to the object, so the mesh
    // follows the terrain below its position.
    return new Vector3( x, rayHit.point.y, z );
	}

  void Start () {
  
    gameObject.AddComponent("MeshFilter");
    gameObject.AddComponent("MeshRenderer");
		mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		
		List<Vector3> vertList = new List<Vector3>();
  	Vector3 pos = transform.position;
  	for (int y = 0; y < yLength; y++) {
  	  for (int x = 0; x < xLength; x++) {
  			// Vertices are stored row by row, so column x of row y has index x + y * xLength; with
  			// xLength 10, column 2 of row 3 is index 32.
  			vertList.Add(AddVert(pos, x * gridSize, y * gridSize));
  		}
  	}	
  	
		
		mesh.vertices = vertList.ToArray();
		
		Vector2[] uv = new Vector2[vertList.Count];
    for ( int i = 0; i < uv.Length; i++ ) 
    {
      // UVs reuse local x and z, so texture coordinates are in world units rather than 0 to 1.
      uv[i] = new Vector2(vertList[i].x, vertList[i].z);
    }
    mesh.uv = uv;
		
		List<int> triangleList = new List<int>();
		for (int y = 0; y < yLength - 1; y++) {
  	  for (int x = 0; x < xLength - 1; x++) {
  			    // The loops stop one short of each edge so that d + 1 and a + 1 stay inside the
  			    // grid; with xLength 10, cell (0,0) gives the triangles 0,10,11 and 0,11,1.
  			    int a = x + y * xLength;
  			    int d = x + (y + 1) * xLength;
  			    triangleList.Add(a);
  			    triangleList.Add(d);
  			    triangleList.Add(d + 1);
  			    triangleList.Add(a);
  			    triangleList.Add( d + 1 );
  			    triangleList.Add(a + 1);
  		}
  	}	
  	
		mesh.triangles = triangleList.ToArray();
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		Vector3[] meshVertices = mesh.vertices;
		colors = new Color[meshVertices.Length];
		
		for (int i = 0; i < meshVertices.Length; i++) {
			// Every vertex starts fully fogged, and IsVertRevealed compares against this same
			// targetAlpha.
			colors[i] = new Color(0, 0, 0, targetAlpha);
		}
		mesh.colors = colors;
		
    renderer.castShadows = false;
    renderer.receiveShadows = false;
		renderer.material = newMaterial;
    
    
    // The collider shares this mesh, so raycasts that hit it report a triangleIndex into this
    // mesh's triangles.
    gameObject.AddComponent("MeshCollider");
    MeshCollider meshCollider = GetComponent<MeshCollider>();
    meshCollider.sharedMesh = mesh;
    
    //turn on hexmeshsnapping
    GetComponent<HexMeshSnapping>().enabled = true;
    
  }
	
  
  /// <summary>
  /// This is a linear scan using Object.Equals, so boxed ints match by value.
  /// </summary>
  void UniquePush (List<System.Object> arr, System.Object elementToAdd) {
    bool unique = true;
    for (int i = 0; i < arr.Count; i++) {
      if (System.Object.Equals(arr[i], elementToAdd)) {
        unique = false;
        break;
      }
    }
    if (unique) {
      arr.Add(elementToAdd);
    }
  }
  
  public void AddVertToReveal (int vertIdx, bool quickReveal) {
    //revealers call this function
    if (quickReveal) {
      // Only a vertex that is still fully fogged is cleared. Every quick-revealed vertex is still
      // recorded, so that ResetFog can fade it back.
      if (colors[vertIdx].a >= targetAlpha) {
        colors[vertIdx].a = 0;
        mesh.colors = colors;
      }
      //push it to initial, to make sure it is reset to an hidden state
      UniquePush(initialRevealVerts, vertIdx);
    } else {
      // Vertices that are already clear are not queued again.
      if (colors[vertIdx].a <= 0) {
        return;
      }
      UniquePush(verticesToReveal, vertIdx);  
    }
    
  }
  
  public bool IsVertRevealed(int vertIdx){
    // Any alpha below targetAlpha counts as revealed, including vertices that are still fading.
    return (colors[vertIdx].a < targetAlpha);
  }
 
	void Update () {
	  //handle old revealed verts
		if (verticesToReveal.Count > 0) {
  		for (int i = 0; i < verticesToReveal.Count; i++) {
  		  int vertIdx = (int)verticesToReveal[i];
  			// At 0.5 per second, an alpha of 0.75 reaches zero in 1.5 seconds.
  			colors[vertIdx].a -= alphaAnimationSpeed * Time.deltaTime;
  			if (colors[vertIdx].a <= 0) {
  				verticesToReveal.RemoveAt(i);
  				// Vertices that finish during a reset are kept out of the list that the reset is
  				// raising back.
  				if (!resettingFog) {
  				  UniquePush(revealedVerts, vertIdx);
  				}
  				i--;
  				if (i <= -1) {
  				  i = 0;
  				}
  			}
  		}
		}
		
		//handle hiding vertices, when resetting the fog
		if (resettingFog) {
		  // The reset ends once every revealed vertex has been pushed back to targetAlpha.
		  if (revealedVerts.Count == 0) {
		    resettingFog = false;
		  } else {
  		  for (int i = 0; i < revealedVerts.Count; i++) {
  		    int vertIdx = (int)revealedVerts[i];
  		    colors[vertIdx].a += alphaAnimationSpeed * Time.deltaTime;
  		    if (colors[vertIdx].a >= targetAlpha) {
  		      revealedVerts.RemoveAt(i);
  		      i--;
  		      if (i <= -1) {
  		        i = 0;
  		      }
  		    }
  		  }
		  }
		}
		
  	if (verticesToReveal.Count > 0 || resettingFog) {
			// Changes to colors reach the mesh only when it is assigned, so this happens only
			// while something is animating.
			mesh.colors = colors;
		}
	}
	
	
	/// <summary>
	/// Each revealer's InitialReveal refills initialRevealVerts through AddVertToReveal, and those
	/// vertices are then removed from revealedVerts so they stay clear.
	/// </summary>
	private void ResetFog () {
	  //we want to keep any revealed vertices around, when resetting initial fog
	  foreach (int idx in initialRevealVerts) {
	    UniquePush(revealedVerts, idx);
	  }
    initialRevealVerts.Clear();
    
    //this should actually be fine to use the same REVEALER_CIRCLE_SMOOTHNESS for initial reveal on all revealers
    foreach (System.Object revealer in revealers) {
      ((FogOfWarRevealerCS)revealer).InitialReveal();
    }
    
    //now remove any vertices that we want to show from animating later to be hid
    foreach (int idx in initialRevealVerts) {
      for (int i = 0; i < revealedVerts.Count; i++) {
        if (System.Object.Equals(revealedVerts[i], idx)) {
          revealedVerts.RemoveAt(i);
          i--;
          if (i <= -1) {
            i = 0;
          }
        }
      }
    }
    
		// This is set last, so Update starts raising only the vertices that remain in
		// revealedVerts.
		resettingFog = true;
	}
	
	/// <summary>
	/// Revealers are stored untyped and cast to FogOfWarRevealerCS in ResetFog; duplicates are
	/// ignored.
	/// </summary>
	public void AddRevealer (System.Object r) {
    UniquePush(revealers, r);
  }
}
