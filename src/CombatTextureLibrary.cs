/*
 * Looks up combat UI textures by name: string names of abilities and status effects map to
 * textures assigned in the Unity Inspector. Callers reach the one component through the static
 * Instance property, which finds it by GameObject name on first use and caches it.
 * GetAbilityTextures puts an ability's three textures into a new AbilityTexturePack, and
 * GetStatusEffectTexture returns one icon per effect. Names must match the switch cases exactly,
 * including letter case and spaces.
 */
using UnityEngine;

/// <summary>
/// Must sit on a scene GameObject named exactly "CombatTextureLibrary", because Instance finds it
/// by that name, not by type.
/// </summary>
public class CombatTextureLibrary : MonoBehaviour {
	/// <summary>
	/// Cached result of the name search in Instance; it stays null until Instance is first read.
	/// </summary>
	private static CombatTextureLibrary instance;
	/// <summary>
	/// Each ability has a Normal, Hover and Grey field, and GetAbilityTextures hands all three to
	/// AbilityTexturePack together. A field left unassigned in the Inspector stays null and is
	/// passed on as null.
	/// </summary>
	public Texture aimedshotNormal;
	public Texture aimedshotHover;
	public Texture aimedshotGrey;
	public Texture guardNormal;
	public Texture guardHover;
	public Texture guardGrey;
	public Texture restoreNormal;
	public Texture restoreHover;
	public Texture restoreGrey;
	/// <summary>
	/// Revive and Restore have ability textures but no status-effect icon, so passing these names
	/// to GetStatusEffectTexture reaches its default branch.
	/// </summary>
	public Texture reviveNormal;
	public Texture reviveHover;
	public Texture reviveGrey;
	public Texture stunNormal;
	public Texture stunHover;
	public Texture stunGrey;
	public Texture tacticalMoveNormal;
	public Texture tacticalMoveHover;
	public Texture tacticalMoveGrey;
	public Texture quickshotNormal;
	public Texture quickshotHover;
	public Texture quickshotGrey;
	public Texture interruptNormal;
	public Texture interruptHover;
	public Texture interruptGrey;
	public Texture logisticsNormal;
	public Texture logisticsHover;
	public Texture logisticsGrey;
	public Texture distractionNormal;
	public Texture distractionHover;
	public Texture distractionGrey;
	public Texture sneakNormal;
	public Texture sneakHover;
	public Texture sneakGrey;
	public Texture spottrapsNormal;
	public Texture spottrapsHover;
	public Texture spottrapsGrey;
	public Texture feintNormal;
	public Texture feintHover;
	public Texture feintGrey;
	public Texture tauntNormal;
	public Texture tauntHover;
	public Texture tauntGrey;
	public Texture terrifyNormal;
	public Texture terrifyHover;
	public Texture terrifyGrey;
	/// <summary>
	/// The ability is looked up as "Poison Sting", while the status icon poisonEffect is looked up
	/// as "Poison", so the two lookups need different strings.
	/// </summary>
	public Texture poisonStingNormal;
	public Texture poisonStingHover;
	public Texture poisonStingGrey;
	public Texture swipeNormal;
	public Texture swipeHover;
	public Texture swipeGrey;
	public Texture cureNormal;
	public Texture cureHover;
	public Texture cureGrey;
	public Texture flawlessDefenceNormal;
	public Texture flawlessDefenceHover;
	public Texture flawlessDefenceGrey;
	public Texture anticipateOpeningNormal;
	public Texture anticipateOpeningHover;
	public Texture anticipateOpeningGrey;
	public Texture curseNormal;
	public Texture curseHover;
	public Texture curseGrey;
	public Texture deftStrikeNormal;
	public Texture deftStrikeHover;
	public Texture deftStrikeGrey;
	public Texture chargeNormal;
	public Texture chargeHover;
	public Texture chargeGrey;
	public Texture acrobaticStrikeNormal;
	public Texture acrobaticStrikeHover;
	public Texture acrobaticStrikeGrey;
	public Texture smokeBombNormal;
	public Texture smokeBombHover;
	public Texture smokeBombGrey;
	public Texture coordinateAttackNormal;
	public Texture coordinateAttackHover;
	public Texture coordinateAttackGrey;
	public Texture rebukeNormal;
	public Texture rebukeHover;
	public Texture rebukeGrey;
	public Texture throwingKnifeNormal;
	public Texture throwingKnifeHover;
	public Texture throwingKnifeGrey;
	public Texture hailstormNormal;
	public Texture hailstormHover;
	public Texture hailstormGrey;
	public Texture rallyNormal;
	public Texture rallyHover;
	public Texture rallyGrey;
	//StatusEffects
	public Texture guardEffect;
	/// <summary>
	/// Status icons are single textures, read only through GetStatusEffectTexture. Several names,
	/// such as "Guard" and "Stun", appear in both lookups and resolve to different fields in each.
	/// </summary>
	public Texture stunEffect;
	public Texture tacticalMoveEffect;
	public Texture interruptEffect;
	public Texture logisticsEffect;
	public Texture distractionEffect;
	public Texture sneakEffect;
	public Texture spottrapsEffect;
	public Texture poisonEffect;
	public Texture exposeWeaknessEffect;
	public Texture flawlessDefenceEffect;
	public Texture anticipateOpeningEffect;
	public Texture curseEffect;
	/// <summary>
	/// Separate from guardEffect: "Guard" returns guardEffect and "Guarded" returns this field.
	/// </summary>
	public Texture guardedEffect;
	public Texture coordinateAttackEffect;
	public Texture crystalOfMictlanEffect;
	public Texture defendEffect;
	public Texture burningEffect;
	public Texture amuletEffect;
	public Texture bannerEffect;
	public Texture crippledEffect;
	/// <summary>
	/// The five stages are keyed by spelled-out uppercase words, "Walk Your Shots ONE" through
	/// "Walk Your Shots FIVE". A digit form such as "Walk Your Shots 1" matches no case and falls
	/// to the default.
	/// </summary>
	public Texture walkYourShots1Effect;
	public Texture walkYourShots2Effect;
	public Texture walkYourShots3Effect;
	public Texture walkYourShots4Effect;
	public Texture walkYourShots5Effect;



