/*
 * Moves objects to and from XML with XmlSerializer across three stores: files on disk, Unity
 * Resources text assets and PlayerPrefs strings. Save methods write an object, and load methods
 * read it back as the same type T. Most load methods return default(T) instead of throwing when
 * the source is missing.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public static class XMLManager
{
	public static void Save<T>(T objectToSave, string pathToSaveTo, string fileName)
	{
		// The file path is built by plain concatenation, so pathToSaveTo must end with a
		// separator: "Saves/" and "slot1" give "Saves/slot1.xml".
		if (!Directory.Exists(pathToSaveTo))
		{
			Directory.CreateDirectory(pathToSaveTo);
		}

		// Deleting first means OpenOrCreate starts from an empty file, so a shorter document
		// leaves no stale tail from the previous save.
		if (File.Exists(pathToSaveTo + fileName + ".xml"))
		{
			File.Delete(pathToSaveTo + fileName + ".xml");
		}

		using (FileStream fileStream = File.Open(pathToSaveTo + fileName + ".xml", FileMode.OpenOrCreate))
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings { Encoding = Encoding.UTF8, Indent = true };
			XmlWriter xmlWriter = XmlWriter.Create(fileStream, xmlWriterSettings);
			xmlSerializer.Serialize(xmlWriter, objectToSave);
		}
	}

	/// <summary>
	/// Picked over the generic overload when a List&lt;T&gt; is passed, serializing the list as the
	/// root element.
	/// </summary>
	public static void Save<T>(List<T> objectToSave, string pathToSaveTo, string fileName)
	{
		if (!Directory.Exists(pathToSaveTo))
		{
			Directory.CreateDirectory(pathToSaveTo);
		}

		if (File.Exists(pathToSaveTo + fileName + ".xml"))
		{
			File.Delete(pathToSaveTo + fileName + ".xml");
		}

		using (FileStream fileStream = File.Open(pathToSaveTo + fileName + ".xml", FileMode.OpenOrCreate))
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<T>));
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings { Encoding = Encoding.UTF8, Indent = true };
			XmlWriter xmlWriter = XmlWriter.Create(fileStream, xmlWriterSettings);
			xmlSerializer.Serialize(xmlWriter, objectToSave);
		}
	}
	public static void SaveToPlayerPrefs<T>(T objectToSave, string playerPrefsKey)
	{
		using (var stringWriter = new StringWriter())
		{
			new XmlSerializer(typeof(T)).Serialize(stringWriter, objectToSave);
			// PlayerPrefs.Save writes the stored value to disk right away.
			PlayerPrefs.SetString(playerPrefsKey, stringWriter.ToString());
			PlayerPrefs.Save();
		}
	}

	public static T Load<T>(string path)
	{
		if (CheckIfFileExists(path))
		{
			using (FileStream fileStream = File.Open(path, FileMode.Open, FileAccess.Read))
			{
				// Deserialization errors propagate; only a missing file yields default(T).
				return (T)new XmlSerializer(typeof(T)).Deserialize(fileStream);
			}
		}

		return default(T);
	}

	public static T LoadFromResource<T>(string path)
	{
			TextAsset text = (TextAsset)Resources.Load(path);
			if (text == null)
			{
					Debug.Log("Did not find a resource file.");
					return default(T);
			}
			using (TextReader reader = new StringReader(text.text))
			{
					return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
			}
	}

	public static List<T> LoadListFromResource<T>(string path)
	{
		using (TextReader reader = new StringReader(((TextAsset)Resources.Load(path)).text))
		{
			return (List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(reader);
		}
	}

	public static T LoadFromPlayerPrefs<T>(string prefsKey)
	{
		if (PlayerPrefs.HasKey(prefsKey))
		{
			string xmlString = PlayerPrefs.GetString(prefsKey);

			// An empty stored string is treated like a missing key.
			if (xmlString.Length > 0)
			{
				using (var stringReader = new StringReader(xmlString))
				{
					return (T)new XmlSerializer(typeof(T)).Deserialize(stringReader);
				}
			}
		}

		return default(T);
	}

	public static void DeleteFileIfExists(string path)
	{
		if (File.Exists(path))
		{
			File.Delete(path);
		}
	}

	public static bool CheckIfFileExists(string path)
	{
		return File.Exists(path);
	}

	public static List<string> GetListOfFiles(string path)
	{
		// Entries include the given path as a prefix and cover files only, not subdirectories.
		return new List<string>(Directory.GetFiles(path));
	}
}
