using UnityEngine;
using System.Collections;

public class ForestBlock : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		 StartCoroutine(ModifyLayer());
	}

	/// <summary>
	/// After two seconds the forest object goes to layer 2, Unity's Ignore Raycast layer, so clicks
	/// pass through to the ground.
	/// </summary>
	IEnumerator ModifyLayer()
	{
		yield return new WaitForSeconds(2.0f);
		this.gameObject.layer = 2;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
