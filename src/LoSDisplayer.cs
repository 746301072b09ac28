/*
 * Animates a line-of-sight preview: copies of losgizmo spawn at start, travel toward end, change
 * material once past the switch or cover distance, and are destroyed past the end. SetInfo must be
 * called before the first Update, because Update reads starttile and forward. Markers move and
 * spawn only while the start tile holds a cannon, or a character with actions left, or the skill
 * is "Quick Shot". CheckForDestruction compares the shot on display with a requested one.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoSDisplayer : MonoBehaviour {

    public Vector3 start;
    public Vector3 end;
    public Vector3 forward;
    public float totalDistance;

    public bool isThereCover;
    public float coverDistance;

    public bool isThereSwitch;
    public float switchDistance;

    public float moveSpeed;
    float spacing;

    public GameObject losgizmo;

    public Material good;
    public Material cover;
    public Material bad;

    string skill;
    CombatTileBehaviour starttile;
    CombatTileBehaviour endtile;

    /// <summary>
    /// Stores the shot and derives totalDistance and the unit forward vector. Resetting
    /// travelledDistance to zero means the next marker appears only after one full spacing has been
    /// covered.
    /// </summary>
    public void SetInfo(Vector3 start,Vector3 end,bool isThereSwitch,float switchDistance,bool isThereCover, float coverDistance,float spacing,string skill,CombatTileBehaviour starttile,CombatTileBehaviour endtile)
    {
        this.start=start;
        this.end=end;
        this.isThereSwitch=isThereSwitch;
        this.switchDistance=switchDistance;
        this.isThereCover=isThereCover;
        this.coverDistance=coverDistance;
        totalDistance=Vector3.Distance(start,end);
        forward=(end-start).normalized;
        this.skill = skill;
        this.starttile = starttile;
        this.endtile = endtile;
        this.spacing = spacing;
        travelledDistance = 0;
    }
	// Update is called once per frame
    float travelledDistance;
	void Update () {
        // List of transforms to be destroyed once they hit the target
        List<Transform> destroyTargets = new List<Transform>();

        // Loop through the SpacerLinkers
        foreach (Transform child in GetComponentInChildren<Transform>())
        {
            // Only move while the shooter on the start tile can still act
            if (starttile.CannonVisitor != null || (starttile.currentVisitorCharacter != null && (starttile.currentVisitorCharacter.GetComponent<soStrategyCharacter>().actionsRemaining > 0 || skill == "Quick Shot")))
            {
                child.position += forward * moveSpeed * Time.deltaTime;
            }
            // Are we off the end yet?
            if (Vector3.Distance(start, child.position) > totalDistance)
            {
                destroyTargets.Add(child);
            }
            else if (isThereSwitch && Vector3.Distance(start, child.position) > switchDistance)
            {
                // Switch is tested before cover, so a marker past both distances shows the bad
                // material. Each marker needs a first child with a renderer.
                child.GetChild(0).gameObject.renderer.material = bad;
            }
            else if (isThereCover && Vector3.Distance(start, child.position) > coverDistance)
            {
                child.GetChild(0).gameObject.renderer.material = cover;
            }
        }
        // Markers to remove are collected during the loop and destroyed only after it ends.
        for (int i = destroyTargets.Count-1; i >= 0; i--)
        {
            Destroy(destroyTargets[i].gameObject);
        }

        if (starttile.CannonVisitor != null || (starttile.currentVisitorCharacter != null && (starttile.currentVisitorCharacter.GetComponent<soStrategyCharacter>().actionsRemaining > 0 || skill == "Quick Shot")))
        {
            travelledDistance += (forward * moveSpeed * Time.deltaTime).magnitude;
        }
        // Subtracting spacing keeps the leftover distance, so the gaps between markers stay even.
        // With spacing 2 and 0.5 travelled per frame, a marker spawns every fourth frame.
        if (travelledDistance >= spacing)
        {
            GameObject child = (GameObject)Instantiate(losgizmo, start, Quaternion.LookRotation(forward));
            child.transform.parent = transform;
            travelledDistance -= spacing;
        }
	}

    /// <summary>
    /// Returns true when the requested start tile, end tile or skill differs from the one on
    /// display, or while combat is executing. Otherwise it returns false.
    /// </summary>
    public bool CheckForDestruction(CombatTileBehaviour starttile, CombatTileBehaviour endtile, string skill)
    {
        if (this.starttile != starttile)
        {
            return true;
        }
        if (this.endtile != endtile)
        {
            return true;
        }
        if (this.skill != skill)
        {
            Debug.Log(this.skill + " versus " + skill);
            return true;
        }
        if (CombatManager.Instance.isExecuting)
        {
            return true;
        }
        return false;
    }
}
