/*
 * Reads the puzzle catalogue from the bundled MainGameConfiguration/PuzzleManagerData JSON into
 * PuzzleManagerData, which is a list of PuzzleControllerInfo entries, each with an id, a level and
 * decoration ids. The parsed data is cached on the first id query.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Zendanor.Debugging;
using JsonFx.Json;

namespace Zendanor
{
	[Serializable]
	public class PuzzleControllerInfo
	{
		//Идентификатор головоломки
		public int id;
		//Уровень головоломки
		public int level;
		//Список идентификаторов входящих в головоломку декораций
		public List<int> elementsId;

		public PuzzleControllerInfo()
		{
			id = 0;
			level = 0;
			elementsId = new List<int>();
		}
	}

	[Serializable]
	public class PuzzleManagerData
	{
		//Список головоломок
		public List<PuzzleControllerInfo> puzzles;

		public PuzzleManagerData()
		{
			puzzles = new List<PuzzleControllerInfo>();
		}
	}

	public class PuzzleManagerModel : MonoBehaviour
	{
		//Класс данных менеджера пазлов
		private PuzzleManagerData _puzzleManagerDataKesh;

		public PuzzleManagerModel()
		{
		}

		//Загрузка данных по головоломкам
		public PuzzleManagerData LoadPuzzleManagerData()
		{
			// Parses the file only while the cache is empty. This method never fills the cache
			// itself; GetAllPuzzlesId stores its result.
			if(_puzzleManagerDataKesh == null)
			{
				PuzzleManagerData puzzleManagerDataFromFile = null;

				TextAsset jsonFile = Resources.Load("MainGameConfiguration/PuzzleManagerData", typeof(TextAsset)) as TextAsset;

				string stringFileData = jsonFile.text;

				try
				{
					puzzleManagerDataFromFile = JsonReader.Deserialize<PuzzleManagerData>(stringFileData);
				}
				catch
				{
					MonoLog.LogError(MonoLog.Channel.Common, "PuzzleManagerModel : Deserialize Data ERROR!");
					// Any parse failure is logged and then stops loading with an exception.
					throw new System.Exception();
				}
				MonoLog.Log(MonoLog.Channel.Common, "PuzzleManagerModel : Loaded PuzzleManager Data. Puzzle count = " + puzzleManagerDataFromFile.puzzles.Count);
				return puzzleManagerDataFromFile;
			}
			return _puzzleManagerDataKesh;

		}

		//Получение всех идентификаторов головоломок
		public List<int> GetAllPuzzlesId()
		{
			List<int> allPuzzlesId = new List<int>();

			_puzzleManagerDataKesh = LoadPuzzleManagerData();

			// Ids follow the order of the puzzles in the JSON file.
			foreach(PuzzleControllerInfo puzzle in _puzzleManagerDataKesh.puzzles)
			{
				allPuzzlesId.Add(puzzle.id);
			}

			return allPuzzlesId;
		}
	}
}
