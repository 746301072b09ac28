/*
 * Shows or hides an object as a unit, covering its colliders, renderers, lights and particle
 * systems, and keeps the A* pathfinding graph in step by issuing a graph update over a collider's
 * bounds whenever that collider changes. dynamicEnabled records whether the object is shown.
 * Appear and Disappear act only from the opposite state, so repeated calls do nothing. Start hides
 * the object at load unless streaming or graph loading is on; StartDynamicObject does the hiding
 * only in those two cases.
 */
using System;
using UnityEngine;
using Pathfinding;

public class DynamicObject : MonoBehaviour {
	
	/// <summary>
	/// True while the object is shown. Setting it in the Inspector keeps the object visible, since
	/// both hiding paths skip it when true.
	/// </summary>
	public bool dynamicEnabled;

	// Use this for initialization
	void Start () 
	{
		if (!GamePlay.instance.isStreaming && !GamePlay.instance.loadgraph && !dynamicEnabled)
		{
			// Colliders are disabled first. The root one is then re-enabled so its bounds can be
			// read, and disabled again before the graph update, so that area is rescanned without
			// it.
			foreach (Collider col in gameObject.GetComponentsInChildren<Collider>())
			{
					col.enabled = false;
			}
			
			if (gameObject.collider != null && AstarPath.active != null)
			{
				gameObject.collider.enabled = true;
				GraphUpdateObject guo = new GraphUpdateObject(gameObject.collider.bounds);
				
				// For these two names the update area becomes a 5 by 6 by 5 box scaled by
				// localScale around the collider's centre; a scale of (2, 1, 2) gives 10 by 6 by
				// 10.
				if (gameObject.name == "FortressAttackersAztec" || gameObject.name == "FortressAttackersTotonac")
				{
					Bounds posz = gameObject.collider.bounds;
					posz = new Bounds(posz.center, new Vector3(5f * transform.localScale.x, 6f * transform.localScale.y, 5f * transform.localScale.z));
					guo = new GraphUpdateObject(posz);
				}
				
				gameObject.collider.enabled = false;
				AstarPath.active.UpdateGraphs(guo);
			}
			
			ParticleSystem ps = gameObject.GetComponent<ParticleSystem>();
			if (ps != null)
			{
				ps.Stop();
			}
				
			// Iterating a Transform visits only direct children, so the particle stops and graph
			// updates here reach the root and its children, not deeper descendants.
			foreach(Transform child in transform ) 
			{
				 ps = child.GetComponent<ParticleSystem>();
				 if (ps != null)
				 {
					ps.Stop();
				 }
				if (child.collider != null && AstarPath.active != null)
				{
					child.collider.enabled = true;
					GraphUpdateObject guo = new GraphUpdateObject(child.collider.bounds);
					child.collider.enabled = false;
					AstarPath.active.UpdateGraphs(guo);
				}
			}
			
			// GetComponentsInChildren includes the root itself as well as descendants below direct
			// children.
			foreach (Renderer rend in gameObject.GetComponentsInChildren<Renderer>())
			{
					rend.enabled = false;
			}
				
			foreach (Light lit in gameObject.GetComponentsInChildren<Light>())
			{
					lit.enabled = false;
			}
	
			foreach (Collider col in gameObject.GetComponentsInChildren<Collider>())
			{
					col.enabled = false;
			}
		}
	}
	
	public void StartDynamicObject()
	{
		// Does the same hiding as Start, but it reads bounds while the collider is still enabled.
		// Only the root's and direct children's colliders are switched off here.
		if (GamePlay.instance.isStreaming || GamePlay.instance.loadgraph)
		{
			Debug.Log("Starting Dynamic Object");
			
			if (!dynamicEnabled)
			{
				if (gameObject.collider != null && AstarPath.active != null)
				{
					GraphUpdateObject guo = new GraphUpdateObject(gameObject.collider.bounds);
					gameObject.collider.enabled = false;
					AstarPath.active.UpdateGraphs(guo);
				}
				
				ParticleSystem ps = gameObject.GetComponent<ParticleSystem>();
				if (ps != null)
				{
					ps.Stop();
				}
					
				foreach(Transform child in transform ) 
				{
					 ps = child.GetComponent<ParticleSystem>();
					 if (ps != null)
					 {
						ps.Stop();
					 }
					if (child.collider != null && AstarPath.active != null)
					{
						GraphUpdateObject guo = new GraphUpdateObject(child.collider.bounds);
						child.collider.enabled = false;
						AstarPath.active.UpdateGraphs(guo);
					}
				}
				
				foreach (Renderer rend in gameObject.GetComponentsInChildren<Renderer>())
				{
						rend.enabled = false;
				}
					
				foreach (Light lit in gameObject.GetComponentsInChildren<Light>())
				{
						lit.enabled = false;
				}
			}
		}
	}
	
