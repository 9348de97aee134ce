/*
 * Builds the level list once in Awake. It loads a text asset, decrypts it with SafetyUtils and
 * parses the JSON. It then turns each LevelItems entry, with its puzzle placements, into a
 * WordLevel, keeping file order.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using Cross.Utils;

public class LevelData : SingleInstance<LevelData>
{
	public List<WordLevel> allLevelsData = new List<WordLevel>();
	void Awake()
	{
		SingleInstance<LevelData>.Instance = this;
		CreaterWordLevelArray();
	}

	private void CreaterWordLevelArray()
	{
		JSONNode json = JSON.Parse(getJsonString());

		JSONArray itemsArray = json["LevelItems"].AsArray;
		for (int i = 0; i < itemsArray.Count; i++)
		{
			WordLevel level = new WordLevel();
			JSONNode levelData = itemsArray[i];
			level.order = levelData["order"].AsInt;
			level.columnLength = levelData["columnLength"].AsInt;
			level.rowLength = levelData["rowLength"].AsInt;
			level.words = levelData["words"];
			// The array is sized from the PuzzleItems count, so the loop below fills each index
			// exactly once.
			level.puzzleItems = new WordPuzzleItem[levelData["PuzzleItems"].Count];
			for (int j = 0; j < levelData["PuzzleItems"].Count; j++)
			{
				JSONNode data = levelData["PuzzleItems"][j];
				WordPuzzleItem puzzleItem = new WordPuzzleItem();
				puzzleItem.puzzle = data["puzzle"];
				puzzleItem.row = data["row"].AsInt;
				puzzleItem.column = data["column"].AsInt;
				// The JSON stores direction as an integer, which PuzzleDirectionTool maps to the
				// enum.
				puzzleItem.direction = PuzzleDirectionTool.intToEnum(data["direction"].AsInt);
				level.puzzleItems[j] = puzzleItem;
			}
			allLevelsData.Add(level);
		}

	}
	private string getJsonString()
	{
		// Requires a TextAsset at Resources/Data/levels_word; if it is missing, the as-cast gives
		// null and reading text throws.
		string encryptedString = (Resources.Load("Data/levels_word") as TextAsset).text;
		string decryptedString = SafetyUtils.Decrypt(encryptedString, "LVL_DATA");
		return decryptedString;
	}
}
