/*
 * Shows a character's focus as a stepped bar texture with up to four status icons above it.
 * LateUpdate reads focus, maxFocus and status effects from the parent's soStrategyCharacter, eases
 * a displayed percentage toward the real ratio, picks one of 21 textures in 5% steps and collects
 * distinct status names. OnGUI then draws the chosen texture and icons at the character's screen
 * position. Both draw only while the character is the current unit or is hovered, while Highlight
 * is held and focus exceeds 0.1, or while Render is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatFocusDisplay : MonoBehaviour {
	/// <summary>
	/// When set, the display is shown regardless of selection, hover or the Highlight key.
	/// </summary>
	public bool Render;
	/// <summary>
	/// Decided in LateUpdate and read by OnGUI in the same frame.
	/// </summary>
	private bool renderThisFrame;
	private GameObject target;
	private Renderer barrenderer;
	private Renderer statuseffect1;
	private Renderer statuseffect2;
	private Renderer statuseffect3;
	private Renderer statuseffect4;

	public Texture focus0;
	public Texture focus5;
	public Texture focus10;
	public Texture focus15;
	public Texture focus20;
	public Texture focus25;
	public Texture focus30;
	public Texture focus35;
	public Texture focus40;
	public Texture focus45;
	public Texture focus50;
	public Texture focus55;
	public Texture focus60;
	public Texture focus65;
	public Texture focus70;
	public Texture focus75;
	public Texture focus80;
	public Texture focus85;
	public Texture focus90;
	public Texture focus95;
	public Texture focus100;
	/// <summary>
	/// The displayed percentage, which moves gradually toward the actual focus ratio rather than
	/// jumping.
	/// </summary>
	float currentPercentageGUI;
	
	Texture currentTexture;
	
	Vector3 previousPos;
	
	/// <summary>
	/// Distinct status names gathered during the last visible LateUpdate; OnGUI draws the first
	/// four.
	/// </summary>
	string[] statusicons;
	
	float testy;
	void Start () {		
		// The bar is turned to face this camera in LateUpdate.
		target = GameObject.FindGameObjectWithTag("MainCamera");
		
		transform.FindChild("FocusBar").renderer.material.mainTexture = focus100;
		barrenderer = transform.FindChild("FocusBar").renderer;
		previousPos = transform.position;
		// Starts full, so a character that begins with lower focus drains visibly from 100.
		currentPercentageGUI = 100;
		
		renderThisFrame = true;
		
		barrenderer.enabled = false;
		GameObject GUIBar = transform.FindChild("FocusGUIBar").gameObject;
		GUIBar.guiTexture.enabled = false;
	}
	
	void LateUpdate(){
		
		soStrategyCharacter soSC = transform.parent.GetComponent<soStrategyCharacter>();
		if(CombatManager.Instance.Currentunit == soSC ||
		   CombatGUIManager.Instance.currenthoverprop == soSC ||
		   ((cInput.GetKey("Highlight") && soSC.focus > .1f) || Render)){
			renderThisFrame = true;
		}else{
			renderThisFrame = false;
		}
		float TEMPFOCUS = transform.parent.GetComponent<soStrategyCharacter>().focus;
		float TEMPMAXFOCUS = transform.parent.GetComponent<soStrategyCharacter>().maxFocus;
		float newPercentage = 0;
		// A zero maxFocus logs an error and leaves the target at 0 instead of dividing by zero.
		if(TEMPMAXFOCUS == 0){
			Debug.LogError("maxFocus of Zero");
		}else{
			newPercentage = (TEMPFOCUS/TEMPMAXFOCUS)*100;
		}
		// The display rises at 100 points per second and falls at 300, clamped so it never passes
		// the target. For example, going from 100 to 40 at deltaTime 0.05 drops 15 per frame and
		// lands on 40 after four frames.
		if(newPercentage > currentPercentageGUI){
			currentPercentageGUI += Time.deltaTime*100;
			if(currentPercentageGUI > newPercentage){
				currentPercentageGUI = newPercentage;
			}
		}else if(newPercentage < currentPercentageGUI){
			currentPercentageGUI -= Time.deltaTime*300;
			if(currentPercentageGUI < newPercentage){
				currentPercentageGUI = newPercentage;
			}
		}
		
		if(renderThisFrame){
			// Points the bar's forward axis back toward the camera so it keeps facing the view.
			transform.rotation = Quaternion.LookRotation(-target.transform.forward, Vector3.up);		
			
			currentTexture = focus100;
			// Values round up to the next 5% step, and a value exactly on a boundary takes the
			// lower texture. For example, 72 gives focus75, 70 gives focus70, and 0 or less gives
			// focus0.
			if(currentPercentageGUI > 95){
				currentTexture = focus100;
			}else if(currentPercentageGUI > 90){
				currentTexture = focus95;
			}else if(currentPercentageGUI > 85){
				currentTexture = focus90;
			}else if(currentPercentageGUI > 80){
				currentTexture = focus85;
			}else if(currentPercentageGUI > 75){
				currentTexture = focus80;
			}else if(currentPercentageGUI > 70){
				currentTexture = focus75;
			}else if(currentPercentageGUI > 65){
				currentTexture = focus70;
			}else if(currentPercentageGUI > 60){
				currentTexture = focus65;
			}else if(currentPercentageGUI > 55){
				currentTexture = focus60;
			}else if(currentPercentageGUI > 50){
				currentTexture = focus55;
			}else if(currentPercentageGUI > 45){
				currentTexture = focus50;
			}else if(currentPercentageGUI > 40){
				currentTexture = focus45;
			}else if(currentPercentageGUI > 35){
				currentTexture = focus40;
			}else if(currentPercentageGUI > 30){
				currentTexture = focus35;
			}else if(currentPercentageGUI > 25){
				currentTexture = focus30;
			}else if(currentPercentageGUI > 20){
				currentTexture = focus25;
			}else if(currentPercentageGUI > 15){
				currentTexture = focus20;
			}else if(currentPercentageGUI > 10){
				currentTexture = focus15;
			}else if(currentPercentageGUI > 5){
				currentTexture = focus10;
			}else if(currentPercentageGUI > 0){
				currentTexture = focus5;
			}else{
				currentTexture = focus0;
			}
			//BARS
			barrenderer.material.mainTexture = currentTexture;
			
			//STATUS
			List<CombatStatusEffect> statuslist = soSC.StatusEffects;
			// Repeated effects collapse into one key, so each status name gets a single icon.
			Dictionary<string, int> DictStatus = new Dictionary<string, int>();
			int getstatus = 0;
			for(int cse = 0; cse < statuslist.Count; cse ++){
				// Quick Shot and Blood Thirsty never get icons, and the Walk Your Shots stages
				// show only when their origin is the current unit.
				if(statuslist[cse].statusname == "Quick Shot" || statuslist[cse].statusname == "Blood Thirsty") continue;
				else if((statuslist[cse].statusname == "Walk Your Shots ONE" || statuslist[cse].statusname == "Walk Your Shots TWO" || statuslist[cse].statusname == "Walk Your Shots THREE" || statuslist[cse].statusname == "Walk Your Shots FOUR" || statuslist[cse].statusname == "Walk Your Shots FIVE") && statuslist[cse].origin != CombatManager.Instance.Currentunit) continue;
				getstatus = 0;
				bool worked = DictStatus.TryGetValue(statuslist[cse].statusname, out getstatus);
				if(worked){
					DictStatus.Remove(statuslist[cse].statusname);
					DictStatus.Add(statuslist[cse].statusname, getstatus+1);
				}else{
					DictStatus.Add(statuslist[cse].statusname, 1);
				}
			}
			// Keys are copied into an array so OnGUI can index them.
			string[] DictArrayStatuses = new string[DictStatus.Keys.Count];
			DictStatus.Keys.CopyTo(DictArrayStatuses,0);
			statusicons = DictArrayStatuses;
		}else{
			// While hidden, both the bar renderer and the FocusGUIBar texture are switched off.
			barrenderer.enabled = false;
			GameObject GUIBar = transform.FindChild("FocusGUIBar").gameObject;
			GUIBar.guiTexture.enabled = false;
		}
	}
	
	void OnGUI(){
		if(renderThisFrame){
			// A high depth draws these textures behind OnGUI elements that have lower depth
			// values.
			GUI.depth = 1000;
			
			// Screen y counts from the bottom and GUI y from the top, hence Screen.height - MM.y.
			// The bar is centred on half of focus0's width and raised 10 pixels.
			Vector3 MM = GameObject.FindGameObjectWithTag("MainCamera").camera.WorldToScreenPoint(transform.position);
			Point playerpoint = new Point((int)MM.x-(focus0.width/2), Screen.height-(int)MM.y-10);
			GUI.DrawTexture(new Rect(playerpoint.x, playerpoint.y, focus100.width, focus100.height), currentTexture);
			
			int STATWIDTH = 28;
			
			// Icon slots are 16 pixels wide and 19 pixels apart, starting 29 pixels right of the
			// bar's left edge and 21 pixels above it.
			Point stat1 = new Point(playerpoint.x+STATWIDTH+1, playerpoint.y-21);
			Point stat2 = new Point(playerpoint.x+STATWIDTH+20, playerpoint.y-21);
			Point stat3 = new Point(playerpoint.x+STATWIDTH+39, playerpoint.y-21);
			Point stat4 = new Point(playerpoint.x+STATWIDTH+58, playerpoint.y-21);
			if(statusicons != null){
				// At most four icons are drawn; any further statuses are left out.
				int maxstatusprint = Mathf.Min(4,statusicons.Length);
				for(int i = 0; i < maxstatusprint; i++){
					if(i == 0) GUI.DrawTexture(new Rect(stat1.x, stat1.y, 16, 16), CombatTextureLibrary.Instance.GetStatusEffectTexture(statusicons[i]));
					else if( i == 1) GUI.DrawTexture(new Rect(stat2.x, stat2.y, 16, 16), CombatTextureLibrary.Instance.GetStatusEffectTexture(statusicons[i]));
					else if( i == 2) GUI.DrawTexture(new Rect(stat3.x, stat3.y, 16, 16), CombatTextureLibrary.Instance.GetStatusEffectTexture(statusicons[i]));
					else GUI.DrawTexture(new Rect(stat4.x, stat4.y, 16, 16), CombatTextureLibrary.Instance.GetStatusEffectTexture(statusicons[i]));
				}
			
			}
			
		}
	}
}
