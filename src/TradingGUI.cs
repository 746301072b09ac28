/*
 * Draws a two-page IMGUI dialog with two modes. In trade mode the player buys a merchant's four
 * resources (valuables, rations, medicine and equipment) and pays with one chosen resource. When
 * isSimpleTransfer is set, the same four resources move straight between the player's inventory
 * and the storage deposit kept on GamePlay.instance. SetCurrentAndInitialValues has to run after
 * Start and before the dialog is used, because it loads the merchant stock into the max* fields,
 * picks the mode and prices the starting multipliers through TM. In trade mode the +/- buttons
 * only change the ordered* amounts and set _calulateNewCost. The next Update then runs
 * CalculateCosts, which prices each order step by step through UpdateCost and SimulateCosts
 * against the stock the earlier steps would leave. Pressing Trade moves the cost from the player
 * to the merchant, hands over the goods through GetPurchasedItems and writes the merchant stock
 * back to GamePlay.instance.CurrentMarketValues.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trading GUI. One can trade resources with a merchant or transfer them between inventory and storage.
/// </summary>
public class TradingGUI : DialogGUI
{
	#region Public Variables
	/// <summary>
	/// Amount of margin to the left of each horizontally grouped resource values
	/// </summary>
	public int marginResourceNumbers = 80;

	/// <summary>
	/// Amount of margin between buttons that apply to the players own resources
	/// </summary>
	public int marginBetweenControls = 5;

	/// <summary>
	/// Amount of margin right on the right to controls
	/// </summary>
	public int marginControlsRight = 18;

	/// <summary>
	/// Amount of margin between controls and their corresponding resource number
	/// </summary>
	public int marginControlsResource = 20;

	/// <summary>
	/// Amount of margin between different resources on the left side
	/// </summary>
	public int marginResources = 10;

	/// <summary>
	/// Distance between resource names and icon.
	/// </summary>
	public int offsetResourceNames = 12;

	/// <summary>
	/// Offset for the container behind the resource buttons.
	/// </summary>
	public int buttonResourceContainerOffset = 8;

	/// <summary>
	/// How much should we increment valuables?
	/// </summary>
	int incrementValuables = 100;

	/// <summary>
	/// How much should we increment rations?
	/// </summary>
	int incrementRations = 10;

	/// <summary>
	/// How much should we increment medicine?
	/// </summary>
	int incrementMedicine = 5;

	/// <summary>
	/// How much should we increment equipment?
	/// </summary>
	int incrementEquipment = 1;

	/// <summary>
	/// Which resource does the player have selected to sell?
	/// </summary>
	Resource resourceToSell = Resource.resourceValuables;

	/// <summary>
	/// The GUI style for most of the buttons in this GUI - these are the smaller buttons for +/- functions.
	/// </summary>
	public GUIStyle buttonSmallSquare;

	/// <summary>
	/// The GUI style for the disabled version of the +/- buttons in this GUI.
	/// </summary>
	public GUIStyle buttonSmallSquareGreyed;

	/// <summary>
	/// The GUI style for the valuables resource button
	/// </summary>
	public GUIStyle buttonResourceValuables;

	/// <summary>
	/// The GUI style for the rations resource button
	/// </summary>
	public GUIStyle buttonResourceRations;

	/// <summary>
	/// The GUI style for the medicine resource button
	/// </summary>
	public GUIStyle buttonResourceMedicine;

	/// <summary>
	/// The GUI style for the equipment resource button
	/// </summary>
	public GUIStyle buttonResourceEquipment;

	/// <summary>
	/// Tooltip text drawn at the end of OnGUI
	/// </summary>
	string tooltiptext = string.Empty;

	/// <summary>
	/// Sound effect for adding to inventory/removing from inventory.
	/// </summary>
	AudioClip soundButtonTap;

	/// <summary>
	/// Texture used for the background behind the trading resource buttons
	/// </summary>
	public Texture buttonResourceContainer;

	/// <summary>
	/// Textures for tooltips
	/// </summary>
	List<Texture> iconsTextures;

	/// <summary>
	/// The initial number of Valuables before transfering or trading.
	/// </summary>
	public int sellerValuables = 0;

	/// <summary>
	/// The initial number of rations before transfering or trading.
	/// </summary>
	public int sellerRations = 0;

	/// <summary>
	/// The initial number of medicine before transfering or trading.
	/// </summary>
	public int sellerMedicine = 0;

	/// <summary>
	/// The initial number of equipment before transfering or trading.
	/// </summary>
	public int sellerEquipment = 0;

	/// <summary>
	/// Accumulator to count how long the valuables increment button has been held down
	/// </summary>
	float timeStoredValuablesIncrement = 0.0f;

	/// <summary>
	/// Accumulator to count how long the valuables decrement button has been held down
	/// </summary>
	float timeStoredValuablesDecrement = 0.0f;

	/// <summary>
	/// Accumulator to count how long the rations increment button has been held down
	/// </summary>
	float timeStoredRationsIncrement = 0.0f;

	/// <summary>
	/// Accumulator to count how long the rations decrement button has been held down
	/// </summary>
	float timeStoredRationsDecrement = 0.0f;

	/// <summary>
	/// Accumulator to count how long the medicine increment button has been held down
	/// </summary>
	float timeStoredMedicineIncrement = 0.0f;

	/// <summary>
	/// Accumulator to count how long the medicine decrement button has been held down
	/// </summary>
	float timeStoredMedicineDecrement = 0.0f;

	/// <summary>
	/// Accumulator to count how long the equipment increment button has been held down
	/// </summary>
	float timeStoredEquipmentIncrement = 0.0f;

	/// <summary>
	/// Accumulator to count how long the equipment decrement button has been held down
	/// </summary>
	float timeStoredEquipmentDecrement = 0.0f;

	/// <summary>
	/// Demand label per resource, set in OnGUI together with the matching SupplyTrading field. On
	/// the right page it is only measured for layout. For the resource chosen to pay with, it is
	/// drawn in colour after the "This resource is in " text.
	/// </summary>
	private PricingGoodness currentPricingGoodnessValuables;

	private PricingGoodness currentPricingGoodnessRations;

	private PricingGoodness currentPricingGoodnessMedicine;

	private PricingGoodness currentPricingGoodnessEquipment;

	/// <summary>
	/// Supply label per resource. Each threshold branch in OnGUI sets it together with the matching
	/// demand field, so VeryLowSupply goes with VeryHighDemand, LowSupply with HighDemand, and so
	/// on. It is drawn under the merchant's stock count, in trade mode only.
	/// </summary>
	private SupplyTrading currentSupplyValuables;

	private SupplyTrading currentSupplyRations;

	private SupplyTrading currentSupplyMedicine;

	private SupplyTrading currentSupplyEquipment;

	/// <summary>
	/// Merchant price label, worked out again from sellMultiplier at the start of every OnGUI pass,
	/// so the Generous starting value only holds until the first pass.
	/// </summary>
	private PricingTrading currentPricingTrading = PricingTrading.Generous;
	/// <summary>
	/// How many valuables the player has ordered for purchase/sale
	/// </summary>
	public int orderedValuables = 0;

	/// <summary>
	/// How many rations the player has ordered for purchase/sale
	/// </summary>
	public int orderedRations = 0;

	/// <summary>
	/// How many medicine the player has ordered for purchase/sale
	/// </summary>
	public int orderedMedicine = 0;

	/// <summary>
	/// How much equipment the player has ordered for purchase/sale
	/// </summary>
	public int orderedEquipment = 0;

	/// <summary>
	/// The maximum amount of medicine resource that can be assigned to this trade
	/// </summary>
	public int maxMedicine;

	/// <summary>
	/// The maximum amount of valuables resource that can be assigned to this trade
	/// </summary>
	public int maxValuables;

	/// <summary>
	/// The maximum amount of equipment resource that can be assigned to this trade
	/// </summary>
	public int maxEquipment;

	/// <summary>
	/// The maximum amount of rations resource that can be assigned to this trade
	/// </summary>
	public int maxRations;

	/// <summary>
	/// Max amount of medicine that can be assigned to the trade. Modifies as the amount currently ordered gets increasingly more expensive
	/// </summary>
	public int maxMedicineSimulated;

	/// <summary>
	/// Max amount of valuables that can be assigned to the trade. Modifies as the amount currently ordered gets increasingly more expensive
	/// </summary>
	public int maxValuablesSimulated;

	/// <summary>
	/// Max amount of equipment that can be assigned to the trade. Modifies as the amount currently ordered gets increasingly more expensive
	/// </summary>
	public int maxEquipmentSimulated;

	/// <summary>
	/// Max amount of rations that can be assigned to the trade. Modifies as the amount currently ordered gets increasingly more expensive
	/// </summary>
	public int maxRationsSimulated;

	/// <summary>
	/// Texture used for valuables icon next to valuables amounts in the GUI
	/// </summary>
	public Texture iconResourceValuables;

	/// <summary>
	/// Texture used for rations icon next to rations amounts in the GUI
	/// </summary>
	public Texture iconResourceRations;

	/// <summary>
	/// Texture used for medicine icon next to medicine amounts in the GUI
	/// </summary>
	public Texture iconResourceMedicine;

	/// <summary>
	/// Texture used for equipment icon next to equipment amounts in the GUI
	/// </summary>
	public Texture iconResourceEquipment;

	/// <summary>
	/// Texture for resource choice highlight
	/// </summary>
	public Texture textureSellHighlight;

	/// <summary>
	/// Texture for resource choice highlight while hovering over a resource that is not selected
	/// </summary>
	public Texture textureSellDarkHighlight;
	#endregion

	#region Private Variables
	/// <summary>
	/// Total cost of items to be checked against valuables
	/// </summary>
	int cost;

	/// <summary>
	/// Indicates if the total cost of the current transaction exceeds the amount of the selected resource the player has
	/// </summary>
	bool costExceedsSelectedResource = false;

	/// <summary>
	/// Tooltips for the resource buttons for sale.
	/// </summary>
	Tooltips tooltipsbase;

	/// <summary>
	/// Container for multiplier values used for calculating purchases.
	/// </summary>
	TradingMultipliers TM;

	/// <summary>
	/// The ratios.
	/// </summary>
	Dictionary<string, float> ratios;

	/// <summary>
	/// Variable which tracks the change in total amount from a trade (positive or negative) to the next trade
	/// </summary>
	int costSimulated;

	/// <summary>
	/// Variable which tracks the change in total amount from a trade (positive or negative) to the next trade
	/// </summary>
	int lastcost;

	/// <summary>
	/// List to keep track of costs of previous trades, used to simulate prices for each additional increment
	/// outside of the first.
	/// </summary>
	List<int> lastCostsTracker;

	/// <summary>
	/// Cost list for valuables.
	/// </summary>
	List<int> costValuables = new List<int>();

	/// <summary>
	/// Cost list for medicine.
	/// </summary>
	List<int> costMedicine = new List<int>();

	/// <summary>
	/// Cost list for equipment.
	/// </summary>
	List<int> costEquipment = new List<int>();

	/// <summary>
	/// Cost list for rations.
	/// </summary>
	List<int> costRations = new List<int>();

	/// <summary>
	/// Cost per item, keyed by resource name.
	/// </summary>
	Dictionary<string, int> costPerItem = new Dictionary<string, int>();

	/// <summary>
	/// Indicates whether the buy and sell amounts are set at static prices and adjust based on cost. If true, we are transfering resources intra-party, not trading
	/// </summary>
	public bool isSimpleTransfer;

	/// <summary>
	/// The sell multiplier, scales with respect to character's negotiation skill
	/// </summary>
	public float sellMultiplier;

	/// <summary>
	/// Multiplier used in calculations for purchasing valuables
	/// </summary>
	float valMultiplier = 0;

	/// <summary>
	/// Multiplier used in calculations for purchasing medicine
	/// </summary>
	float medlMultiplier = 0;

	/// <summary>
	/// Multiplier used in calculations for purchasing equipment
	/// </summary>
	float equipMultiplier = 0;

	/// <summary>
	/// Multiplier used in calculations for purchasing rations
	/// </summary>
	float rationMultiplier = 0;

	/// <summary>
	/// A large headline style used for resource number display
	/// </summary>
	GUIStyle numberLargeStyle;

	/// <summary>
	/// Readjusted numberstyle for 28pt Associate_Browallia
	/// </summary>
	GUIStyle numberStyle;

	/// <summary>
	/// Adjusted textstyle for most text.
	/// </summary>
	GUIStyle textStyle;

	/// <summary>
	/// Adjusted headlineStyle
	/// </summary>
	GUIStyle headlineStyle;
	#endregion

	/// <summary>
	/// Indicates that the cost of the current order has to be recalculated.
	/// </summary>
	bool _calulateNewCost = true;

	/// <summary>
	/// The click delay time. 0.25s by default.
	/// </summary>
	public float clickDelayTime = 0.25f;

	/// <summary>
	/// Resets the inherited tooltip text and scroll position before Start runs, so the first OnGUI
	/// pass begins with no saved tooltip and an unscrolled view.
	/// </summary>
	void Awake()
	{
		tooltipsaved = string.Empty;

		scrollviewposition = Vector2.zero;
	}

	// Use this for initialization
	void Start()
	{
		// Prefers the object tagged MainCamera and falls back to a scene object named Camera when
		// none carries that tag.
		if (GameObject.FindGameObjectWithTag("MainCamera") != null)
		{
			camera = GameObject.FindGameObjectWithTag("MainCamera");
		}
		else
		{
			camera = GameObject.Find("Camera");
		}

		// GetComponent is called directly on the result of GameObject.Find, so Start throws a
		// NullReferenceException if the TooltipSystem, GUIDrawer or DialogGUI object is missing
		// from the scene.
		tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();

		// Both sounds come from the shared GUIStyleLibrary singleton. soundButtonTap plays on each
		// +/- step and soundButtonClick on selection, Trade and Close.
		soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
		soundButtonTap = GUIStyleLibrary.Instance.soundButtonTap;

		tooltipsbase = new Tooltips();

		// The tracker starts with a single 0 entry. SimulateCosts appends one entry per priced
		// step, and GetPurchasedItems clears the list back to this one-zero state after every
		// trade.
		lastCostsTracker = new List<int>();

		// track last cost.
		// this allows us to correctly adjust prices as trades are made.
		lastCostsTracker.Add(0);

		// Keyed by plain resource names. The ratios table built below is keyed by Resource enum
		// names instead, such as resourceValuables.
		costPerItem.Add("Rations", 0);
		costPerItem.Add("Medicine", 0);
		costPerItem.Add("Equipment", 0);
		costPerItem.Add("Valuables", 0);

		// TM holds the multiplier list and the per-resource threshold lists that GetMultiplier
		// indexes into. SetCurrentAndInitialValues already calls GetMultiplier, so it relies on
		// Start having created TM first.
		TM = new TradingMultipliers();

		guidrawer = GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();

		// grab attributes from dialoggui gameObject
		DialogGUI dialogGUI = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
		// Copies frame textures, arrow styles and layout fractions from the scene's DialogGUI
		// component, so this dialog is framed and placed the same way as that one.
		buttonGUIstyle = dialogGUI.buttonGUIstyle;
		trimBottomMiddle = dialogGUI.trimBottomMiddle;
		trimBottomLeft = dialogGUI.trimBottomLeft;
		trimBottomRight = dialogGUI.trimBottomRight;
		trimTopMiddle = dialogGUI.trimTopMiddle;
		trimTopLeft = dialogGUI.trimTopLeft;
		trimTopRight = dialogGUI.trimTopRight;
		buttonArrowLeftStyle = dialogGUI.buttonArrowLeftStyle;
		buttonArrowRightStyle = dialogGUI.buttonArrowRightStyle;

		// heightfromtop and heightpercentage are fractions of the screen height. Update clamps
		// both to 0..1 every frame.
		heightpercentage = dialogGUI.heightpercentage;
		heightfromtop = dialogGUI.heightfromtop;
		texturesize = dialogGUI.texturesize;
		centertexturesize = dialogGUI.centertexturesize;
		ratioHeight = dialogGUI.ratioHeight;
		ratioWidth = dialogGUI.ratioWidth;

		// Trade mode starts with valuables as the resource the player pays with. The valuables +/-
		// buttons stay greyed until another resource is picked on the right page.
		resourceToSell = Resource.resourceValuables;

		ratios = new Dictionary<string, float>();
		// Units per step for valuables, rations, medicine and equipment, in that order. They equal
		// the increment fields but are separate literals, so changing an increment field does not
		// change the ratios.
		int[] values = { 100, 10, 5, 1 };

		// Builds a ratio for every ordered pair of the four resources. The key is the two enum
		// names joined together, and the value is values[first] / values[second]. Example:
		// resourceRations joined with resourceEquipment gives 10 / 1 = 10, resourceEquipment with
		// resourceValuables gives 1 / 100 = 0.01, and any resource paired with itself gives 1.
		// That makes 16 entries.
		foreach (Resource x in Enum.GetValues(typeof(Resource)))
		{
			float ratio = 0;
			float first = 0;
			float second = 0;

			switch (x) {
			case Resource.resourceValuables :
				first = values[0];
				break;
			case Resource.resourceRations :
				first = values[1];
				break;
			case Resource.resourceMedicine :
				first = values[2];
				break;
			case Resource.resourceEquipment :
				first = values[3];
				break;
			// Resource members other than the four handled here are skipped in the outer loop, and
			// the inner switch has no case for them, so they never appear in ratios.
			default :
				continue;
			}

			foreach (Resource y in Enum.GetValues(typeof(Resource)))
			{
				switch (y) {
				case Resource.resourceValuables :
					second = values[0];
					ratio = first / second;
					ratios.Add(x.ToString() + y.ToString(), ratio);
					break;
				case Resource.resourceRations :
					second = values[1];
					ratio = first / second;
					ratios.Add(x.ToString() + y.ToString(), ratio);
					break;
				case Resource.resourceMedicine :
					second = values[2];
					ratio = first / second;
					ratios.Add(x.ToString() + y.ToString(), ratio);
					break;
				case Resource.resourceEquipment :
					second = values[3];
					ratio = first / second;
					ratios.Add(x.ToString() + y.ToString(), ratio);
					break;
				}
			}
		}

		// All four styles must be set before the first OnGUI pass, which measures almost every
		// label with them. textStyle is the same headline16 style that the valuables supply label
		// also reads from the library directly.
		headlineStyle = GUIStyleLibrary.Instance.headline28Style;
		textStyle = GUIStyleLibrary.Instance.headline16Style;
		numberStyle = GUIStyleLibrary.Instance.headline28SerifStyle;
		numberLargeStyle = GUIStyleLibrary.Instance.headline60SerifStyle;
	}

	/// <summary>
	/// Sets the initial caravan (seller) and player values before purchasing and the multiplier
	/// </summary>
	/// <param name="currentMarketValues"> a List of the seller's stores before purchase/trade</param>
	/// <param name="initialMarketValues"> a List of the player's stores before purchase/trade</param>
	/// <param name="sellMult"> multiplier for adjusting prices per skill level</param>
	/// <param name="simpleTransfer"> indicates whether this is a trade or a transfer between inventory and resource drop</param>
	public void SetCurrentAndInitialValues(int[] currentMarketValues, int[] initialMarketValues, float sellMult, bool simpleTransfer)
	{
		// currentMarketValues is read as equipment, valuables, rations and medicine at indices 0
		// to 3. GetPurchasedItems writes CurrentMarketValues back in exactly this order.
		sellerEquipment = currentMarketValues[0];
		sellerValuables = currentMarketValues[1];
		sellerRations = currentMarketValues[2];
		sellerMedicine = currentMarketValues[3];
		
		// The max* fields hold the merchant's real stock for the session. Orders are capped by
		// them, Trade adds the payment to them, and GetPurchasedItems subtracts the goods sold.
		maxEquipment = sellerEquipment;
		maxMedicine = sellerMedicine;
		maxRations = sellerRations;
		maxValuables = sellerValuables;
		
		// Simulated stock starts equal to the real stock. CalculateCosts resets it to these values
		// and lowers it step by step while pricing an order.
		maxMedicineSimulated = maxMedicine;
		maxValuablesSimulated = maxValuables;
		maxEquipmentSimulated = maxEquipment;
		maxRationsSimulated = maxRations;

		isSimpleTransfer = simpleTransfer;
		// Only trade mode uses the skill multiplier for prices. In transfer mode it is stored as
		// given but nothing is priced.
		if (!simpleTransfer)
		{
			// A multiplier of exactly 0 is treated as unset and replaced by 1.5. OnGUI's
			// thresholds label 1.5 as Fair: it fails the first range test, which needs a value
			// below 1.5, and passes the second.
			sellMultiplier = sellMult == 0 ? 1.5f : sellMult;

		}
		else
		{
			// In transfer mode the left page shows the storage deposit instead of merchant stock.
			// OnGUI reads these deposit counts again on every pass, so the buttons and this
			// display stay in step.
			sellerEquipment = GamePlay.instance.currentDepositEquipment;
			sellerValuables = GamePlay.instance.currentDepositValuables;
			sellerRations = GamePlay.instance.currentDepositRations;
			sellerMedicine = GamePlay.instance.currentDepositMedicine;

			sellMultiplier = sellMult;
		}

		// Starting buy multipliers, priced from the full stock. They drive the supply labels until
		// a CalculateCosts pass or a change of paying resource replaces them.
		valMultiplier = GetMultiplier(Resource.resourceValuables, maxValuablesSimulated, Operation.Buy);
		medlMultiplier = GetMultiplier(Resource.resourceMedicine, maxMedicineSimulated, Operation.Buy);
		equipMultiplier = GetMultiplier(Resource.resourceEquipment, maxEquipmentSimulated, Operation.Buy);
		rationMultiplier = GetMultiplier(Resource.resourceRations, maxRationsSimulated, Operation.Buy);

	}

	// Update is called once per frame
	void Update()
	{
		// Keeps the inherited layout fractions within 0..1 every frame, since OnGUI multiplies
		// Screen.height by heightfromtop to place the window.
		heightpercentage = Mathf.Clamp(heightpercentage, 0f, 1f);
		heightfromtop = Mathf.Clamp(heightfromtop, 0f, 1f);

		// Pricing runs at most once per frame after a change, not on every OnGUI event. The +/-
		// handlers and resource selection set the flag. In transfer mode nothing is priced, so the
		// flag is simply left set.
		if (_calulateNewCost && !isSimpleTransfer)
		{
			CalculateCosts();
			_calulateNewCost = false;
		}
	}


	#region Calculate Costs

	/// <summary>
	/// Method for calculating cost of a proposed transaction
	/// </summary>
	void CalculateCosts()
	{
		// set cost variable to 0 and let it build up.
		// assuming nothing is 0.
		cost = 0;

		// reset maxes.
		maxMedicineSimulated = maxMedicine;
		// The reset is needed because the + handlers in OnGUI and the previous SimulateCosts pass
		// both lower these values. Every pricing pass has to start again from the merchant's real
		// stock.
		maxValuablesSimulated = maxValuables;
		maxEquipmentSimulated = maxEquipment;
		maxRationsSimulated = maxRations;
		
		// adjust the cost per purchase to simulate as each purchase is made.
		int numberOfValuableIncrementsRemaining = (orderedValuables / incrementValuables) + (orderedValuables % incrementValuables == 0 ? 0 : 1);
		// Each count is a ceiling division of the order by its step size. Example: 250 valuables
		// in steps of 100 give 2 + 1 = 3 steps, 200 give exactly 2, and an order of 0 gives none,
		// so that resource adds nothing to cost.
		int numberOfMedicineIncrementsRemaining = (orderedMedicine / incrementMedicine) + (orderedMedicine % incrementMedicine == 0 ? 0 : 1);
		int numberOfRationsIncrementsRemaining = (orderedRations / incrementRations) + (orderedRations % incrementRations == 0 ? 0 : 1);
		int numberOfEquipmentIncrementsRemaining = (orderedEquipment / incrementEquipment) + (orderedEquipment % incrementEquipment == 0 ? 0 : 1);
		
		// simulate decremental increase in cost for multiple purchases, starting with Valuables
		for (int i = 0; i < numberOfValuableIncrementsRemaining; i++)
		{
			// Only the last step can be partial. For 250 valuables the steps priced are 100, 100
			// and then 250 % 100 = 50, and each step lowers the simulated stock the next one is
			// priced against.
			if (orderedValuables % incrementValuables != 0 && i == numberOfValuableIncrementsRemaining - 1)
			{
				// UpdateCost has to run before SimulateCosts. SimulateCosts reads the running cost
				// that already includes this step to raise the paying resource's simulated stock.
				UpdateCost(Resource.resourceValuables, orderedValuables % incrementValuables);
				SimulateCosts(Resource.resourceValuables, orderedValuables % incrementValuables);
			}
			else
			{
				UpdateCost(Resource.resourceValuables, incrementValuables);
				SimulateCosts(Resource.resourceValuables, incrementValuables);
			}
		}
		
		// medicine
		for (int i = 0; i < numberOfMedicineIncrementsRemaining; i++)
		{
			// cost keeps accumulating across all four loops, and SimulateCosts sets the paying
			// resource's simulated stock from that running total. So resources priced later see a
			// larger paying stock in their sell multiplier, and the fixed order (valuables,
			// medicine, rations, equipment) affects the total.
			if (orderedMedicine % incrementMedicine != 0 && i == numberOfMedicineIncrementsRemaining - 1)
			{
				UpdateCost(Resource.resourceMedicine, orderedMedicine % incrementMedicine);
				SimulateCosts(Resource.resourceMedicine, orderedMedicine % incrementMedicine);
			}
			else
			{
				UpdateCost(Resource.resourceMedicine, incrementMedicine);
				SimulateCosts(Resource.resourceMedicine, incrementMedicine);
			}
		}
		
		//rations
		for (int i = 0; i < numberOfRationsIncrementsRemaining; i++)
		{
			// Rations go in steps of 10. Example: 35 ordered rations are priced as 10, 10, 10 and
			// then 5.
			if (orderedRations % incrementRations != 0 && i == numberOfRationsIncrementsRemaining - 1)
			{
				UpdateCost(Resource.resourceRations, orderedRations % incrementRations);
				SimulateCosts(Resource.resourceRations, orderedRations % incrementRations);
			}			
			else
			{
				UpdateCost(Resource.resourceRations, incrementRations);
				SimulateCosts(Resource.resourceRations, incrementRations);
			}
		}
		
		//equipment
		for (int i = 0; i < numberOfEquipmentIncrementsRemaining; i++)
		{
			// With equipment steps of 1, orderedEquipment % incrementEquipment is 0 for every
			// order, so while incrementEquipment stays 1 each unit is priced in the full-step
			// branch below.
			if (orderedEquipment % incrementEquipment != 0 && i == numberOfEquipmentIncrementsRemaining - 1)
			{
				UpdateCost(Resource.resourceEquipment, orderedEquipment % incrementEquipment);
				SimulateCosts(Resource.resourceEquipment, orderedEquipment % incrementEquipment);
			}
			else
			{
				UpdateCost(Resource.resourceEquipment, incrementEquipment);
				SimulateCosts(Resource.resourceEquipment, incrementEquipment);
			}
		}
	}
	#endregion

	#region OnGUI

	/// <summary>
	/// OnGUI method draws the entirety of the TradingGUI
	/// </summary>
	void OnGUI()
	{
		// Both lookups happen on the first pass that finds the field null, and they throw if the
		// OptionsMenu or PlayerInfo object is missing.
		if(_languageHandler == null)
		{
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}
		
		// Uses the shared dialog depth so this window layers like the other dialogs built on
		// DialogGUI.
		GUI.depth = DialogGUI.dialogGUIDepth;
		
		// Cleared at the start of each pass, so DrawTooltip at the end only receives text set
		// during this pass.
		tooltiptext = string.Empty;

		if (_playerInfo == null)
		{
			_playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
		}

		// The ranges overlap, so the first match wins: (1.3, 1.5) is Reasonable, [1.5, 1.6) Fair,
		// [1.6, 1.7) Expensive, 1.7 and above Preposterous, and 1.3 or less Generous. Example:
		// 1.65 fails the first two tests and reads Expensive.
		if (sellMultiplier > 1.3f && sellMultiplier < 1.5f)
		{
			currentPricingTrading = PricingTrading.Reasonable;
		}
		else if (sellMultiplier > 1.4f && sellMultiplier < 1.6f)
		{
			currentPricingTrading = PricingTrading.Fair;
		}
		else if (sellMultiplier > 1.5f && sellMultiplier < 1.7f)
		{
			currentPricingTrading = PricingTrading.Expensive;
		}
		else if (sellMultiplier > 1.6f)
		{
			currentPricingTrading = PricingTrading.Preposterous;
		}
		else
		{
			currentPricingTrading = PricingTrading.Generous;
		}


		// Refreshes the left-page counts on every pass. Trade mode mirrors the merchant's current
		// stock, which Trade changes. Transfer mode mirrors the deposit, which the buttons below
		// can change within this same pass.
		if (!isSimpleTransfer)
		{
			sellerEquipment = maxEquipment;
			sellerMedicine = maxMedicine;
			sellerRations = maxRations;
			sellerValuables = maxValuables;
		}
		else
		{
			sellerEquipment = GamePlay.instance.currentDepositEquipment;
			sellerMedicine = GamePlay.instance.currentDepositMedicine;
			sellerRations = GamePlay.instance.currentDepositRations;
			sellerValuables = GamePlay.instance.currentDepositValuables;
		}


		// DisplayWindow returns the window size used by everything below. Each of the two pages
		// gets half of the width w and the full height h.
		Vector2 dimensions = guidrawer.DisplayWindow(true);
		// w and h of visual window
		int w = (int)dimensions.x;
		int h = (int)dimensions.y;
		
		// w of the left
		int w2 = w / 2;
		// height of actual GUI window
		int h2 = h;
		
		int x1 = Screen.width / 2 - w / 2 + marginleft5;
		int y1Base = (int)(Screen.height * heightfromtop) + texturesize + margintop5;
		int y2 = (int)(Screen.height * heightfromtop) + texturesize + margintop5;
		
		// Left page: merchant stock, or the storage deposit in transfer mode, with the +/-
		// controls for each resource.
		GUI.BeginGroup(new Rect(0, 0, w2, h2));
		
		// The headline reads Storage in transfer mode and Merchant in trade mode, translated on
		// each pass.
		GUIContent headlineMerchantContent = new GUIContent(_languageHandler.ShowTranslation(isSimpleTransfer ? "Storage" : "Merchant"));

		GUI.Label(new Rect(marginleft5, margintop5, headlineStyle.CalcSize(headlineMerchantContent).x, headlineStyle.CalcSize(headlineMerchantContent).y), headlineMerchantContent, headlineStyle);
		int yBase = (int)headlineStyle.CalcSize(headlineMerchantContent).y + topmargin5;
		DrawTrimLine(w2, yBase, TrimBarDirection.Up, 5);
		// yleft is the running vertical cursor for the left page. Each resource block moves it
		// below its minus button by marginResources, then past a trim line.
		int yleft = (int)headlineStyle.CalcSize(headlineMerchantContent).y + trimBottomLeft.height + marginResources + marginleft5;
		
		// draw all buttons that apply for the current market value
		// Valuables
		
		Rect rectbuttonincvaluables = new Rect(w2 - marginleft5 - 32 - marginControlsRight, yleft, buttonSmallSquare.normal.background.width, buttonSmallSquare.normal.background.height);
		// The minus button sits one button height plus marginBetweenControls below the plus
		// button. The midpoint of the pair later centres the icon and the numbers for this row on
		// both pages.
		Rect rectbuttondecvaluables = new Rect(w2 - marginleft5 - 32 - marginControlsRight, yleft + buttonSmallSquare.normal.background.height + marginBetweenControls, buttonSmallSquare.normal.background.width, buttonSmallSquare.normal.background.height);
		
		// The buttons are live unless this is the paying resource in trade mode. In that case both
		// are drawn greyed and presses are ignored, so the paying resource cannot be ordered
		// through these buttons.
		if (resourceToSell != Resource.resourceValuables || isSimpleTransfer == true)
		{
			// Greyed cases: in transfer mode the inventory is empty, and in trade mode the order
			// already equals the merchant's stock. The greyed RepeatButton is still drawn, but its
			// result is discarded.
			if (isSimpleTransfer == true && _playerInfo.resourceValuables == 0)
			{
				GUI.RepeatButton(rectbuttonincvaluables, "+", buttonSmallSquareGreyed);
			}
			else if (isSimpleTransfer == false && orderedValuables == maxValuables)
			{
				GUI.RepeatButton(rectbuttonincvaluables, "+", buttonSmallSquareGreyed);
			}
			else if (GUI.RepeatButton(rectbuttonincvaluables, "+", buttonSmallSquare))
			{
				// RepeatButton reports true on each pass while the button is held. An accumulator
				// of exactly 0 marks the first pass of a press, which gets one immediate step.
				// Later passes only add time until the auto-repeat loop below takes over.
				if (timeStoredValuablesIncrement == 0f)
				{
					if (orderedValuables < sellerValuables && isSimpleTransfer == false)
					{
						if (orderedValuables > 0)
						{
							maxValuablesSimulated -= incrementValuables;
						}
						
						// A full step is taken only if it fits the stock. Otherwise the order is
						// clamped to the stock, with no tap sound. Example: stock 250, order 200,
						// step 100 gives 250, not 300.
						if ((orderedValuables + incrementValuables) <= sellerValuables)
						{
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
							}
							
							orderedValuables += incrementValuables;
						}
						else
						{
							orderedValuables = sellerValuables;
						}
						
						// Marks the order as changed so the next Update reprices it through
						// CalculateCosts.
						_calulateNewCost = true;
					}
					else if (isSimpleTransfer == true && _playerInfo.resourceValuables > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						// In storage mode a step moves from inventory to deposit, at most what the
						// inventory holds. Example: with 54 valuables a step of 100 moves the 54.
						GamePlay.instance.currentDepositValuables += Mathf.Min(incrementValuables, _playerInfo.resourceValuables);
						_playerInfo.resourceValuables = Mathf.Max(0, _playerInfo.resourceValuables - incrementValuables);
						
						// Keeps the displayed deposit count in step with the transfer just made,
						// before it is drawn later in this pass.
						sellerValuables = GamePlay.instance.currentDepositValuables;
					}
				}

				// Adds the last frame's duration once for each pass in which the button reports
				// held. This builds up the hold time that the auto-repeat loop uses.
				timeStoredValuablesIncrement += Time.deltaTime;
			}
			else if (Event.current.type == EventType.Repaint)
			{
				// A repaint pass in which the button is not held ends the press and resets the
				// accumulator, so the next press again starts with one immediate step.
				timeStoredValuablesIncrement = 0f;
			}
			
			// Auto-repeat: each full clickDelayTime of hold time gives one more step. Example with
			// the default 0.25: an accumulator of 0.6 steps twice in trade mode and leaves 0.1. In
			// transfer mode, or once the order is capped, the else branch takes at most one step
			// per pass and breaks.
			while (timeStoredValuablesIncrement > clickDelayTime)
			{
				if (orderedValuables < sellerValuables && isSimpleTransfer == false)
				{
					if (orderedValuables > 0)
					{
						maxValuablesSimulated -= incrementValuables;
					}
					
					if ((orderedValuables + incrementValuables) <= sellerValuables)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						orderedValuables += incrementValuables;
					}
					else
					{
						orderedValuables = sellerValuables;
					}
					
					_calulateNewCost = true;
					timeStoredValuablesIncrement -= clickDelayTime;
				}
				else
				{
					if (isSimpleTransfer == true && _playerInfo.resourceValuables > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						GamePlay.instance.currentDepositValuables += Mathf.Min(incrementValuables, _playerInfo.resourceValuables);
						_playerInfo.resourceValuables = Mathf.Max(0, _playerInfo.resourceValuables - incrementValuables);
						
						sellerValuables = GamePlay.instance.currentDepositValuables;
					}

					timeStoredValuablesIncrement -= clickDelayTime;
					break;
				}
				
			}

			// The minus button is greyed when there is nothing to move back: an empty deposit in
			// transfer mode, or a zero order in trade mode.
			if (isSimpleTransfer == true && GamePlay.instance.currentDepositValuables == 0)
			{
				GUI.RepeatButton(rectbuttondecvaluables, "-", buttonSmallSquareGreyed);
			}
			else if (isSimpleTransfer == false && orderedValuables == 0)
			{
				GUI.RepeatButton(rectbuttondecvaluables, "-", buttonSmallSquareGreyed);
			}
			else if (GUI.RepeatButton(rectbuttondecvaluables, "-", buttonSmallSquare))
			{
				if (timeStoredValuablesDecrement == 0f)
				{
					if (orderedValuables > 0 && isSimpleTransfer == false)
					{
						if (orderedValuables > incrementValuables)
						{
							maxValuablesSimulated += incrementValuables;
						}
						
						// A remainder left by clamping to stock is removed first, so the order
						// snaps back to a multiple of the step. Example: 250 goes to 200, then
						// 100, then 0. The snap step itself plays no sound.
						if (orderedValuables % incrementValuables == 0)
						{
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
							}
							orderedValuables -= incrementValuables;
						}
						else
						{
							orderedValuables -= orderedValuables % incrementValuables;
						}
						
						_calulateNewCost = true;
					}
					else if (isSimpleTransfer == true && GamePlay.instance.currentDepositValuables > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						// Moves back to the inventory at most what the deposit holds. Example:
						// deposit 30, step 100: the inventory gains 30 and the deposit becomes
						// max(0, -70) = 0.
						_playerInfo.resourceValuables += Mathf.Min(incrementValuables, GamePlay.instance.currentDepositValuables);
						GamePlay.instance.currentDepositValuables = Mathf.Max(0, GamePlay.instance.currentDepositValuables - incrementValuables);
						
						sellerValuables = GamePlay.instance.currentDepositValuables;
					}
				}

				timeStoredValuablesDecrement += Time.deltaTime;
			}
			else if (Event.current.type == EventType.Repaint)
			{
				timeStoredValuablesDecrement = 0f;
			}

			// Same auto-repeat pattern as for plus, using the decrement accumulator. In trade mode
			// it stops stepping once the order reaches 0, because the else branch then breaks.
			while (timeStoredValuablesDecrement > clickDelayTime)
			{
				if (orderedValuables > 0 && isSimpleTransfer == false)
				{
					if (orderedValuables > incrementValuables)
					{
						maxValuablesSimulated += incrementValuables;
					}
					
					if (orderedValuables % incrementValuables == 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						orderedValuables -= incrementValuables;
					}
					else
					{
						orderedValuables -= orderedValuables % incrementValuables;
					}
					
					_calulateNewCost = true;
					timeStoredValuablesDecrement -= clickDelayTime;
				}
				else
				{
					if (isSimpleTransfer == true && GamePlay.instance.currentDepositValuables > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						_playerInfo.resourceValuables += Mathf.Min(incrementValuables, GamePlay.instance.currentDepositValuables);
						GamePlay.instance.currentDepositValuables = Mathf.Max(0, GamePlay.instance.currentDepositValuables - incrementValuables);
						
						sellerValuables = GamePlay.instance.currentDepositValuables;
					}
					
					timeStoredValuablesDecrement -= clickDelayTime;
					break;
				}
				
			}
		}
		else
		{
			// Greyed buttons for the paying resource. Whatever RepeatButton returns is ignored.
			if (GUI.RepeatButton(rectbuttonincvaluables, "+", buttonSmallSquareGreyed))
			{
				// do nothing
			}
			
			if (GUI.RepeatButton(rectbuttondecvaluables, "-", buttonSmallSquareGreyed))
			{
				// do nothing
			}
		}
		
		// Vertical midpoint of the plus/minus pair. The icon, the ordered amount and the stock
		// count are centred on it, and the right page reuses it for the same row.
		float y1 = rectbuttonincvaluables.yMin + (rectbuttondecvaluables.yMax - rectbuttonincvaluables.yMin) / 2;
		// Saved for each resource because the right page is drawn after the left group closes and
		// has to line its rows up with these.
		float yMidValuables = y1;
		
		if (isSimpleTransfer == false)
		{
			// The ordered amount appears left of the buttons only in trade mode. Transfer mode has
			// no pending amount, since each step applies at once.
			GUIContent orderedValuablesContent = new GUIContent(orderedValuables.ToString());
			GUI.Label(new Rect(rectbuttonincvaluables.xMin - marginControlsResource - numberLargeStyle.CalcSize(orderedValuablesContent).x, y1 - numberLargeStyle.CalcSize(orderedValuablesContent).y / 2 - 2 * margintop5, numberLargeStyle.CalcSize(orderedValuablesContent).x, numberLargeStyle.CalcSize(orderedValuablesContent).y), orderedValuablesContent, numberLargeStyle);
		}
		
		// y3 is also reused on the right page to place the player's valuables count level with
		// this row.
		int y3 = (int)y1 - iconResourceHeight / 2;
		GUI.DrawTexture(new Rect(marginleft5, y3, iconResourceWidth, iconResourceHeight), iconResourceValuables);
		
		GUIContent csellerValuablesContent = new GUIContent(sellerValuables.ToString());
		int ysupply = y3;
		
		if (isSimpleTransfer == false)
		{
			GUI.Label(new Rect(marginResourceNumbers, ysupply, numberStyle.CalcSize(csellerValuablesContent).x, numberStyle.CalcSize(csellerValuablesContent).y), csellerValuablesContent, numberStyle);
			
			// The thresholds overlap, so the first match wins: above 1.3 is very low supply, (1.1,
			// 1.3] low, (0.8, 1.1] normal, (0.6, 0.8] high, and 0.6 or less very high.
			// valMultiplier was last set from simulated stock, so the label follows the pending
			// order. Example: 1.0 reads NormalSupply with NormalDemand.
			if (valMultiplier > 1.3f)
			{
				currentSupplyValuables = SupplyTrading.VeryLowSupply;
				currentPricingGoodnessValuables = PricingGoodness.VeryHighDemand;
			}
			else if (valMultiplier < 1.4f && valMultiplier > 1.1f)
			{
				currentSupplyValuables = SupplyTrading.LowSupply;
				currentPricingGoodnessValuables = PricingGoodness.HighDemand;
			}
			else if (valMultiplier < 1.2f && valMultiplier > 0.8f)
			{
				currentSupplyValuables = SupplyTrading.NormalSupply;
				currentPricingGoodnessValuables = PricingGoodness.NormalDemand;
			}
			else if (valMultiplier < 0.9f && valMultiplier > 0.6f)
			{
				currentSupplyValuables = SupplyTrading.HighSupply;
				currentPricingGoodnessValuables = PricingGoodness.LowDemand;
			}
			else
			{
				currentSupplyValuables = SupplyTrading.VeryHighSupply;
				currentPricingGoodnessValuables = PricingGoodness.VeryLowDemand;
			}
			
			Color valuablesColor = GUI.color;
			
			int offset = marginResourceNumbers;
			int support = 0;
			
			// Finds the current supply value among the enum members and draws only its translated
			// name, with the text's bottom aligned to the bottom of the icon.
			foreach (SupplyTrading i in System.Enum.GetValues(typeof(SupplyTrading)))
			{
				if (i == currentSupplyValuables)
				{
					string name = LanguageHandler.Instance.ShowTranslation(i.ToString());
					GUI.Label(new Rect(marginResourceNumbers, ysupply + iconResourceHeight - GUIStyleLibrary.Instance.headline16Style.CalcSize(new GUIContent(name)).y, GUIStyleLibrary.Instance.headline16Style.CalcSize(new GUIContent(name)).x, GUIStyleLibrary.Instance.headline16Style.CalcSize(new GUIContent(name)).y), new GUIContent(name), GUIStyleLibrary.Instance.headline16Style);
					support += offset;
					GUI.color = valuablesColor;
					break;
				}
			}
			
			
			yleft = (int)rectbuttondecvaluables.yMax + marginResources;
		}
		else
		{
			// In transfer mode the deposit count is drawn large and centred on the row, with no
			// supply label.
			GUI.Label(new Rect(marginResourceNumbers, y1 - numberLargeStyle.CalcSize(csellerValuablesContent).y / 2, numberLargeStyle.CalcSize(csellerValuablesContent).x, numberLargeStyle.CalcSize(csellerValuablesContent).y), csellerValuablesContent, numberLargeStyle);
			yleft = (int)rectbuttondecvaluables.yMax + marginResources;
		}
		

		int yhrBottomValuables = yleft;
		// Separator under the valuables row. Its y is kept so the right page draws its own
		// separator at the same height.
		DrawTrimLine(w2, yhrBottomValuables, TrimBarDirection.Down, 5);
		yleft += trimBottomLeft.height + margintop5; // set to topmargin5 + bottommargin5 of buttons besides transfer amount
		
		// Rations
		
		Rect rectbuttonincrations = new Rect(w2 - marginleft5 - 32 - marginControlsRight, yleft, buttonSmallSquare.normal.background.width, buttonSmallSquare.normal.background.height);
		Rect rectbuttondecrations = new Rect(w2 - marginleft5 - 32 - marginControlsRight, yleft + buttonSmallSquare.normal.background.height + marginBetweenControls, buttonSmallSquare.normal.background.width, buttonSmallSquare.normal.background.height);
		
		// Same controls as the valuables row, with rations steps of 10 and rations-specific
		// greying and accumulators.
		if (resourceToSell != Resource.resourceRations || isSimpleTransfer == true)
		{
			if (isSimpleTransfer == true && _playerInfo.resourceRations == 0)
			{
				GUI.RepeatButton(rectbuttonincrations, "+", buttonSmallSquareGreyed);
			}
			else if (isSimpleTransfer == false && orderedRations == maxRations)
			{
				GUI.RepeatButton(rectbuttonincrations, "+", buttonSmallSquareGreyed);
			}
			else if (GUI.RepeatButton(rectbuttonincrations, "+", buttonSmallSquare))
			{
				if (timeStoredRationsIncrement == 0f)
				{
					if (orderedRations < sellerRations && isSimpleTransfer == false)
					{
						if (orderedRations > 0)
						{
							maxRationsSimulated -= incrementRations;
						}
						
						// Example: stock 25, order 20, step 10: 30 exceeds 25, so the order is
						// clamped to 25 and the next minus removes 25 % 10 = 5.
						if ((orderedRations + incrementRations) <= sellerRations)
						{
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
							}
							
							orderedRations += incrementRations;
						}
						else
						{
							orderedRations = sellerRations;
						}
						
						_calulateNewCost = true;
					}
					else if (isSimpleTransfer == true && _playerInfo.resourceRations > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						// Example: with 4 rations in the inventory and a step of 10, 4 move to the
						// deposit and the inventory becomes max(0, -6) = 0.
						GamePlay.instance.currentDepositRations += Mathf.Min(incrementRations, _playerInfo.resourceRations);
						_playerInfo.resourceRations = Mathf.Max(0, _playerInfo.resourceRations - incrementRations);
						
						sellerRations = GamePlay.instance.currentDepositRations;
					}
				}

				timeStoredRationsIncrement += Time.deltaTime;
			}
			else if (Event.current.type == EventType.Repaint)
			{
				timeStoredRationsIncrement = 0f;
			}

			// Auto-repeat for rations plus. It subtracts clickDelayTime per step so the leftover
			// hold time carries into the next pass.
			while (timeStoredRationsIncrement > clickDelayTime)
			{
				if (orderedRations < sellerRations && isSimpleTransfer == false)
				{
					if (orderedRations > 0)
					{
						maxRationsSimulated -= incrementRations;
					}
					
					if ((orderedRations + incrementRations) <= sellerRations)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						orderedRations += incrementRations;
					}
					else
					{
						orderedRations = sellerRations;
					}
					
					_calulateNewCost = true;
					timeStoredRationsIncrement -= clickDelayTime;
				}
				else
				{
					if (isSimpleTransfer == true && _playerInfo.resourceRations > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						GamePlay.instance.currentDepositRations += Mathf.Min(incrementRations, _playerInfo.resourceRations);
						_playerInfo.resourceRations = Mathf.Max(0, _playerInfo.resourceRations - incrementRations);
						
						sellerRations = GamePlay.instance.currentDepositRations;
					}

					timeStoredRationsIncrement -= clickDelayTime;
					break;
				}
				
			}

			if (isSimpleTransfer == true && GamePlay.instance.currentDepositRations == 0)
			{
				GUI.RepeatButton(rectbuttondecrations, "-", buttonSmallSquareGreyed);
			}
			else if (isSimpleTransfer == false && orderedRations == 0)
			{
				GUI.RepeatButton(rectbuttondecrations, "-", buttonSmallSquareGreyed);
			}
			else if (GUI.RepeatButton(rectbuttondecrations, "-", buttonSmallSquare))
			{
				if (timeStoredRationsDecrement == 0f)
				{
					if (orderedRations > 0 && isSimpleTransfer == false)
					{
						if (orderedRations > incrementRations)
						{
							maxRationsSimulated += incrementRations;
						}
						
						if (orderedRations % incrementRations == 0)
						{
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
							}
							orderedRations -= incrementRations;
						}
						else
						{
							// Snaps a clamped order back to a multiple of 10 before full steps
							// resume.
							orderedRations -= orderedRations % incrementRations;
						}
						
						_calulateNewCost = true;
					}
					else if (isSimpleTransfer == true && GamePlay.instance.currentDepositRations > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						_playerInfo.resourceRations += Mathf.Min(incrementRations, GamePlay.instance.currentDepositRations);
						GamePlay.instance.currentDepositRations = Mathf.Max(0, GamePlay.instance.currentDepositRations - incrementRations);
						
						sellerRations = GamePlay.instance.currentDepositRations;
					}
				}
				timeStoredRationsDecrement += Time.deltaTime;
			}
			else if (Event.current.type == EventType.Repaint)
			{
				timeStoredRationsDecrement = 0f;
			}

			while (timeStoredRationsDecrement > clickDelayTime)
			{
				if (orderedRations > 0 && isSimpleTransfer == false)
				{
					if (orderedRations > incrementRations)
					{
						maxRationsSimulated += incrementRations;
					}
					
					if (orderedRations % incrementRations == 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						orderedRations -= incrementRations;
					}
					else
					{
						orderedRations -= orderedRations % incrementRations;
					}
					
					_calulateNewCost = true;
					timeStoredRationsDecrement -= clickDelayTime;
				}
				else
				{
					if (isSimpleTransfer == true && GamePlay.instance.currentDepositRations > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						_playerInfo.resourceRations += Mathf.Min(incrementRations, GamePlay.instance.currentDepositRations);
						GamePlay.instance.currentDepositRations = Mathf.Max(0, GamePlay.instance.currentDepositRations - incrementRations);
						
						sellerRations = GamePlay.instance.currentDepositRations;
					}
					
					timeStoredRationsDecrement -= clickDelayTime;
					break;
				}
				
			}
		}
		else
		{
			if (GUI.RepeatButton(rectbuttonincrations, "+", buttonSmallSquareGreyed))
			{
				// do nothing
			}
			
			if (GUI.RepeatButton(rectbuttondecrations, "-", buttonSmallSquareGreyed))
			{
				// do nothing
			}
		}
		
		y1 = rectbuttonincrations.yMin + (rectbuttondecrations.yMax - rectbuttonincrations.yMin) / 2;
		float yMidRations = y1;
		
		if (isSimpleTransfer == false)
		{
			GUIContent orderedRationsContent = new GUIContent(orderedRations.ToString());
			GUI.Label(new Rect(rectbuttonincrations.xMin - marginControlsResource - numberLargeStyle.CalcSize(orderedRationsContent).x, y1 - numberLargeStyle.CalcSize(orderedRationsContent).y / 2 - 2 * margintop5, numberLargeStyle.CalcSize(orderedRationsContent).x, numberLargeStyle.CalcSize(orderedRationsContent).y), orderedRationsContent, numberLargeStyle);
		}
		
		GUI.DrawTexture(new Rect(marginleft5, y1 - iconResourceHeight / 2, iconResourceWidth, iconResourceHeight), iconResourceRations);
		
		GUIContent crationsContent = new GUIContent(sellerRations.ToString());
		
		ysupply = (int)y1 - iconResourceHeight / 2;
		
		if (isSimpleTransfer == false)
		{
			GUI.Label(new Rect(marginResourceNumbers, ysupply, numberStyle.CalcSize(crationsContent).x, numberStyle.CalcSize(crationsContent).y), crationsContent, numberStyle);
			
			// Same overlapping supply thresholds as the valuables row, applied to rationMultiplier
			// as last set by pricing or by a change of paying resource.
			if (rationMultiplier > 1.3f)
			{
				currentSupplyRations = SupplyTrading.VeryLowSupply;
				currentPricingGoodnessRations = PricingGoodness.VeryHighDemand;
			}
			else if (rationMultiplier < 1.4f && rationMultiplier > 1.1f)
			{
				currentSupplyRations = SupplyTrading.LowSupply;
				currentPricingGoodnessRations = PricingGoodness.HighDemand;
			}
			else if (rationMultiplier < 1.2f && rationMultiplier > 0.8f)
			{
				currentSupplyRations = SupplyTrading.NormalSupply;
				currentPricingGoodnessRations = PricingGoodness.NormalDemand;
			}
			else if (rationMultiplier < 0.9f && rationMultiplier > 0.6f)
			{
				currentSupplyRations = SupplyTrading.HighSupply;
				currentPricingGoodnessRations = PricingGoodness.LowDemand;
			}
			else
			{
				currentSupplyRations = SupplyTrading.VeryHighSupply;
				currentPricingGoodnessRations = PricingGoodness.VeryLowDemand;
			}
			
			Color rationsColor = GUI.color;
			
			int offset = (w2 - 2 * marginleft5) / 5;
			int support = marginResourceNumbers;
			
			foreach (SupplyTrading i in System.Enum.GetValues(typeof(SupplyTrading)))
			{
				if (i == currentSupplyRations)
				{
					string name = LanguageHandler.Instance.ShowTranslation(i.ToString());
					GUI.Label(new Rect(support, ysupply + iconResourceHeight - textStyle.CalcSize(new GUIContent(name)).y, textStyle.CalcSize(new GUIContent(name)).x, textStyle.CalcSize(new GUIContent(name)).y), new GUIContent(name), textStyle);
					support += offset;
				}
				GUI.color = rationsColor;
			}
			
			yleft = (int)rectbuttondecrations.yMax + marginResources;
		}
		else
		{
			// Transfer mode shows only the deposit count for rations, centred on the row.
			GUI.Label(new Rect(marginResourceNumbers, y1 - numberLargeStyle.CalcSize(crationsContent).y / 2, numberLargeStyle.CalcSize(crationsContent).x, numberLargeStyle.CalcSize(crationsContent).y), crationsContent, numberLargeStyle);
			yleft = (int)rectbuttondecrations.yMax + marginResources;
		}
		
		int yhrBottomRations = yleft;
		// Rations separator. Its y is reused on the right page so the two pages line up.
		DrawTrimLine(w2, yhrBottomRations, TrimBarDirection.Down, 5);
		yleft += trimBottomLeft.height + margintop5; // set to topmargin5 + bottommargin5 of buttons besides transfer amount
		
		// Medicine
		
		Rect rectbuttonincmedicine = new Rect(w2 - marginleft5 - 32 - marginControlsRight, yleft, buttonSmallSquare.normal.background.width, buttonSmallSquare.normal.background.height);
		Rect rectbuttondecmedicine = new Rect(w2 - marginleft5 - 32 - marginControlsRight, yleft + buttonSmallSquare.normal.background.height + marginBetweenControls, buttonSmallSquare.normal.background.width, buttonSmallSquare.normal.background.height);
		
		// Same controls as the other rows, with medicine steps of 5.
		if (resourceToSell != Resource.resourceMedicine || isSimpleTransfer == true)
		{
			if (isSimpleTransfer == true && _playerInfo.resourceMedicine == 0)
			{
				GUI.RepeatButton(rectbuttonincmedicine, "+", buttonSmallSquareGreyed);
			}
			else if (isSimpleTransfer == false && orderedMedicine == maxMedicine)
			{
				GUI.RepeatButton(rectbuttonincmedicine, "+", buttonSmallSquareGreyed);
			}
			else if (GUI.RepeatButton(rectbuttonincmedicine, "+", buttonSmallSquare))
			{
				if (timeStoredMedicineIncrement == 0f)
				{
					if (orderedMedicine < sellerMedicine && isSimpleTransfer == false)
					{
						if (orderedMedicine > 0)
						{
							maxMedicineSimulated -= incrementMedicine;
						}
						
						// Example: stock 12, order 10, step 5: 15 exceeds 12, so the order is
						// clamped to 12 and the next minus removes 12 % 5 = 2 to reach 10.
						if ((orderedMedicine + incrementMedicine) <= sellerMedicine)
						{
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
							}
							
							orderedMedicine += incrementMedicine;
						}
						else
						{
							orderedMedicine = sellerMedicine;
						}
						
						_calulateNewCost = true;
					}
					else if (isSimpleTransfer == true && _playerInfo.resourceMedicine > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						// Moves at most what the inventory holds. Example: 3 medicine with a step
						// of 5 moves 3 and leaves 0.
						GamePlay.instance.currentDepositMedicine += Mathf.Min(incrementMedicine, _playerInfo.resourceMedicine);
						_playerInfo.resourceMedicine = Mathf.Max(0, _playerInfo.resourceMedicine - incrementMedicine);
						
						sellerMedicine = GamePlay.instance.currentDepositMedicine;
					}
				}

				timeStoredMedicineIncrement += Time.deltaTime;
			}
			else if (Event.current.type == EventType.Repaint)
			{
				timeStoredMedicineIncrement = 0f;
			}

			while (timeStoredMedicineIncrement > clickDelayTime)
			{
				if (orderedMedicine < sellerMedicine && isSimpleTransfer == false)
				{
					if (orderedMedicine > 0)
					{
						maxMedicineSimulated -= incrementMedicine;
					}
					
					if ((orderedMedicine + incrementMedicine) <= sellerMedicine)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						orderedMedicine += incrementMedicine;
					}
					else
					{
						orderedMedicine = sellerMedicine;
					}
					
					_calulateNewCost = true;
					timeStoredMedicineIncrement -= clickDelayTime;
				}
				else
				{
					if (isSimpleTransfer == true && _playerInfo.resourceMedicine > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						GamePlay.instance.currentDepositMedicine += Mathf.Min(incrementMedicine, _playerInfo.resourceMedicine);
						_playerInfo.resourceMedicine = Mathf.Max(0, _playerInfo.resourceMedicine - incrementMedicine);
						
						sellerMedicine = GamePlay.instance.currentDepositMedicine;
					}

					timeStoredMedicineIncrement -= clickDelayTime;
					break;
				}
			}

			if (isSimpleTransfer == true && GamePlay.instance.currentDepositMedicine == 0)
			{
				GUI.RepeatButton(rectbuttondecmedicine, "-", buttonSmallSquareGreyed);
			}
			else if (isSimpleTransfer == false && orderedMedicine == 0)
			{
				GUI.RepeatButton(rectbuttondecmedicine, "-", buttonSmallSquareGreyed);
			}
			else if (GUI.RepeatButton(rectbuttondecmedicine, "-", buttonSmallSquare))
			{
				if (timeStoredMedicineDecrement == 0f)
				{
					if (orderedMedicine > 0 && isSimpleTransfer == false)
					{
						if (orderedMedicine > incrementMedicine)
						{
							maxMedicineSimulated += incrementMedicine;
						}
						
						if (orderedMedicine % incrementMedicine == 0)
						{
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
							}
							orderedMedicine -= incrementMedicine;
						}
						else
						{
							orderedMedicine -= orderedMedicine % incrementMedicine;
						}
						
						_calulateNewCost = true;
					}
					else if (isSimpleTransfer == true && GamePlay.instance.currentDepositMedicine > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						_playerInfo.resourceMedicine += Mathf.Min(incrementMedicine, GamePlay.instance.currentDepositMedicine);
						GamePlay.instance.currentDepositMedicine = Mathf.Max(0, GamePlay.instance.currentDepositMedicine - incrementMedicine);
						
						sellerMedicine = GamePlay.instance.currentDepositMedicine;
					}
				}

				timeStoredMedicineDecrement += Time.deltaTime;
				
			}
			else if (Event.current.type == EventType.Repaint)
			{
				timeStoredMedicineDecrement = 0f;
			}

			// During auto-repeat the tap sound for medicine follows the test of order > step, not
			// the multiple test. So it plays whenever more than one step remains, including a snap
			// from a partial amount.
			while (timeStoredMedicineDecrement > clickDelayTime)
			{
				if (orderedMedicine > 0 && isSimpleTransfer == false)
				{
					if (orderedMedicine > incrementMedicine)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						maxMedicineSimulated += incrementMedicine;
					}
					
					if (orderedMedicine % incrementMedicine == 0)
					{
						orderedMedicine -= incrementMedicine;
					}
					else
					{
						orderedMedicine -= orderedMedicine % incrementMedicine;
					}
					
					_calulateNewCost = true;
					timeStoredMedicineDecrement -= clickDelayTime;
				}
				else
				{
					if (isSimpleTransfer == true && GamePlay.instance.currentDepositMedicine > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						_playerInfo.resourceMedicine += Mathf.Min(incrementMedicine, GamePlay.instance.currentDepositMedicine);
						GamePlay.instance.currentDepositMedicine = Mathf.Max(0, GamePlay.instance.currentDepositMedicine - incrementMedicine);
						
						sellerMedicine = GamePlay.instance.currentDepositMedicine;
					}

					timeStoredMedicineDecrement -= clickDelayTime;
					break;
				}
			}
		}
		else
		{
			if (GUI.RepeatButton(rectbuttonincmedicine, "+", buttonSmallSquareGreyed))
			{
				// do nothing
			}
			
			if (GUI.RepeatButton(rectbuttondecmedicine, "-", buttonSmallSquareGreyed))
			{
				// do nothing
			}
		}
		
		y1 = rectbuttonincmedicine.yMin + (rectbuttondecmedicine.yMax - rectbuttonincmedicine.yMin) / 2;
		float yMidMedicine = y1;
		
		if (isSimpleTransfer == false)
		{
			GUIContent orderedMedicineContent = new GUIContent(orderedMedicine.ToString());
			GUI.Label(new Rect(rectbuttonincmedicine.xMin - marginControlsResource - numberLargeStyle.CalcSize(orderedMedicineContent).x, y1 - numberLargeStyle.CalcSize(orderedMedicineContent).y / 2 - 2 * margintop5, numberLargeStyle.CalcSize(orderedMedicineContent).x, numberLargeStyle.CalcSize(orderedMedicineContent).y), orderedMedicineContent, numberLargeStyle);
		}
		
		GUI.DrawTexture(new Rect(marginleft5, y1 - iconResourceHeight / 2, iconResourceWidth, iconResourceHeight), iconResourceMedicine);
		
		
		GUIContent cmedicineContent = new GUIContent(sellerMedicine.ToString());
		
		ysupply = (int)y1 - iconResourceHeight / 2;
		
		if (isSimpleTransfer == false)
		{
			GUI.Label(new Rect(marginResourceNumbers, ysupply, numberStyle.CalcSize(cmedicineContent).x, numberStyle.CalcSize(cmedicineContent).y), cmedicineContent, numberStyle);
			
			// Same overlapping supply thresholds as the other rows, applied to medlMultiplier.
			if (medlMultiplier > 1.3f)
			{
				currentSupplyMedicine = SupplyTrading.VeryLowSupply;
				currentPricingGoodnessMedicine = PricingGoodness.VeryHighDemand;
			}
			else if (medlMultiplier < 1.4f && medlMultiplier > 1.1f)
			{
				currentSupplyMedicine = SupplyTrading.LowSupply;
				currentPricingGoodnessMedicine = PricingGoodness.HighDemand;
			}
			else if (medlMultiplier < 1.2f && medlMultiplier > 0.8f)
			{
				currentSupplyMedicine = SupplyTrading.NormalSupply;
				currentPricingGoodnessMedicine = PricingGoodness.NormalDemand;
			}
			else if (medlMultiplier < 0.9f && medlMultiplier > 0.6f)
			{
				currentSupplyMedicine = SupplyTrading.HighSupply;
				currentPricingGoodnessMedicine = PricingGoodness.LowDemand;
			}
			else
			{
				currentSupplyMedicine = SupplyTrading.VeryHighSupply;
				currentPricingGoodnessMedicine = PricingGoodness.VeryLowDemand;
			}
			
			Color medicineColor = GUI.color;
			
			int offset = (w2 - 2 * marginleft5) / 5;
			int support = 0;
			
			foreach (SupplyTrading i in System.Enum.GetValues(typeof(SupplyTrading)))
			{
				if (i == currentSupplyMedicine)
				{
					string name = _languageHandler.ShowTranslation(i.ToString());
					GUI.Label(new Rect(marginResourceNumbers, ysupply + iconResourceHeight - textStyle.CalcSize(new GUIContent(name)).y, textStyle.CalcSize(new GUIContent(name)).x, textStyle.CalcSize(new GUIContent(name)).y), new GUIContent(name), textStyle);
					support += offset;
				}
				GUI.color = medicineColor;
			}
			
			yleft = (int)rectbuttondecmedicine.yMax + marginResources;
		}
		else
		{
			GUI.Label(new Rect(marginResourceNumbers, y1 - numberLargeStyle.CalcSize(cmedicineContent).y / 2, numberLargeStyle.CalcSize(cmedicineContent).x, numberLargeStyle.CalcSize(cmedicineContent).y), cmedicineContent, numberLargeStyle);
			
			yleft = (int)rectbuttondecmedicine.yMax + marginResources;
		}
		
		int yhrBottomMedicine = yleft;
		// Medicine separator. Its y is reused on the right page so the two pages line up.
		DrawTrimLine(w2, yhrBottomMedicine, TrimBarDirection.Down, 5);
		yleft += trimBottomLeft.height + margintop5; // set to topmargin5 + bottommargin5 of buttons besides transfer amount
		
		// Equipment
		
		Rect rectbuttonincequipment = new Rect(w2 - marginleft5 - 32 - marginControlsRight, yleft, buttonSmallSquare.normal.background.width, buttonSmallSquare.normal.background.height);
		Rect rectbuttondecequipment = new Rect(w2 - marginleft5 - 32 - marginControlsRight, yleft + buttonSmallSquare.normal.background.height + marginBetweenControls, buttonSmallSquare.normal.background.width, buttonSmallSquare.normal.background.height);
		
		// Same controls as the other rows. Equipment steps are 1, so clamping to stock never
		// leaves a remainder and each step moves a single unit.
		if (resourceToSell != Resource.resourceEquipment || isSimpleTransfer == true)
		{
			if (isSimpleTransfer == true && _playerInfo.resourceEquipment == 0)
			{
				GUI.RepeatButton(rectbuttonincequipment, "+", buttonSmallSquareGreyed);
			}
			else if (isSimpleTransfer == false && orderedEquipment == maxEquipment)
			{
				GUI.RepeatButton(rectbuttonincequipment, "+", buttonSmallSquareGreyed);
			}
			else if (GUI.RepeatButton(rectbuttonincequipment, "+", buttonSmallSquare))
			{
				if (timeStoredEquipmentIncrement == 0f)
				{
					if (orderedEquipment < sellerEquipment && isSimpleTransfer == false)
					{
						if (orderedEquipment > 0)
						{
							maxEquipmentSimulated -= incrementEquipment;
						}
						
						if ((orderedEquipment + incrementEquipment) <= sellerEquipment)
						{
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
							}
							
							orderedEquipment += incrementEquipment;
						}
						else
						{
							orderedEquipment = sellerEquipment;
						}
						
						_calulateNewCost = true;
					}
					else if (isSimpleTransfer == true && _playerInfo.resourceEquipment > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						// Example: with 1 equipment in the inventory, one step moves it and leaves
						// 0, which greys the plus button on the next pass.
						GamePlay.instance.currentDepositEquipment += Mathf.Min(incrementEquipment, _playerInfo.resourceEquipment);
						_playerInfo.resourceEquipment = Mathf.Max(0, _playerInfo.resourceEquipment - incrementEquipment);
						
						sellerEquipment = GamePlay.instance.currentDepositEquipment;
					}
				}

				timeStoredEquipmentIncrement += Time.deltaTime;
			} 
			else if (Event.current.type == EventType.Repaint)
			{
				timeStoredEquipmentIncrement = 0f;
			}

			while (timeStoredEquipmentIncrement > clickDelayTime)
			{
				if (orderedEquipment < sellerEquipment && isSimpleTransfer == false)
				{
					
					if (orderedEquipment > 0)
					{
						maxEquipmentSimulated -= incrementEquipment;
					}
					
					if ((orderedEquipment + incrementEquipment) <= sellerEquipment)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						orderedEquipment += incrementEquipment;
					}
					else
					{
						orderedEquipment = sellerEquipment;
					}
					
					_calulateNewCost = true;
					timeStoredEquipmentIncrement -= clickDelayTime;
				}
				else
				{
					if (isSimpleTransfer == true && _playerInfo.resourceEquipment > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						GamePlay.instance.currentDepositEquipment += Mathf.Min(incrementEquipment, _playerInfo.resourceEquipment);
						_playerInfo.resourceEquipment = Mathf.Max(0, _playerInfo.resourceEquipment - incrementEquipment);
						
						sellerEquipment = GamePlay.instance.currentDepositEquipment;
					}

					timeStoredEquipmentIncrement -= clickDelayTime;
					break;
				}
			}

			if (isSimpleTransfer == true && GamePlay.instance.currentDepositEquipment == 0)
			{
				GUI.RepeatButton(rectbuttondecequipment, "-", buttonSmallSquareGreyed);
			}
			else if (isSimpleTransfer == false && orderedEquipment == 0)
			{
				GUI.RepeatButton(rectbuttondecequipment, "-", buttonSmallSquareGreyed);
			}
			else if (GUI.RepeatButton(rectbuttondecequipment, "-", buttonSmallSquare))
			{
				if (timeStoredEquipmentDecrement == 0f)
				{
					if (orderedEquipment > 0 && isSimpleTransfer == false)
					{
						if (orderedEquipment > incrementEquipment)
						{
							maxEquipmentSimulated += incrementEquipment;
						}
						
						if (orderedEquipment % incrementEquipment == 0)
						{
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
							}
							orderedEquipment -= incrementEquipment;
						}
						else
						{
							orderedEquipment -= orderedEquipment % incrementEquipment;
						}
						
						_calulateNewCost = true;
					}
					else if (isSimpleTransfer == true && GamePlay.instance.currentDepositEquipment > 0)
					{	
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						_playerInfo.resourceEquipment += Mathf.Min(incrementEquipment, GamePlay.instance.currentDepositEquipment);
						GamePlay.instance.currentDepositEquipment = Mathf.Max(0, GamePlay.instance.currentDepositEquipment - incrementEquipment);
						
						sellerEquipment = GamePlay.instance.currentDepositEquipment;
					}
				}

				timeStoredEquipmentDecrement += Time.deltaTime;
			} 
			else if (Event.current.type == EventType.Repaint)
			{
				timeStoredEquipmentDecrement = 0f;
			}

			while (timeStoredEquipmentDecrement > clickDelayTime)
			{
				if (orderedEquipment > 0 && isSimpleTransfer == false)
				{
					if (orderedEquipment > incrementEquipment)
					{
						maxEquipmentSimulated += incrementEquipment;
					}
					
					if (orderedEquipment % incrementEquipment == 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						orderedEquipment -= incrementEquipment;
					}
					else
					{
						orderedEquipment -= orderedEquipment % incrementEquipment;
					}
					
					_calulateNewCost = true;
					timeStoredEquipmentDecrement -= clickDelayTime;
				}
				else
				{
					if (isSimpleTransfer == true && GamePlay.instance.currentDepositEquipment > 0)
					{
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						
						_playerInfo.resourceEquipment += Mathf.Min(incrementEquipment, GamePlay.instance.currentDepositEquipment);
						GamePlay.instance.currentDepositEquipment = Mathf.Max(0, GamePlay.instance.currentDepositEquipment - incrementEquipment);
						
						sellerEquipment = GamePlay.instance.currentDepositEquipment;
					}

					timeStoredEquipmentDecrement -= clickDelayTime;
					break;
				}
			}
		}
		else
		{
			if (GUI.RepeatButton(rectbuttonincequipment, "+", buttonSmallSquareGreyed))
			{
				// do nothing
			}
			
			if (GUI.RepeatButton(rectbuttondecequipment, "-", buttonSmallSquareGreyed))
			{
				// do nothing
			}
		}
		
		y1 = rectbuttonincequipment.yMin + (rectbuttondecequipment.yMax - rectbuttonincequipment.yMin) / 2;
		float yMidEquipment = y1;
		
		if (isSimpleTransfer == false)
		{
			GUIContent orderedEquipmentContent = new GUIContent(orderedEquipment.ToString());
			GUI.Label(new Rect(rectbuttonincequipment.xMin - marginControlsResource - numberLargeStyle.CalcSize(orderedEquipmentContent).x, y1 - numberLargeStyle.CalcSize(orderedEquipmentContent).y / 2 - 2 * margintop5, numberLargeStyle.CalcSize(orderedEquipmentContent).x, numberLargeStyle.CalcSize(orderedEquipmentContent).y), orderedEquipmentContent, numberLargeStyle);
		}
		
		GUI.DrawTexture(new Rect(marginleft5, y1 - iconResourceHeight / 2, iconResourceWidth, iconResourceHeight), iconResourceEquipment);
		
		GUIContent cequipmentContent = new GUIContent(sellerEquipment.ToString());
		
		ysupply = (int)y1 - iconResourceHeight / 2;
		
		if (isSimpleTransfer == false)
		{
			GUI.Label(new Rect(marginResourceNumbers, ysupply, numberStyle.CalcSize(cequipmentContent).x, numberStyle.CalcSize(cequipmentContent).y), cequipmentContent, numberStyle);
			
			// Same overlapping supply thresholds as the other rows, applied to equipMultiplier.
			if (equipMultiplier > 1.3f)
			{
				currentSupplyEquipment = SupplyTrading.VeryLowSupply;
				currentPricingGoodnessEquipment = PricingGoodness.VeryHighDemand;
			}
			else if (equipMultiplier < 1.4f && equipMultiplier > 1.1f)
			{
				currentSupplyEquipment = SupplyTrading.LowSupply;
				currentPricingGoodnessEquipment = PricingGoodness.HighDemand;
			}
			else if (equipMultiplier < 1.2f && equipMultiplier > 0.8f)
			{
				currentSupplyEquipment = SupplyTrading.NormalSupply;
				currentPricingGoodnessEquipment = PricingGoodness.NormalDemand;
			}
			else if (equipMultiplier < 0.9f && equipMultiplier > 0.6f)
			{
				currentSupplyEquipment = SupplyTrading.HighSupply;
				currentPricingGoodnessEquipment = PricingGoodness.LowDemand;
			}
			else
			{
				currentSupplyEquipment = SupplyTrading.VeryHighSupply;
				currentPricingGoodnessEquipment = PricingGoodness.VeryLowDemand;
			}

			Color equipmentColor = GUI.color;
			
			int offset = (w2 - 2 * marginleft5) / 5;
			int support = 0;
			
			foreach (SupplyTrading i in System.Enum.GetValues(typeof(SupplyTrading)))
			{
				if (i == currentSupplyEquipment)
				{
					string name = _languageHandler.ShowTranslation(i.ToString());
					GUI.Label(new Rect(marginResourceNumbers, ysupply + iconResourceHeight - textStyle.CalcSize(new GUIContent(name)).y, textStyle.CalcSize(new GUIContent(name)).x, textStyle.CalcSize(new GUIContent(name)).y), new GUIContent(name), textStyle);
					support += offset;
				}
				GUI.color = equipmentColor;
			}
			
			yleft = (int)rectbuttondecequipment.yMax + marginResources;
		}
		else
		{
			GUI.Label(new Rect(marginResourceNumbers, y1 - numberLargeStyle.CalcSize(cequipmentContent).y / 2, numberLargeStyle.CalcSize(cequipmentContent).x, numberLargeStyle.CalcSize(cequipmentContent).y), cequipmentContent, numberLargeStyle);
			yleft = (int)rectbuttondecequipment.yMax + marginResources;
		}
		
		int yhrBottomEquipment = yleft;
		// Equipment separator. Its y also anchors the price line on the left page and the demand
		// line on the right page.
		DrawTrimLine(w2, yhrBottomEquipment, TrimBarDirection.Down, 5);
		yleft += trimBottomLeft.height + margintop5; // set to topmargin5 + bottommargin5 of buttons besides transfer amount
		
		// Translated name of the paying resource, drawn after the cost at the bottom of the right
		// page.
		string resourcename = string.Empty;
		
		switch (resourceToSell)
		{
		case Resource.resourceEquipment:
			resourcename = _languageHandler.ShowTranslation("Equipment");
			break;
		case Resource.resourceMedicine:
			resourcename = _languageHandler.ShowTranslation("Medicine");
			break;
		case Resource.resourceRations:
			resourcename = _languageHandler.ShowTranslation("Rations");
			break;
		case Resource.resourceValuables:
			resourcename = _languageHandler.ShowTranslation("Valuables");
			break;
		}

		// The merchant price line and the Trade button exist only in trade mode.
		if (!isSimpleTransfer)
		{
			GUIContent merchantHasContent = new GUIContent(_languageHandler.ShowTranslation("This merchant has "));
			// Placed one text height plus two margins below the equipment separator, that is,
			// below the last resource row.
			Rect labelThisMerchantHas = new Rect(marginleft5, yhrBottomEquipment + 2 * margintop5 + textStyle.CalcSize(merchantHasContent).y, textStyle.CalcSize(merchantHasContent).x, textStyle.CalcSize(merchantHasContent).y);
			GUI.Label(labelThisMerchantHas, merchantHasContent, textStyle);

			Color priceConsideringColor = GUI.color;

			// Draws only the current price label: red for Expensive or Preposterous, yellow for
			// Fair, green for Generous or Reasonable. GUI.color is restored after the loop so
			// later labels keep their normal colour.
			foreach (PricingTrading i in System.Enum.GetValues(typeof(PricingTrading)))
			{
				if (i == currentPricingTrading)
				{
					GUIContent noun = new GUIContent(_languageHandler.ShowTranslation(i.ToString()));

					switch(i)
					{
					case PricingTrading.Expensive:
					case PricingTrading.Preposterous:
						GUI.color = GUIStyleLibrary.Instance.TextColorRed;
						break;
					case PricingTrading.Fair:
						GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
						break;
					case PricingTrading.Generous:
					case PricingTrading.Reasonable:
						GUI.color = GUIStyleLibrary.Instance.TextColorGreen;
						break;
					}

					GUI.Label(new Rect(labelThisMerchantHas.xMax + marginleft5, labelThisMerchantHas.y, textStyle.CalcSize(noun).x, textStyle.CalcSize(noun).y), noun, textStyle);

					break;
				}
			}
			GUI.color = priceConsideringColor;

			int hr = w2;
			int yhrTop = (int)labelThisMerchantHas.yMax + margintop5;
			// The separator sits one headline14 line height below the price label, measured with a
			// short sample string.
			DrawTrimLine(hr, yhrTop + (int)GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent("TT")).y, TrimBarDirection.Down, 5);

			#region Draw Resource Trading Button
			// Trade is greyed and does nothing while the running cost is more than the player
			// holds of the paying resource. UpdateCost sets this flag when it prices.
			if (costExceedsSelectedResource)
			{
				if (GUI.Button(new Rect(w2 / 2 - GUIStyleLibrary.Instance.buttonTradeGreyedStyle.normal.background.width / 2, h - bottomInfoBar / 2 - GUIStyleLibrary.Instance.buttonTradeGreyedStyle.normal.background.height / 2, GUIStyleLibrary.Instance.buttonTradeGreyedStyle.normal.background.width, GUIStyleLibrary.Instance.buttonTradeGreyedStyle.normal.background.height), (_languageHandler.ShowTranslation("Trade")), GUIStyleLibrary.Instance.buttonTradeGreyedStyle))
				{
					// do nothing
				}
			}
			else if (GUI.Button(new Rect(w2 / 2 - GUIStyleLibrary.Instance.buttonTradeStyle.normal.background.width / 2, h - bottomInfoBar / 2 - GUIStyleLibrary.Instance.buttonTradeStyle.normal.background.height / 2, GUIStyleLibrary.Instance.buttonTradeStyle.normal.background.width, GUIStyleLibrary.Instance.buttonTradeStyle.normal.background.height), _languageHandler.ShowTranslation("Trade"), GUIStyleLibrary.Instance.buttonTradeStyle))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTrade);
				}
				// Payment moves from the player to the merchant before the goods do. cost is
				// already counted in units of the paying resource. Example: a cost of 150 paid in
				// valuables lowers the player's valuables by 150 and raises the merchant's by 150.
				switch (resourceToSell)
				{
				case Resource.resourceValuables:
					maxValuables += cost;
					_playerInfo.resourceValuables -= cost;
					break;
				case Resource.resourceRations:
					maxRations += cost;
					_playerInfo.resourceRations -= cost;
					break;
				case Resource.resourceMedicine:
					maxMedicine += cost;
					_playerInfo.resourceMedicine -= cost;
					break;
				case Resource.resourceEquipment:
					maxEquipment += cost;
					_playerInfo.resourceEquipment -= cost;
					break;
				}
				
				// GetPurchasedItems subtracts the orders from the merchant stock and adds them to
				// the player, so it has to run before the orders are zeroed below.
				GetPurchasedItems();
				
				orderedEquipment = 0;
				orderedMedicine = 0;
				orderedRations = 0;
				orderedValuables = 0;
				
				// Keeps the Cost line at 0 after the trade. CalculateCosts also starts from 0
				// whenever it next runs.
				cost = 0;
				
				// Records the current market as visited after a completed trade. The three tags
				// compared below are stored under one shared entry instead of their own, and
				// neither kind of entry is added twice.
				if (!GamePlay.instance.tradingvillageVisited.Contains(GamePlay.instance.CurrentMarketTag))
				{
					if (GamePlay.instance.CurrentMarketTag == "Amazons01" || GamePlay.instance.CurrentMarketTag == "Amazons02" || GamePlay.instance.CurrentMarketTag == "Amazons03")
					{
						if (!GamePlay.instance.tradingvillageVisited.Contains("Amazons"))
						{
							GamePlay.instance.tradingvillageVisited.Add("Amazons");
						}
					}
					else
					{
						GamePlay.instance.tradingvillageVisited.Add(GamePlay.instance.CurrentMarketTag);
					}
				}
			}
			#endregion
		}
		
		// Right page: the player's inventory, offset by rightPageLeftOffset. Its rows double as
		// the selector for the paying resource and line up with the left page's rows.
		GUI.EndGroup();
		// right half
		GUI.BeginGroup(new Rect(w2 + rightPageLeftOffset, 0, w2 - rightPageLeftOffset, h));
		
		// The headline reads Inventory in transfer mode and Caravan in trade mode.
		GUIContent headlineCaravanContent = new GUIContent(_languageHandler.ShowTranslation(isSimpleTransfer ? "Inventory" : "Caravan"));
		GUI.Label(new Rect(marginleft5, margintop5, headlineStyle.CalcSize(headlineCaravanContent).x, headlineStyle.CalcSize(headlineCaravanContent).y), headlineCaravanContent, headlineStyle);
		yBase = (int)headlineStyle.CalcSize(headlineCaravanContent).y + topmargin5;
		
		DrawTrimLine(w2, yBase, TrimBarDirection.Up, 5);
		
		//the headlineCaravan is the same size as the textstyle so since we're drawing it, we can utilize it.
		yleft = (int)textStyle.CalcSize(headlineCaravanContent).y + trimBottomLeft.height + marginResources; 
		
		// Width of the widest of the four translated resource names, measured in textStyle.
		int parameterleft = 0;
		
		parameterleft = (int)textStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Equipment"))).x;
		
		if(parameterleft < textStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Medicine"))).x)
		{
			parameterleft = (int) textStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Medicine"))).x;
		}
		
		if(parameterleft < textStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Rations"))).x)
		{
			parameterleft = (int) textStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Rations"))).x;
		}
		
		if(parameterleft < textStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Valuables"))).x)
		{
			parameterleft = (int) textStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Valuables"))).x;
		}
		
		// Right edge used to right-align the player's counts and the resource names.
		int resourcesWidth = w2 - rightPageLeftOffset - marginleft5;

		// Valuables
		Rect rectResourceSelect = new Rect(marginleft5, yMidValuables - textureSellHighlight.height / 2 - 2 * marginleft5, textureSellHighlight.width + buttonResourceContainer.width, textureSellHighlight.height + 4 * marginleft5);

		// Hover highlight for a row that is not the paying resource, trade mode only. The click
		// area covers the highlight plus the container width and reaches 2 * marginleft5 above and
		// below the highlight.
		if (resourceToSell != Resource.resourceValuables && !isSimpleTransfer && rectResourceSelect.Contains(Event.current.mousePosition))
		{
			GUI.DrawTexture(new Rect(marginleft5 + buttonResourceContainer.width, 
				yMidValuables - textureSellHighlight.height / 2, 
				textureSellHighlight.width,
				textureSellHighlight.height), textureSellDarkHighlight);
		}

		// Full highlight marks the resource currently used to pay.
		if (resourceToSell == Resource.resourceValuables && !isSimpleTransfer)
		{
			GUI.DrawTexture(new Rect(marginleft5 + buttonResourceContainer.width, 
				yMidValuables - textureSellHighlight.height / 2, 
				textureSellHighlight.width,
				textureSellHighlight.height), textureSellHighlight);
		}

		GUI.DrawTexture(new Rect(marginleft5, yMidValuables - iconResourceValuables.height / 2, iconResourceValuables.width, iconResourceValuables.height), iconResourceValuables);

		// The demand text is only measured here, so the resource name sits on the same baseline as
		// the icon's bottom edge.
		GUIContent cdemandContent = new GUIContent(_languageHandler.ShowTranslation(currentPricingGoodnessValuables.ToString()));
		int yResourceName = (int)(yMidValuables + iconResourceValuables.height / 2 - textStyle.CalcSize(cdemandContent).y);

		// toggle button for player selection of which resource to trade
		if (!isSimpleTransfer && rectResourceSelect.Contains(Event.current.mousePosition) && Event.current.type == EventType.MouseDown)
		{
			// Selecting a paying resource clears that resource's own order, since it cannot be
			// bought and paid with at once. It then recomputes all four buy multipliers from stock
			// minus current orders and flags a reprice. Example: 500 rations in stock with 30
			// ordered gives GetMultiplier(rations, 470, Buy).
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}
			resourceToSell = Resource.resourceValuables;

			orderedValuables = 0;

			valMultiplier = GetMultiplier(Resource.resourceValuables, maxValuables - orderedValuables, Operation.Buy);
			medlMultiplier = GetMultiplier(Resource.resourceMedicine, maxMedicine - orderedMedicine, Operation.Buy);
			equipMultiplier = GetMultiplier(Resource.resourceEquipment, maxEquipment - orderedEquipment, Operation.Buy);
			rationMultiplier = GetMultiplier(Resource.resourceRations, maxRations - orderedRations, Operation.Buy);
			_calulateNewCost = true;
		}

		// The player's valuables count uses y3 from the left page. The other rows compute their
		// position from their own saved midpoint.
		GUIContent cvaluablesPlayerContent = new GUIContent(_playerInfo.resourceValuables.ToString());

		// number and name for valuables
		GUI.Label(
				new Rect(resourcesWidth + marginleft5 - numberLargeStyle.CalcSize(cvaluablesPlayerContent).x,
				 		y3 - 2 * margintop5,
				 		numberLargeStyle.CalcSize(cvaluablesPlayerContent).x,
				 		numberLargeStyle.CalcSize(cvaluablesPlayerContent).y),
				cvaluablesPlayerContent,
				numberLargeStyle);

		GUIContent valuablesNameContent = new GUIContent(_languageHandler.ShowTranslation("Valuables"));
		GUI.Label(new Rect(resourcesWidth - textStyle.CalcSize(valuablesNameContent).x,
				yResourceName,
				textStyle.CalcSize(valuablesNameContent).x,
				textStyle.CalcSize(valuablesNameContent).y),
			valuablesNameContent,
			textStyle);

		// Separators reuse the y values saved on the left page so the rows line up across both
		// pages.
		DrawTrimLine(w2, yhrBottomValuables, TrimBarDirection.Down, 5);

		// Rations
		rectResourceSelect = new Rect(marginleft5, yMidRations - textureSellHighlight.height / 2 - 2 * marginleft5, textureSellHighlight.width + buttonResourceContainer.width, textureSellHighlight.height + 4 * marginleft5);

		if (resourceToSell != Resource.resourceRations && !isSimpleTransfer && rectResourceSelect.Contains(Event.current.mousePosition))
		{
			GUI.DrawTexture(new Rect(marginleft5 + buttonResourceContainer.width, 
				yMidRations - textureSellHighlight.height / 2, 
				textureSellHighlight.width,
				textureSellHighlight.height), textureSellDarkHighlight);
		}

		if (resourceToSell == Resource.resourceRations && !isSimpleTransfer)
		{
			GUI.DrawTexture(new Rect(marginleft5 + buttonResourceContainer.width, 
				yMidRations - textureSellHighlight.height / 2, 
				textureSellHighlight.width,
				textureSellHighlight.height), textureSellHighlight);
		}

		GUI.DrawTexture(new Rect(marginleft5, yMidRations - iconResourceRations.height / 2, iconResourceRations.width, iconResourceRations.height), iconResourceRations);

		// toggle button for player selection of which resource to trade
		if (!isSimpleTransfer && rectResourceSelect.Contains(Event.current.mousePosition) && Event.current.type == EventType.MouseDown)
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}
			// A mouse-down inside the rations row makes rations the paying resource, even if it
			// was already selected. The reprice is flagged either way.
			resourceToSell = Resource.resourceRations;

			orderedRations = 0;

			valMultiplier = GetMultiplier(Resource.resourceValuables, maxValuables - orderedValuables, Operation.Buy);
			medlMultiplier = GetMultiplier(Resource.resourceMedicine, maxMedicine - orderedMedicine, Operation.Buy);
			equipMultiplier = GetMultiplier(Resource.resourceEquipment, maxEquipment - orderedEquipment, Operation.Buy);
			rationMultiplier = GetMultiplier(Resource.resourceRations, maxRations - orderedRations, Operation.Buy);
			_calulateNewCost = true;
		}

		cdemandContent = new GUIContent(_languageHandler.ShowTranslation(currentPricingGoodnessRations.ToString()));
		yResourceName = (int)(yMidRations + iconResourceRations.height / 2 - textStyle.CalcSize(cdemandContent).y);

		GUIContent crationsPlayerContent = new GUIContent(_playerInfo.resourceRations.ToString());

		// number and name for Rations
		GUI.Label(new Rect(resourcesWidth - marginleft5 - numberLargeStyle.CalcSize(crationsPlayerContent).x,
				(int)yMidRations - iconResourceHeight / 2 - 2 * margintop5,
				numberLargeStyle.CalcSize(crationsPlayerContent).x,
				numberLargeStyle.CalcSize(crationsPlayerContent).y),
			crationsPlayerContent,
			numberLargeStyle);

		GUIContent rationsNameContent = new GUIContent(_languageHandler.ShowTranslation("Rations"));
		GUI.Label(new Rect(resourcesWidth - textStyle.CalcSize(rationsNameContent).x,
				yResourceName,
				textStyle.CalcSize(rationsNameContent).x,
				textStyle.CalcSize(rationsNameContent).y),
			rationsNameContent,
			textStyle);

		DrawTrimLine(w2, yhrBottomRations, TrimBarDirection.Down, 5);

		// Medicine
		rectResourceSelect = new Rect(marginleft5, yMidMedicine - textureSellHighlight.height / 2 - 2 * marginleft5, textureSellHighlight.width + buttonResourceContainer.width, textureSellHighlight.height + 4 * marginleft5);

		if (resourceToSell != Resource.resourceMedicine && !isSimpleTransfer && rectResourceSelect.Contains(Event.current.mousePosition))
		{
			GUI.DrawTexture(new Rect(marginleft5 + buttonResourceContainer.width, 
				yMidMedicine - textureSellHighlight.height / 2, 
				textureSellHighlight.width,
				textureSellHighlight.height), textureSellDarkHighlight);
		}

		if (resourceToSell == Resource.resourceMedicine && !isSimpleTransfer)
		{
			GUI.DrawTexture(new Rect(marginleft5 + buttonResourceContainer.width, 
				yMidMedicine - textureSellHighlight.height / 2, 
				textureSellHighlight.width,
				textureSellHighlight.height), textureSellHighlight);
		}

		GUI.DrawTexture(new Rect(marginleft5, yMidMedicine - iconResourceMedicine.height / 2, iconResourceMedicine.width, iconResourceMedicine.height), iconResourceMedicine);

		// toggle button for player selection of which resource to trade
		if (!isSimpleTransfer && rectResourceSelect.Contains(Event.current.mousePosition) && Event.current.type == EventType.MouseDown)
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}
			// The same selection rule for medicine. Its order is zeroed before the multipliers are
			// recomputed, so its own buy multiplier sees the full stock.
			resourceToSell = Resource.resourceMedicine;

			orderedMedicine = 0;

			valMultiplier = GetMultiplier(Resource.resourceValuables, maxValuables - orderedValuables, Operation.Buy);
			medlMultiplier = GetMultiplier(Resource.resourceMedicine, maxMedicine - orderedMedicine, Operation.Buy);
			equipMultiplier = GetMultiplier(Resource.resourceEquipment, maxEquipment - orderedEquipment, Operation.Buy);
			rationMultiplier = GetMultiplier(Resource.resourceRations, maxRations - orderedRations, Operation.Buy);
			_calulateNewCost = true;
		}

		cdemandContent = new GUIContent(_languageHandler.ShowTranslation(currentPricingGoodnessMedicine.ToString()));
		yResourceName = (int)(yMidMedicine + iconResourceRations.height / 2 - textStyle.CalcSize(cdemandContent).y);

		GUIContent cmedicinePlayerContent = new GUIContent(_playerInfo.resourceMedicine.ToString());
		
		// number and name for Medicine
		GUI.Label(
				new Rect(resourcesWidth - marginleft5 - numberLargeStyle.CalcSize(cmedicinePlayerContent).x,
				 		(int)yMidMedicine - iconResourceHeight / 2 - 2 * margintop5,
				 		numberLargeStyle.CalcSize(cmedicinePlayerContent).x,
				 		numberLargeStyle.CalcSize(cmedicinePlayerContent).y),
				cmedicinePlayerContent,
				numberLargeStyle);

		GUIContent medicineNameContent = new GUIContent(_languageHandler.ShowTranslation("Medicine"));
		GUI.Label(new Rect(resourcesWidth - textStyle.CalcSize(medicineNameContent).x,
				yResourceName,
				textStyle.CalcSize(medicineNameContent).x,
				textStyle.CalcSize(medicineNameContent).y),
			medicineNameContent,
			textStyle);

		DrawTrimLine(w2, yhrBottomMedicine, TrimBarDirection.Down, 5);

		// Equipment
		rectResourceSelect = new Rect(marginleft5, yMidEquipment - textureSellHighlight.height / 2 - 2 * marginleft5, textureSellHighlight.width + buttonResourceContainer.width, textureSellHighlight.height + 4 * marginleft5);

		if (resourceToSell != Resource.resourceEquipment && !isSimpleTransfer && rectResourceSelect.Contains(Event.current.mousePosition))
		{
			GUI.DrawTexture(new Rect(marginleft5 + buttonResourceContainer.width, 
				yMidEquipment - textureSellHighlight.height / 2, 
				textureSellHighlight.width,
				textureSellHighlight.height), textureSellDarkHighlight);
		}

		if (resourceToSell == Resource.resourceEquipment && !isSimpleTransfer)
		{
			GUI.DrawTexture(new Rect(marginleft5 + buttonResourceContainer.width, 
				yMidEquipment - textureSellHighlight.height / 2, 
				textureSellHighlight.width,
				textureSellHighlight.height), textureSellHighlight);
		}

		GUI.DrawTexture(new Rect(marginleft5, yMidEquipment - iconResourceEquipment.height / 2, iconResourceEquipment.width, iconResourceEquipment.height), iconResourceEquipment);

		// toggle button for player selection of which resource to trade
		if (!isSimpleTransfer && rectResourceSelect.Contains(Event.current.mousePosition) && Event.current.type == EventType.MouseDown)
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}
			// The same selection rule for equipment. Orders for the other three resources are kept
			// and repriced with the new paying resource.
			resourceToSell = Resource.resourceEquipment;
			
			orderedEquipment = 0;
			
			valMultiplier = GetMultiplier(Resource.resourceValuables, maxValuables - orderedValuables, Operation.Buy);
			medlMultiplier = GetMultiplier(Resource.resourceMedicine, maxMedicine - orderedMedicine, Operation.Buy);
			equipMultiplier = GetMultiplier(Resource.resourceEquipment, maxEquipment - orderedEquipment, Operation.Buy);
			rationMultiplier = GetMultiplier(Resource.resourceRations, maxRations - orderedRations, Operation.Buy);
			_calulateNewCost = true;
		}

		cdemandContent = new GUIContent(_languageHandler.ShowTranslation(currentPricingGoodnessEquipment.ToString()));
		yResourceName = (int)(yMidEquipment + iconResourceRations.height / 2 - textStyle.CalcSize(cdemandContent).y);

		GUIContent cequipmentPlayerContent = new GUIContent(_playerInfo.resourceEquipment.ToString());
			
		// number and name for equipment
		GUI.Label(
			new Rect(resourcesWidth - marginleft5 - 
			          numberLargeStyle.CalcSize(cequipmentPlayerContent).x,
			          (int)(yMidEquipment) - iconResourceHeight / 2 - 2 * margintop5,
			          numberLargeStyle.CalcSize(cequipmentPlayerContent).x,
			          numberLargeStyle.CalcSize(cequipmentPlayerContent).y),
			cequipmentPlayerContent,
			numberLargeStyle);

		GUIContent equipmentNameContent = new GUIContent(_languageHandler.ShowTranslation("Equipment"));
		
		GUI.Label(new Rect(resourcesWidth - textStyle.CalcSize(equipmentNameContent).x,
			 		yResourceName,
			 		textStyle.CalcSize(equipmentNameContent).x,
			 		textStyle.CalcSize(equipmentNameContent).y),
				equipmentNameContent,
				textStyle);
		
		DrawTrimLine(w2, yhrBottomEquipment, TrimBarDirection.Down, 5);
		
		if (isSimpleTransfer == false)
		{
			// Shows the demand label of the paying resource, coloured by how it favours the
			// player: red for low or very low demand, yellow for normal, green for high or very
			// high.
			GUIContent resourceIsInContent = new GUIContent(_languageHandler.ShowTranslation("This resource is in "));
			Rect labelResourceIsIn = new Rect(marginleft5, yhrBottomEquipment + 2 * margintop5 + textStyle.CalcSize(resourceIsInContent).y, textStyle.CalcSize(resourceIsInContent).x, textStyle.CalcSize(resourceIsInContent).y);
			GUI.Label(labelResourceIsIn, resourceIsInContent, textStyle);

			Color demandColor = GUI.color;

			foreach (Resource i in System.Enum.GetValues(typeof(Resource)))
			{
				if (i == resourceToSell)
				{
					// NormalDemand is only a starting value. Each of the four resource cases
					// replaces it.
					PricingGoodness demand = PricingGoodness.NormalDemand;

					switch (i)
					{
					case Resource.resourceValuables:
						demand = currentPricingGoodnessValuables;
						break;
					case Resource.resourceRations:
						demand = currentPricingGoodnessRations;
						break;
					case Resource.resourceMedicine:
						demand = currentPricingGoodnessMedicine;
						break;
					case Resource.resourceEquipment:
						demand = currentPricingGoodnessEquipment;
						break;
					}

					GUIContent demandContent = new GUIContent(_languageHandler.ShowTranslation(demand.ToString()));

					switch (demand)
					{
					case PricingGoodness.VeryLowDemand:
					case PricingGoodness.LowDemand:
						GUI.color = GUIStyleLibrary.Instance.TextColorRed;
						break;
					case PricingGoodness.NormalDemand:
						GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
						break;
					case PricingGoodness.HighDemand:
					case PricingGoodness.VeryHighDemand:
						GUI.color = GUIStyleLibrary.Instance.TextColorGreen;
						break;
					}

					GUI.Label(new Rect(labelResourceIsIn.xMax + marginleft5, labelResourceIsIn.y, textStyle.CalcSize(demandContent).x, textStyle.CalcSize(demandContent).y), demandContent, textStyle);

					GUI.color = demandColor;

					int yhrDemand = (int)labelResourceIsIn.yMax + margintop5;
					DrawTrimLine(w2, yhrDemand + (int)GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent("TT")).y, TrimBarDirection.Down, 5);
					break;
				}
			}

			//check cost against available money.
			GUIContent costHeaderContent = new GUIContent(_languageHandler.ShowTranslation("Cost:"));
			// Cost line centred vertically on the bottom info bar. It shows the running total in
			// units of the paying resource, followed by that resource's name.
			Rect headerlabelcalc = new Rect(marginleft5, h - bottomInfoBar / 2 - headlineStyle.CalcSize(costHeaderContent).y / 2, headlineStyle.CalcSize(costHeaderContent).x, headlineStyle.CalcSize(costHeaderContent).y);
			GUI.Label(headerlabelcalc, costHeaderContent, headlineStyle);
			
			Color hudCaravanCostColor = GUI.color;
			// The warning colour applies only when a nonzero cost exceeds the player's holding. A
			// cost of 0 keeps the normal colour even if the flag is still set from earlier.
			if (costExceedsSelectedResource && cost != 0)
			{
				GUI.color = GUIStyleLibrary.Instance.TextColorWarning;
			}

			GUIContent costValueContent = new GUIContent(cost.ToString());
			Rect costValueRect = new Rect(
				marginleft5 + headlineStyle.CalcSize(costHeaderContent).x + marginleft5, 
				headerlabelcalc.yMax -  numberLargeStyle.CalcSize(costValueContent).y + 2 * margintop5 - 2, 
				numberLargeStyle.CalcSize(costValueContent).x, 
				numberLargeStyle.CalcSize(costValueContent).y);
			GUI.Label(costValueRect, costValueContent, numberLargeStyle);
			GUI.Label(new Rect(costValueRect.xMax + marginleft5 * 2, h - bottomInfoBar / 2 - GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(resourcename)).y / 2, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(resourcename)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(resourcename)).y), resourcename, GUIStyleLibrary.Instance.headline18Style);
			GUI.color = hudCaravanCostColor;
		}
		
		// close button 
		if (GUI.Button(new Rect(w2 - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5, h - bottomInfoBar / 2 - buttonGUIstyle.fixedHeight / 2, buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight), (_languageHandler.ShowTranslation("Close")), buttonGUIstyle))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}
			
			// Closing switches GamePlay to no menu. Orders that were not traded are left in the
			// ordered* fields.
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None);
		}
		
		// Closes the right page's group. Only the two page groups are begun in this method, so the
		// next call and the last one close groups that were already open.
		GUI.EndGroup();
		GUI.EndGroup();
		
		// check which group we're in. 
		if (new Rect(0, 0, w2, h).Contains(Event.current.mousePosition))
		{
			// Sets the shared HUD flag on every pass, depending on whether the pointer lies within
			// a w / 2 by h rectangle at the origin of the coordinates in effect here.
			MainScreenHUD.instance.mouseOverRightSideMenu = true;
		}
		else
		{
			MainScreenHUD.instance.mouseOverRightSideMenu = false;
		}
		
		// end all form overall GUI.
		GUI.EndGroup();
		
		// Drawn last, so the tooltip sits on top of everything this pass drew.
		DrawTooltip(tooltiptext);
	}
	
	#endregion

	#region Transaction & Cost Functions
	/// <summary>
	/// Method for estimating transaction costs. Cost for each increment by 1 until maximum resource expires.
	/// </summary>
	void SimulateCosts(Resource purchase, int amount)
	{
		// Can't purchase infinitely - maximums for trader's stores must be respected (but not initially for a trading village)

		if (cost != 0)
		{
			// Runs after each priced step with the running cost. The paying resource's simulated
			// stock becomes its real stock plus that cost, as if the merchant were already paid,
			// which changes its sell multiplier in the next UpdateCost. When the cost is zero
			// nothing happens, and the bought resource's simulated stock is not lowered either.
			lastCostsTracker.Add(cost);

			switch(resourceToSell)
			{
			case Resource.resourceValuables:
				// The tracker's last entry is the cost just added, so this is maxValuables + cost.
				// Example: paying with valuables, stock 500 and a running cost of 120 give a
				// simulated 620.
				maxValuablesSimulated = maxValuables + lastCostsTracker[lastCostsTracker.Count - 1];

				break;
			case Resource.resourceEquipment:
				maxEquipmentSimulated = maxEquipment + lastCostsTracker[lastCostsTracker.Count - 1];

				break;
			case Resource.resourceMedicine:
				maxMedicineSimulated = maxMedicine + lastCostsTracker[lastCostsTracker.Count - 1];

				break;
			case Resource.resourceRations:
				maxRationsSimulated = maxRations + lastCostsTracker[lastCostsTracker.Count - 1];

				break;
			}

			// Takes the step just priced off the bought resource's simulated stock. These
			// reductions add up across steps, because only CalculateCosts resets them. Example:
			// 500 valuables in stock, bought in steps of 100, are priced against 500, then 400,
			// then 300.
			switch (purchase)
			{
			case Resource.resourceValuables:
				maxValuablesSimulated -= amount;
				
				break;
			case Resource.resourceEquipment:
				maxEquipmentSimulated -= amount;
				
				break;
			case Resource.resourceMedicine:
				maxMedicineSimulated -= amount;
				
				break;
			case Resource.resourceRations:
				maxRationsSimulated -= amount;
				
				break;
			}
		}
	}

	/// <summary>
	/// Handles movement of item from supply to inventory.
	/// </summary>
	void GetPurchasedItems()
	{
		//first reset the caravan (or trader) value
		maxRations -= orderedRations;
		// The merchant's stock drops by the ordered amounts. The paying resource's order is zeroed
		// on selection and its buttons are greyed, so only bought resources change here.
		maxEquipment -= orderedEquipment;
		maxMedicine -= orderedMedicine;
		maxValuables -= orderedValuables;

		// Writes the stock back in the index order SetCurrentAndInitialValues reads: 0 equipment,
		// 1 valuables, 2 rations, 3 medicine.
		GamePlay.instance.CurrentMarketValues[GamePlay.instance.CurrentMarketTag][0] = maxEquipment;
		GamePlay.instance.CurrentMarketValues[GamePlay.instance.CurrentMarketTag][1] = maxValuables;
		GamePlay.instance.CurrentMarketValues[GamePlay.instance.CurrentMarketTag][2] = maxRations;
		GamePlay.instance.CurrentMarketValues[GamePlay.instance.CurrentMarketTag][3] = maxMedicine;

		//reset
		maxRationsSimulated = maxRations;
		// Simulated stock and the cost tracker return to their starting state, so the next order
		// is priced from the new stock.
		maxEquipmentSimulated = maxEquipment;
		maxMedicineSimulated = maxMedicine;
		maxValuablesSimulated = maxValuables;
		//set the resources and the caravan resources to both have the current value
		
		lastCostsTracker.Clear ();
		// track last cost.
		// this allows us to correctly adjust prices as trades are made.
		lastCostsTracker.Add(0);
		
		//then add to inventory					
		_playerInfo.resourceEquipment += orderedEquipment;
		// The player receives the goods after the merchant side is updated. Trade zeroes the
		// ordered* fields after this returns.
		_playerInfo.resourceMedicine += orderedMedicine;
		_playerInfo.resourceRations += orderedRations;
		_playerInfo.resourceValuables += orderedValuables;
		
	}

	/// <summary>
	/// Updates the trade value of purchasing/selling with respect to maximums and previous trades.
	/// Callable from OnGUI and OnGUI helper functions.
	/// </summary>
	void UpdateCost(Resource purchase, int incrementValue)
	{
		// Prices one step and adds it to the running cost. All four buy multipliers are first
		// recomputed from simulated stock, so a step's price depends on what the earlier steps
		// left in stock.
		valMultiplier = 0;
		medlMultiplier = 0;
		equipMultiplier = 0;
		rationMultiplier = 0;

		valMultiplier = GetMultiplier(Resource.resourceValuables, maxValuablesSimulated, Operation.Buy);
		medlMultiplier = GetMultiplier(Resource.resourceMedicine, maxMedicineSimulated, Operation.Buy);
		equipMultiplier = GetMultiplier(Resource.resourceEquipment, maxEquipmentSimulated, Operation.Buy);
		rationMultiplier = GetMultiplier(Resource.resourceRations, maxRationsSimulated, Operation.Buy);

		Debug.Log ("valMultiplier: " + valMultiplier);
		
		int qpurchasableitem = 0;
		int qmaxsimulated = 0;
		
		// determine item.
		switch (resourceToSell)
		{
		// qpurchasableitem is what the player holds of the paying resource. qmaxsimulated is the
		// merchant's simulated stock of it, which SimulateCosts raises as the payment accrues.
		case Resource.resourceValuables:
			qpurchasableitem = _playerInfo.resourceValuables;
			qmaxsimulated = maxValuablesSimulated;
			break;
		case Resource.resourceRations:
			qpurchasableitem = _playerInfo.resourceRations;
			qmaxsimulated = maxRationsSimulated;
			break;
		case Resource.resourceMedicine:
			qpurchasableitem = _playerInfo.resourceMedicine;
			qmaxsimulated = maxMedicineSimulated;
			break;
		case Resource.resourceEquipment:
			qpurchasableitem = _playerInfo.resourceEquipment;
			qmaxsimulated = maxEquipmentSimulated;
			break;
			
		}
		
		float qsellmultiplier = 0;
		
		// Sell multiplier for the paying resource, looked up from the merchant's simulated holding
		// of it, using TM.Multipliers in its stored order.
		qsellmultiplier = GetMultiplier (resourceToSell, qmaxsimulated, Operation.Sell);
		
		// The ratios are keyed paying resource first and bought resource second, and they convert
		// bought units into paying units by step size. Example: paying with valuables for rations
		// uses 100 / 10 = 10.
		float currentamounttovalueratio = ratios[resourceToSell.ToString() + Resource.resourceValuables.ToString()];
		float currentamounttoequipmentratio = ratios[resourceToSell.ToString() + Resource.resourceEquipment.ToString()];
		float currentamounttomedicineratio = ratios[resourceToSell.ToString() + Resource.resourceMedicine.ToString()];
		float currentamounttorationsratio = ratios[resourceToSell.ToString() + Resource.resourceRations.ToString()];
		
		// Step cost = ceil(step × buy multiplier × ratio × sell multiplier × skill multiplier),
		// rounded up per step before it is added. Worked with both table multipliers at 1 and
		// skill 1.5: a 10-ration step paid in valuables costs ceil(10 × 10 × 1 × 1 × 1.5) = 150
		// valuables.
		switch (purchase)
		{
		case Resource.resourceValuables:
			cost += (int)Math.Ceiling((incrementValue * valMultiplier * currentamounttovalueratio * qsellmultiplier) * sellMultiplier);
			break;
		case Resource.resourceRations:
			cost += (int)Math.Ceiling((incrementValue * currentamounttorationsratio * rationMultiplier * qsellmultiplier) * sellMultiplier);
			break;
		case Resource.resourceMedicine:
			cost += (int)Math.Ceiling((incrementValue * medlMultiplier * currentamounttomedicineratio * qsellmultiplier) * sellMultiplier);
			break;
		case Resource.resourceEquipment:
			cost += (int)Math.Ceiling((incrementValue * currentamounttoequipmentratio * equipMultiplier * qsellmultiplier) * sellMultiplier);
			break;
		}
		
		// Compares the running total, so after the last step of CalculateCosts the flag covers the
		// whole order. A cost exactly equal to the player's holding still counts as affordable.
		if (cost > qpurchasableitem)
		{
			costExceedsSelectedResource = true;
		}
		else
		{
			costExceedsSelectedResource = false;
		}
	}
	
	/// <summary>
	/// Gets the multiplier based on selection.
	/// 
	/// Known issue: the first amount sold exceeds the mult/ratio by a very large margin.
	/// Workaround: setting simulatedvalues.
	/// 
	/// </summary>
	/// <returns>The multiplier.</returns>
	float GetMultiplier(Resource resource, int orderedresource, Operation operation)
	{
		// Stays 0, and is returned as such, only for a resource outside the four handled cases.
		float multiplier = 0;
		
		// Works on a copy, so reversing it for Buy leaves TM.Multipliers in its own order for
		// later calls.
		List<float> m2 = new List<float>(TM.Multipliers);
		
		if (operation == Operation.Buy)
		{
			// For Buy the same threshold index picks from the opposite end of the list than for
			// Sell. Example with n entries: index 0 gives the last multiplier for Buy and the
			// first for Sell.
			m2.Reverse();
		}
		
		switch (resource)
		{
		case Resource.resourceValuables:
			// Walks the thresholds in list order and returns the multiplier at the index of the
			// first threshold the amount reaches. An amount below all of them gets the last entry
			// of m2. IndexOf returns the first matching position, so a repeated threshold maps to
			// its first index.
			foreach (int v in TM.ValuablesDesirability)
			{
				if (orderedresource >= v)
				{
					return m2[TM.ValuablesDesirability.IndexOf(v)];
				}
			}
			
			return m2[m2.Count-1];
			
		case Resource.resourceRations:
			// Same lookup, against the rations thresholds.
			foreach (int v in TM.RationsDesirability)
			{
				if (orderedresource >= v)
				{
					return m2[TM.RationsDesirability.IndexOf(v)];
				}
			}
			
			return m2[m2.Count-1];
			
		case Resource.resourceMedicine:
			// Same lookup, against the medicine thresholds.
			foreach (int v in TM.MedicineDesirability)
			{
				if (orderedresource >= v)
				{
					return m2[TM.MedicineDesirability.IndexOf(v)];
				}
			}
			
			return m2[m2.Count - 1];
		case Resource.resourceEquipment:
			// Same lookup, against the equipment thresholds.
			foreach (int v in TM.EquipmentDesirability)
			{
				if (orderedresource >= v)
				{
					return m2[TM.EquipmentDesirability.IndexOf(v)];
				}
			}
			
			return m2[m2.Count-1];
		default:
			return multiplier;
		}
	}
	#endregion

	#region Price Enums

	/// <summary>
	/// Enum of possible price indications of a merchant.
	/// </summary>
	enum PricingTrading
	{
		/// <summary>
		/// Chosen when sellMultiplier is 1.3 or less, and shown in green.
		/// </summary>
		Generous,
		/// <summary>
		/// Above 1.3 and below 1.5, shown in green.
		/// </summary>
		Reasonable,
		/// <summary>
		/// From 1.5 up to but not including 1.6, shown in yellow. The default multiplier of 1.5
		/// lands here.
		/// </summary>
		Fair,
		/// <summary>
		/// From 1.6 up to but not including 1.7, shown in red.
		/// </summary>
		Expensive,
		/// <summary>
		/// 1.7 and above, shown in red.
		/// </summary>
		Preposterous
	}
	
	/// <summary>
	/// Enum of possible demand indications for a resource.
	/// </summary>
	enum PricingGoodness
	{
		/// <summary>
		/// Set when the buy multiplier is 0.6 or less, paired with VeryHighSupply, and shown in
		/// red.
		/// </summary>
		VeryLowDemand,
		/// <summary>
		/// Buy multiplier in (0.6, 0.8], paired with HighSupply, shown in red.
		/// </summary>
		LowDemand,
		/// <summary>
		/// Buy multiplier in (0.8, 1.1], paired with NormalSupply, shown in yellow.
		/// </summary>
		NormalDemand,
		/// <summary>
		/// Buy multiplier in (1.1, 1.3], paired with LowSupply, shown in green.
		/// </summary>
		HighDemand,
		/// <summary>
		/// Buy multiplier above 1.3, paired with VeryLowSupply, shown in green.
		/// </summary>
		VeryHighDemand
	}

	/// <summary>
	/// Enum of possible supply indications for a resource.
	/// </summary>
	enum SupplyTrading
	{
		/// <summary>
		/// Paired with VeryHighDemand when the buy multiplier is above 1.3.
		/// </summary>
		VeryLowSupply,
		LowSupply,
		NormalSupply,
		HighSupply,
		/// <summary>
		/// Paired with VeryLowDemand, the fallback when the buy multiplier is 0.6 or less.
		/// </summary>
		VeryHighSupply
	}

	#endregion
}
