using System.Collections.Generic;
using UnityEngine;

/**
 * This class holds trading multipliers list.
 * It stores trading multipliers and provides an accessor
 * method to retrieve them.
 * 
 * This class populates the trading multiplier list upon
 * construction.
 */ 
public class TradingMultipliers {
    /* Liste of multipliers. */
    List<float> multipliers;
    /* Liste of valuables desirabilities. */
    List<int> valuablesDesirability;
    /* Liste of rations desirabilities. */
    List<int> rationsDesirability;
    /* Liste of medicine desirabilities. */
    List<int> medicineDesirability;
    /* Liste of equipment desirabilities. */
    List<int> equipmentDesirability;

	/**
     * Construct a TradingMultipliers object.
     * Create the list of multipliers. 
     */
	public TradingMultipliers () {
        // Eleven steps, index 0 (most generous, 1.5) to 10 (stingiest, 0.5), falling by 0.1 each
        // step. Index 5 is the neutral 1.0. The desirability lists below share this indexing, so
        // all five lists must keep the same length and order.
        multipliers = new List<float>();
        multipliers.Add(1.5f);
        multipliers.Add(1.4f);
        multipliers.Add(1.3f);
        multipliers.Add(1.2f);
        multipliers.Add(1.1f);
        multipliers.Add(1.0f);
        multipliers.Add(0.9f);
        multipliers.Add(0.8f);
        multipliers.Add(0.7f);
        multipliers.Add(0.6f);
        multipliers.Add(0.5f);

        // Valuables sit at 100 times the equipment values at every step, for example 5000 against
        // 50 at index 0 and 50 against 1 at index 10.
        valuablesDesirability = new List<int>();
        valuablesDesirability.Add(5000);
        valuablesDesirability.Add(4000);
        valuablesDesirability.Add(3000);
        valuablesDesirability.Add(2500);
        valuablesDesirability.Add(2000);
        valuablesDesirability.Add(1500);
        valuablesDesirability.Add(1000);
        valuablesDesirability.Add(500);
        valuablesDesirability.Add(250);
        valuablesDesirability.Add(150);
        valuablesDesirability.Add(50);

        // Rations are ten times equipment at each index, for example 500 against 50 at index 0.
        rationsDesirability = new List<int>();
        rationsDesirability.Add(500);
        rationsDesirability.Add(400);
        rationsDesirability.Add(300);
        rationsDesirability.Add(250);
        rationsDesirability.Add(200);
        rationsDesirability.Add(150);
        rationsDesirability.Add(100);
        rationsDesirability.Add(50);
        rationsDesirability.Add(25);
        rationsDesirability.Add(15);
        rationsDesirability.Add(5);

        // The medicine values do not keep a fixed ratio to the other lists. They fall from 200 to
        // 5, so 60 at index 4 against 20 for equipment.
        medicineDesirability = new List<int>();
        medicineDesirability.Add(200);
        medicineDesirability.Add(150);
        medicineDesirability.Add(100);
        medicineDesirability.Add(75);
        medicineDesirability.Add(60);
        medicineDesirability.Add(50);
        medicineDesirability.Add(40);
        medicineDesirability.Add(25);
        medicineDesirability.Add(15);
        medicineDesirability.Add(10);
        medicineDesirability.Add(5);

        equipmentDesirability = new List<int>();
        equipmentDesirability.Add(50);
        equipmentDesirability.Add(40);
        equipmentDesirability.Add(30);
        equipmentDesirability.Add(25);
        equipmentDesirability.Add(20);
        equipmentDesirability.Add(15);
        equipmentDesirability.Add(10);
        equipmentDesirability.Add(5);
        equipmentDesirability.Add(3);
        equipmentDesirability.Add(2);
        equipmentDesirability.Add(1);
	}

    /** Accessor method for the multipliers attribute. */
    public List<float> Multipliers {
        // The live list is returned, not a copy, so any caller that adds or removes entries
        // changes the scale for every other reader.
        get {
            return multipliers;
        }
        // Replacing this list can break its match with the desirability lists, which have no
        // setter and always stay at eleven entries.
        set {
            multipliers = value;
        }
    }

    /** Accessor method for the valuablesDesirability attribute. */
    public List<int> ValuablesDesirability {
        get {
            return valuablesDesirability;
        }
    }

    /** Accessor method for the rationsDesirability attribute. */
    public List<int> RationsDesirability {
        get {
            return rationsDesirability;
        }
    }

    /** Accessor method for the medicineDesirability attribute. */
    public List<int> MedicineDesirability {
        get {
            return medicineDesirability;
        }
    }

    /** Accessor method for the equipmentDesirability attribute. */
    public List<int> EquipmentDesirability {
        get {
            return equipmentDesirability;
        }
    }
}
