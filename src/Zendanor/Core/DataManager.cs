/*
 * Saves and loads typed data as JSON text files under the persistent data path, each named after
 * its type, and saves a square grid of ints as one byte per cell. Player data is created empty in
 * the constructor; OnCreate then runs Init.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;

using JsonFx.Json;

using Zendanor;
using Zendanor.Core;
using Zendanor.BuildShop;
using UnityEngine;

using CytaVan.Core;
using Zendanor.Data;

namespace Zendanor.Core
{
	public class DataManager : MonoSingleton<DataManager>
	{
		private PlayerData _playerData;
		
		public PlayerData playerData
		{
			get
			{
				return _playerData;
			}
		}

		#region GameManager
		protected override void OnCreate()
		{
			base.OnCreate();
			Init();
		}
		#endregion

		public DataManager()
		{
			_playerData = new PlayerData();
		}
		
		/// <summary>
		/// The file name is the full type name plus ".txt", for example N.Foo.txt for a type Foo in
		/// namespace N; ASCII encoding turns non-ASCII characters into question marks.
		/// </summary>
		public void SaveData<T>(T data)
		{
			string jsonStr = JsonWriter.Serialize(data);
			byte[] dataToSave = System.Text.Encoding.ASCII.GetBytes(jsonStr);
			IOSystem.SaveToFile(Application.persistentDataPath, typeof(T).ToString() + ".txt", ref dataToSave);
			Zendanor.Debugging.MonoLog.Log(Debugging.MonoLog.Channel.All, "DataManager : Save T to " + Application.persistentDataPath + "/" + typeof(T).ToString() + ".txt");
		}
		
		/// <summary>
		/// Returns default(T), which is null for classes, when no file exists for T.
		/// </summary>
		public T LoadData<T>()
		{
			T myData = default(T);
			if( !File.Exists(Application.persistentDataPath + "/" + typeof(T).ToString() + ".txt") )
				return myData;
			
			byte[] data_array = IOSystem.ReadFile(Application.persistentDataPath, typeof(T).ToString() + ".txt");
			string josnStr = System.Text.Encoding.ASCII.GetString( data_array );
			
			try {
				myData = JsonFx.Json.JsonReader.Deserialize< T >(josnStr);
			} catch
			{
				Zendanor.Debugging.MonoLog.LogError(Debugging.MonoLog.Channel.Common, "DollManager : Deserialize Data ERROR!");
				throw new System.Exception();
			}
			
			Zendanor.Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "DataManager : Load from " + Application.persistentDataPath + "/" + typeof(T).ToString() + ".txt");
			return myData;
		}
		
		/// <summary>
		/// Cell [i, j] goes to byte i*size+j, row by row; with size 4, cell [2,1] lands at byte 9.
		/// The unchecked cast keeps only the low 8 bits, so 300 is stored as 44.
		/// </summary>
		public void SaveBinary(int[,] btDataToSave, int size)
		{
			byte[] dataToSave = new byte[size*size];
			for (int i = 0; i < size; i++)
				for (int j = 0; j < size; j++)
				{
					dataToSave[i * size + j] = (byte)btDataToSave[i, j];
					if (dataToSave[i * size + j] != 0)
						Debug.Log(dataToSave[i * size + j]);
				}
			IOSystem.SaveToFile(Application.persistentDataPath, "mapBinary.txt", ref dataToSave);
			Zendanor.Debugging.MonoLog.Log(Debugging.MonoLog.Channel.All, "Data Binary Save");
		}
		
		/// <summary>
		/// Reads the same row-major layout back; size must match the saved size, and a file shorter
		/// than size*size bytes makes the indexing throw.
		/// </summary>
		public int[,] LoadBinary(int size)
		{
			byte[] data_array = IOSystem.ReadFile(Application.persistentDataPath, "mapBinary.txt");
			int[,] result = new int[size, size];
			for (int i = 0; i < size; i++)
				for (int j = 0; j < size; j++)
				{
					result[i,j] = (int)data_array[i * size + j];
				}
			Zendanor.Debugging.MonoLog.Log(Debugging.MonoLog.Channel.Data, "Data Binary Load");
			return result;
		}
		
		private void Init()
		{
		}

	}
}