	/// <summary>
	/// The first read searches the scene by name, and so does any read after the cached component
	/// has been destroyed; other reads return the cached reference.
	/// </summary>
	public static CombatTextureLibrary Instance
	{
		get
		{
			// Unity overloads == for Objects, so a destroyed component also compares equal to null
			// here and triggers a new search.
			if (instance == null)
			{
				// GameObject.Find returns null when no active object has this name, and calling
				// GetComponent on that null throws, so the object must exist and be active before
				// Instance is read. If the object is found but lacks the component, instance stays
				// null and the search repeats on the next read.
				instance = GameObject.Find("CombatTextureLibrary").GetComponent<CombatTextureLibrary>();
			}
			
			return instance;
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Maps a status-effect name to its icon. For example, "Burning" returns burningEffect, while
	/// "burning" in lower case matches no case.
	/// </summary>
	public Texture GetStatusEffectTexture(string effectname) {
		switch(effectname) {                                                                                          
            case "Guard": return guardEffect;                                                                           
            case "Stun": return stunEffect;                                                                          
            case "Tactical Move": return tacticalMoveEffect;                                                                  
            case "Interrupt": return interruptEffect;                                                                           
            case "Logistics": return logisticsEffect;                                                                         
            case "Distraction": return distractionEffect;                                                                       
            case "Sneak": return sneakEffect;                                                                              
            case "Spot Traps": return spottrapsEffect;                                                                        
            case "Poison": return poisonEffect;                                                                              
            case "Expose Weakness": return exposeWeaknessEffect;                                                                    
            case "Flawless Defence": return flawlessDefenceEffect;                                                                  
            case "Anticipate Opening": return anticipateOpeningEffect;                                                                
            case "Curse": return curseEffect;                                                                               
            case "Guarded": return guardedEffect;                                                                             
            case "Coordinate Attack": return coordinateAttackEffect;                                                              
            case "Crystal of Mictlan": return crystalOfMictlanEffect;                                                                
            case "Defend": return defendEffect;                                                                              
            case "Burning": return burningEffect;                                                                            
            case "Amulet": return amuletEffect;                                                                              
            case "Gutierrez Banner": return bannerEffect;                                                                          
            case "Crippled": return crippledEffect;                                                                             
            case "Walk Your Shots ONE": return walkYourShots1Effect;
            case "Walk Your Shots TWO": return walkYourShots2Effect;
            case "Walk Your Shots THREE": return walkYourShots3Effect;
            case "Walk Your Shots FOUR": return walkYourShots4Effect;
            case "Walk Your Shots FIVE": return walkYourShots5Effect;
			// An unknown name logs an error and returns guardEffect instead of null, so the caller
			// still gets a texture and the mismatch shows only in the log.
			default: Debug.LogError("Didn't recognize name of statuseffect when fetching texture"); return guardEffect;
		}
	}

	/// <summary>
	/// Builds a new AbilityTexturePack on each call from the named ability's three fields; the pack
	/// holds references to the same Texture objects. For example, "Aimed Shot" yields a pack of
	/// aimedshotNormal, aimedshotHover and aimedshotGrey.
	/// </summary>
	public AbilityTexturePack GetAbilityTextures(string abilityname) {
		switch(abilityname) {
			case "Guard":
				return new AbilityTexturePack(guardNormal, guardHover, guardGrey);
			case "Stun":
				return new AbilityTexturePack(stunNormal, stunHover, stunGrey);
			case "Tactical Move":
				return new AbilityTexturePack(tacticalMoveNormal, tacticalMoveHover, tacticalMoveGrey);
			case "Revive":
				return new AbilityTexturePack(reviveNormal, reviveHover, reviveGrey);
			case "Restore":
				return new AbilityTexturePack(restoreNormal, restoreHover, restoreGrey);
			case "Quick Shot":
				return new AbilityTexturePack(quickshotNormal, quickshotHover, quickshotGrey);
			case "Aimed Shot":
				return new AbilityTexturePack(aimedshotNormal, aimedshotHover, aimedshotGrey);
			case "Interrupt":
				return new AbilityTexturePack(interruptNormal, interruptHover, interruptGrey);
			case "Logistics":
				return new AbilityTexturePack(logisticsNormal, logisticsHover, logisticsGrey);
			case "Distraction":
				return new AbilityTexturePack(distractionNormal, distractionHover, distractionGrey);
			case "Sneak":
				return new AbilityTexturePack(sneakNormal, sneakHover, sneakGrey);
			case "Spot Traps":
				return new AbilityTexturePack(spottrapsNormal, spottrapsHover, spottrapsGrey);
			case "Feint":
				return new AbilityTexturePack(feintNormal, feintHover, feintGrey);
			case "Taunt":
				return new AbilityTexturePack(tauntNormal, tauntHover, tauntGrey);
			case "Terrify":
				return new AbilityTexturePack(terrifyNormal, terrifyHover, terrifyGrey);
			case "Poison Sting":
				return new AbilityTexturePack(poisonStingNormal, poisonStingHover, poisonStingGrey);
			case "Swipe":
				return new AbilityTexturePack(swipeNormal, swipeHover, swipeGrey);
			case "Cure":
				return new AbilityTexturePack(cureNormal, cureHover, cureGrey);
			case "Flawless Defence":
				return new AbilityTexturePack(flawlessDefenceNormal, flawlessDefenceHover, flawlessDefenceGrey);
			case "Anticipate Opening":
				return new AbilityTexturePack(anticipateOpeningNormal, anticipateOpeningHover, anticipateOpeningGrey);
			case "Curse":
				return new AbilityTexturePack(curseNormal, curseHover, curseGrey);
			case "Deft Strike":
				return new AbilityTexturePack(deftStrikeNormal, deftStrikeHover, deftStrikeGrey);
			case "Charge":
				return new AbilityTexturePack(chargeNormal, chargeHover, chargeGrey);
			case "Acrobatic Strike":
				return new AbilityTexturePack(acrobaticStrikeNormal, acrobaticStrikeHover, acrobaticStrikeGrey);
			case "Smoke Bomb":
				return new AbilityTexturePack(smokeBombNormal, smokeBombHover, smokeBombGrey);
			case "Coordinate Attack":
				return new AbilityTexturePack(coordinateAttackNormal, coordinateAttackHover, coordinateAttackGrey);
			case "Rebuke":
				return new AbilityTexturePack(rebukeNormal, rebukeHover, rebukeGrey);
			case "Throwing Knife":
				return new AbilityTexturePack(throwingKnifeNormal, throwingKnifeHover, throwingKnifeGrey);
			case "Hailstorm":
				return new AbilityTexturePack(hailstormNormal, hailstormHover, hailstormGrey);
			case "Rally":
				return new AbilityTexturePack(rallyNormal, rallyHover, rallyGrey);
			default:
				// Unlike GetStatusEffectTexture, an unknown ability name returns null and logs
				// nothing, so callers must check the result before reading its fields.
				return null;
		}
	}
}


/// <summary>
/// Holds one ability's three textures, set through the constructor; the fields are public and can
/// be changed afterward.
/// </summary>
public class AbilityTexturePack {
	public Texture normal;
	public Texture hover;
	public Texture grey;
	/// <summary>
	/// Stores the arguments as given, in the order normal, hover, grey, with no null checks.
	/// </summary>
	public AbilityTexturePack(Texture normal, Texture hover, Texture grey){
		this.normal = normal;
		this.hover = hover;
		this.grey = grey;
	}
}