	public void Appear()
	{
		if (!dynamicEnabled)
		{
			// All colliders are enabled before any bounds are read, so each graph update sees the
			// collider present and rescans the area with it.
			foreach (Collider col in gameObject.GetComponentsInChildren<Collider>())
			{
					col.enabled = true;
			}
			
			if (gameObject.collider != null && AstarPath.active != null)
			{
				GraphUpdateObject guo = new GraphUpdateObject(gameObject.collider.bounds);
				gameObject.collider.enabled = true;
				AstarPath.active.UpdateGraphs(guo);
			}
			
			ParticleSystem ps = gameObject.GetComponent<ParticleSystem>();
			if (ps != null)
			{
				ps.Play();
			}
				
			foreach(Transform child in transform ) 
			{
				ps = child.GetComponent<ParticleSystem>();
				if (ps != null)
				{
					ps.Play();
				}
				// For an object named Causeway the child graph updates are skipped, though its
				// child colliders are still enabled by the loops before and after.
				if ( gameObject.name != "Causeway" && child.collider != null && AstarPath.active != null)
				{
					GraphUpdateObject guo = new GraphUpdateObject(child.collider.bounds);
					child.collider.enabled = true;
					AstarPath.active.UpdateGraphs(guo);
				}
			}
			
			foreach (Renderer rend in gameObject.GetComponentsInChildren<Renderer>())
			{
					rend.enabled = true;
			}
				
			foreach (Light lit in gameObject.GetComponentsInChildren<Light>())
			{
					lit.enabled = true;
			}
				
			foreach (Collider col in gameObject.GetComponentsInChildren<Collider>())
			{
					col.enabled = true;
			}
			// Marks the object shown, so further Appear calls are ignored until Disappear runs.
			dynamicEnabled = true;
		}
	}
	
	/// <summary>
	/// Works like Appear, but touches colliders and the graph only when enableCollider is true.
	/// With false the object becomes visible without collision and is still marked shown.
	/// </summary>
	public void Appear(bool enableCollider)
	{
		if (!dynamicEnabled)
		{
			if (enableCollider)
			{
				if (gameObject.collider != null && AstarPath.active != null)
				{
					gameObject.collider.enabled = true;
					GraphUpdateObject guo = new GraphUpdateObject(gameObject.collider.bounds);
					AstarPath.active.UpdateGraphs(guo);
				}
			}
			
			ParticleSystem ps = gameObject.GetComponent<ParticleSystem>();
			if (ps != null)
			{
				ps.Play();
			}
				
			foreach(Transform child in transform ) 
			{
				 ps = child.GetComponent<ParticleSystem>();
				 if (ps != null)
				 {
					ps.Play();
				 }
				if (enableCollider)
				{
					if (child.collider != null && AstarPath.active != null)
					{
						child.collider.enabled = true;
						GraphUpdateObject guo = new GraphUpdateObject(child.collider.bounds);
						AstarPath.active.UpdateGraphs(guo);
					}
				}
			}
			
			foreach (Renderer rend in gameObject.GetComponentsInChildren<Renderer>())
			{
					rend.enabled = true;
			}
				
			foreach (Light lit in gameObject.GetComponentsInChildren<Light>())
			{
					lit.enabled = true;
			}
			dynamicEnabled = true;
		}
	}
	
	public void Disappear()
	{
		if (dynamicEnabled)
		{
			// Bounds are taken while the collider is still enabled, then it is disabled before the
			// update, clearing the area in the graph. Colliders below direct children stay as they
			// are.
			if (gameObject.collider != null && AstarPath.active != null)
			{
				GraphUpdateObject guo = new GraphUpdateObject(gameObject.collider.bounds);
				gameObject.collider.enabled = false;
				AstarPath.active.UpdateGraphs(guo);
			}
			
			ParticleSystem ps = gameObject.GetComponent<ParticleSystem>();
			if (ps != null)
			{
				ps.Stop();
			}
				
			foreach(Transform child in transform ) 
			{
				 ps = child.GetComponent<ParticleSystem>();
				 if (ps != null)
				 {
					ps.Stop();
				 }
				if (child.collider != null && AstarPath.active != null)
				{
					GraphUpdateObject guo = new GraphUpdateObject(child.collider.bounds);
					child.collider.enabled = false;
					AstarPath.active.UpdateGraphs(guo);
				}
			}
			
			foreach (Renderer rend in gameObject.GetComponentsInChildren<Renderer>())
			{
					rend.enabled = false;
			}
				
			foreach (Light lit in gameObject.GetComponentsInChildren<Light>())
			{
					lit.enabled = false;
			}
			dynamicEnabled = false;
		}
	}
	
	/// <summary>
	/// The visible path always uses the no-argument Appear, which enables colliders.
	/// </summary>
	public void SetVisibility(bool visible)
	{
		if (visible)
		{
			Appear();
		}
		else
		{
			Disappear();
		}
	}
}
