/*
 * A smoke effect that, once StartDestruction is called, stops colliding and emitting and then
 * removes itself after destroyTime seconds, so particles already in the air can fade out first.
 */
using UnityEngine;

public class SmokeBomb : MonoBehaviour
{
    public float destroyTime;
    private float destroyStart;
    private bool toBeDestroyed;

    [HideInInspector]
    public int duration;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // With destroyTime 3 and StartDestruction at time 10, the object is destroyed on the first
        // frame after time 13.
        if (toBeDestroyed && destroyStart + destroyTime < Time.time)
        {
            Destroy(this.gameObject);
        }
	}

    /// <summary>
    /// The duration is only stored here.
    /// </summary>
    public void AssignStats(int duration)
    {
        this.duration = duration;
    }

    public void StartDestruction()
    {
        collider.enabled = false;
        Destroy(this.collider);
        toBeDestroyed = true;
        destroyStart = Time.time;

        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).GetComponent<ParticleSystem>() != null)
            {
                this.transform.GetChild(i).GetComponent<ParticleSystem>().enableEmission = false;
            }
        }
    }
}
