/*
 * Static file helpers that join a directory and a file name with "/" and then check, write, read
 * or rename whole files as byte arrays, and create directories.
 */
using UnityEngine;
using System.IO;

namespace Zendanor.Core
{
	public class IOSystem 
	{

		public static bool IsFileExist(string path, string fileName)
		{
			string filePath = path + "/" + fileName;

			FileInfo fi = new FileInfo (filePath);

			return fi.Exists;
		}

		public static void SaveToFile(string path, string fileName, ref byte[] data)
		{
			string filePath = path + "/" + fileName;

			// File.Create truncates an existing file, so a save replaces the old contents
			// entirely.
			FileStream fileSream = File.Create (filePath);

			fileSream.Write (data, 0, data.Length);

			fileSream.Close ();
		}

		/// <summary>
		/// With overwrite false an existing file is left as it is.
		/// </summary>
		public static void SaveToFile(string path, string fileName, ref byte[] data, bool overwrite)
		{
			if (!overwrite && IsFileExist(path, fileName))
				return;

			SaveToFile(path, fileName, ref data);
		}

		public static void CreateDirectory(string path)
		{
			Directory.CreateDirectory(path);
		}

		public static byte[] ReadFile(string path, string fileName)
		{
			byte[] result = null;

			ReadFile (path, fileName, ref result);

			return result;
		}

		public static void ReadFile(string path, string fileName, ref byte[] dataToRead)
		{
			string filePath = path + "/" + fileName;

			// FileMode.Open throws FileNotFoundException when the file is absent; otherwise the
			// buffer is sized to the whole file length.
			FileStream fileSream = File.Open (filePath, FileMode.Open);
			dataToRead = new byte[fileSream.Length];
			fileSream.Read (dataToRead, 0, (int)fileSream.Length);

			fileSream.Close ();
		}

		public static void RenameFile (string path, string fileName, string newFileName)
		{
			string filePath = path + "/" + fileName;
			string newFilePath = path + "/" + newFileName; 
			// File.Move throws IOException if a file named newFileName already exists in the
			// directory.
			File.Move (filePath, newFilePath);
		}

	}
}
