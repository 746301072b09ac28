/*
 * Builds a fixed table that maps each WorldArea to an AreaInfo made from a number between 1 and 7
 * and three difficulty levels. The difficulty triples are defined once per biome and then passed
 * element by element into each AreaInfo. The constructor fills the table, and GetAreaInfo hands it
 * out.
 */
using System.Collections.Generic;
 using UnityEngine;
 public class WorldAreasInfo
 {
     /// <summary>
     /// Keyed by WorldArea. Dictionary.Add throws on a duplicate key, so each area can be added
     /// only once.
     /// </summary>
     private Dictionary<WorldArea, AreaInfo> worldareaInfo;


     public WorldAreasInfo()
	 {
         // Each triple holds three WorldAreaDifficulties, which AreaInfo receives as three
         // separate arguments in index order 0, 1, 2.
         worldareaInfo = new Dictionary<WorldArea, AreaInfo>();
         //Rainforest - Medium, Low, Medium
         WorldAreaDifficulties[] Rainforest = { WorldAreaDifficulties.Medium, WorldAreaDifficulties.Low, WorldAreaDifficulties.Medium };
         //Swamp - Medium Medium Medium
         WorldAreaDifficulties[] Swamp = { WorldAreaDifficulties.Medium, WorldAreaDifficulties.Medium, WorldAreaDifficulties.Medium };
         //Coast - Low, High, Low
         WorldAreaDifficulties[] Coast = { WorldAreaDifficulties.Low, WorldAreaDifficulties.High, WorldAreaDifficulties.Low };
         //Desert - Low, High, High
         WorldAreaDifficulties[] Desert = { WorldAreaDifficulties.Low, WorldAreaDifficulties.High, WorldAreaDifficulties.High };
         //Volcano - High, High, High
         WorldAreaDifficulties[] Volcano = { WorldAreaDifficulties.High, WorldAreaDifficulties.High, WorldAreaDifficulties.High };
         //Mountain - High, Low, High
         WorldAreaDifficulties[] Mountain = { WorldAreaDifficulties.High, WorldAreaDifficulties.Low, WorldAreaDifficulties.High };
         //Savannah - Medium, High, Medium
         WorldAreaDifficulties[] Savannah = { WorldAreaDifficulties.Medium, WorldAreaDifficulties.High, WorldAreaDifficulties.Medium };

		//Road = 1
         worldareaInfo.Add(WorldArea.Road, new AreaInfo(1, Mountain[0], Mountain[1], Mountain[2]));
         
         //Volcano Red = 2
         worldareaInfo.Add(WorldArea.Volcano, new AreaInfo(2, Volcano[0], Volcano[1], Volcano[2]));
         
         //Mountain Blue = 3
         worldareaInfo.Add(WorldArea.Mountain, new AreaInfo(3, Desert[0], Desert[1], Desert[2]));
         
         //Rainforest Green =4
         worldareaInfo.Add(WorldArea.Jungle, new AreaInfo(4, Rainforest[0], Rainforest[1], Rainforest[2]));
         
         //Swamp Purple = 5
         worldareaInfo.Add(WorldArea.Marsh, new AreaInfo(5, Swamp[0], Swamp[1], Swamp[2]));
         
         //Savannah Yellow = 6
         worldareaInfo.Add(WorldArea.Plains, new AreaInfo(6, Savannah[0], Savannah[1], Savannah[2]));
         
         //Coast Orange = 7
         worldareaInfo.Add(WorldArea.Coast, new AreaInfo(7, Coast[0], Coast[1], Coast[2]));
     }

     /// <summary>
     /// Returns the stored dictionary itself, not a copy. Indexing it with an area that was not
     /// added here throws KeyNotFoundException.
     /// </summary>
     public Dictionary<WorldArea, AreaInfo> GetAreaInfo()
     {
         return worldareaInfo;
     }



}
