/*
 * Checks, reads and writes text files under Application.persistentDataPath; the given path is
 * appended with no separator inserted. The singleton is only looked up in the scene, never
 * created.
 */
using System;
using System.IO;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using UnityEngine;

public class FileManager : MonoBehaviour
{
	private static FileManager s_instance = null;

	/// <summary>
	/// Returns null when no FileManager exists in the scene.
	/// </summary>
	public static FileManager instance
	{
		get
		{
			if (null == s_instance)
			{
				s_instance = (FileManager)UnityEngine.Object.FindObjectOfType(typeof(FileManager));
				if (null == s_instance && BuildVersion.ISVERSION(Define.BUILD_KIND.CATHOLIC_ALL))
				{
					Debug.Log("Fail to get FileManager Instance");
				}
			}
			return s_instance;
		}
	}

	public bool isFile(string path)
	{
		return File.Exists(Application.persistentDataPath + path);
	}

	/// <summary>
	/// Returns null when the file is missing, otherwise its whole text.
	/// </summary>
	public string ReadFile(string path)
	{
		if (!File.Exists(Application.persistentDataPath + path))
		{
			return null;
		}
		FileInfo fileInfo = new FileInfo(Application.persistentDataPath + path);
		StreamReader streamReader = fileInfo.OpenText();
		string result = streamReader.ReadToEnd();
		streamReader.Close();
		return result;
	}

	public void WriteFile(string path, string str)
	{
		// CreateText replaces any existing file, and WriteLine adds a line terminator, so ReadFile
		// returns str with a trailing newline.
		StreamWriter streamWriter = File.CreateText(Application.persistentDataPath + path);
		streamWriter.WriteLine(str);
		streamWriter.Close();
	}
}
