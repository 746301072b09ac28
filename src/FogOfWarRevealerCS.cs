using UnityEngine;
using System;

public class FogOfWarRevealerCS : MonoBehaviour {
  
  public GameObject fogOfWar;
  private Mesh fogOfWarMesh;
  private FogOfWarCS fogOfWarScript;
  private GameObject player;
  
  public float revealerRange = 1.0f;
  public float LOSHeight = 5.0f; //line of sight height   --- for smaller units, this may need to be smaller
  
  /// <summary>
  /// Radian step for the initial circle; 0.1 gives about 63 rays per ring.
  /// </summary>
  public static float INITIAL_REVEALER_CIRCLE_SMOOTHNESS = 0.1f;
  public static float REVEALER_CIRCLE_SMOOTHNESS = 4.75f;  //radians between raycasting - smaller numbers for faster moving revealers
  
  // Use this for initialization
  void Start () {
    
    this.fogOfWarScript = fogOfWar.GetComponent<FogOfWarCS>();
    fogOfWarScript.AddRevealer(this);
    this.fogOfWarMesh = fogOfWar.GetComponent<MeshFilter>().mesh;
    InitialReveal();
    
  }
  
  public void InitialReveal () {
    float playerX = transform.position.x;
    float playerZ = transform.position.z;
    RevealFogOFWarAt(playerX , playerZ, true);
    //we need to reveal a big circle initially
    //reveal at small distances along the way, too
    for (float distance = 0.0f; distance <= revealerRange; distance += 5.0f) {
      for (float i = 0.0f; i <= 2.0f * Mathf.PI; i += FogOfWarRevealerCS.INITIAL_REVEALER_CIRCLE_SMOOTHNESS) {
        RevealFogOFWarAt(playerX + (Mathf.Cos(i) * distance), playerZ + (Mathf.Sin(i) * distance), true);
      }
    }
    
  }
  
  // Update is called once per frame
  void Update () {
    if(fogOfWar.GetComponent<MeshFilter>().mesh == null) {
      return;
    }
    
    if (fogOfWarMesh == null) {
      this.fogOfWarMesh = fogOfWar.GetComponent<MeshFilter>().mesh;
    }
    
    // Only moving revealers cast; the initial reveal covers the standing position.
    if (GetComponent<CharacterMoveNavMesh>().IsMoving) {
      float playerX = transform.position.x;
      float playerZ = transform.position.z;
      
      //we need to cast from the outer circle of the reveler 
      for (float i = 0.0f; i <= 2.0f * Mathf.PI; i += FogOfWarRevealerCS.REVEALER_CIRCLE_SMOOTHNESS / revealerRange) {
        RevealFogOFWarAt((playerX + (Mathf.Cos(i) * revealerRange)), playerZ +  (Mathf.Sin(i) * revealerRange), false);
      }
    }
    
  }
  
  private void RevealFogOFWarAt (float x, float z, bool quickReveal) {
    RaycastHit rayHit;
    int layerMask = 1 << 8; 
    Debug.DrawRay ( new Vector3(x, FogOfWarCS.RAYCAST_HEIGHT, z), -Vector3.up  * FogOfWarCS.RAYCAST_HEIGHT  );
    if (Physics.Raycast(new Vector3(x, FogOfWarCS.RAYCAST_HEIGHT, z), -Vector3.up, out rayHit, Mathf.Infinity, layerMask)) {
      MeshCollider meshCollider = rayHit.collider as MeshCollider;
      if (meshCollider == null || meshCollider.sharedMesh == null) {
        return;
      }
  
      //raycast to ensure that this vertex can be revealed.  (e.g. walls and trees will stop rays from hitting the revealer)
      
      var origin = transform.position + new Vector3(0.0f, LOSHeight, 0.0f);
      // Aims 3 units above the fog point so low ground detail does not block the line of sight.
      var target = (rayHit.point + new Vector3(0.0f, 3.0f, 0.0f)) -origin;
      var distance = target.magnitude;
      target.Normalize();
      
      RaycastHit hitOut;
      // Layers 0 and 10 block sight; a hit before reaching the point leaves its vertices fogged.
      int layerMaskFogOfWarBlockers = 1 << 0 | 1 << 10;
      
      if (Physics.Raycast(origin, target, out hitOut, distance, layerMaskFogOfWarBlockers)) {
        Debug.DrawRay(origin, target * distance, Color.red);
        return;
      } else {
        Debug.DrawRay(origin, target * distance, Color.green);
      }
      
      //add triangle indexes to be revealed
      int[] triangles = fogOfWarMesh.triangles;
      int vertIdxA = triangles[rayHit.triangleIndex * 3];
      int vertIdxB = triangles[rayHit.triangleIndex * 3 + 1];
      int vertIdxC = triangles[rayHit.triangleIndex * 3 + 2];
      fogOfWarScript.AddVertToReveal(vertIdxA, quickReveal);
      fogOfWarScript.AddVertToReveal(vertIdxB, quickReveal);
      fogOfWarScript.AddVertToReveal(vertIdxC, quickReveal);
    }
  }
}
