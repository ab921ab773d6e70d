/*
 * Saves, loads and deletes one object graph in a single file under persistentDataPath using
 * BinaryFormatter. Serialize overwrites that file, Deserialize returns null when it is absent, and
 * Dispose deletes it.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class Serializer
{
	/// <summary>
	/// One fixed path shared by all three methods, so each save replaces the single stored object.
	/// </summary>
	public static string NotificationDataPath = Application.persistentDataPath + "/notificationData";

	/// <summary>
	/// 指定したパスにシリアライズデータを保存
	/// </summary>
	public static void Serialize(object obj)
	{
		// FileMode.Create truncates an existing file, so the old data is gone even if
		// serialization then fails.
		var stream = new FileStream(NotificationDataPath, FileMode.Create);
		var binaryFormatter = new BinaryFormatter();
		
		try
		{
			binaryFormatter.Serialize(stream, obj);
		}
		catch (System.Runtime.Serialization.SerializationException se)
		{
			Debug.Log(se.Message);
			// The exception is logged and rethrown unchanged; the finally block still closes the
			// stream on both paths.
			throw;
		}
		finally
		{
			stream.Close();
		}
	}

	/// <summary>
	/// 指定したパスからデシリアライズして返却
	/// </summary>
	public static object Deserialize()
	{
		// Checked first so that a missing file gives null rather than an exception from opening
		// the stream.
		if (FileManager.Exists(NotificationDataPath))
		{
			var stream = new FileStream(NotificationDataPath, FileMode.Open);

			try
			{
				var binaryFormatter = new BinaryFormatter();
				return binaryFormatter.Deserialize(stream);
			}
			catch (System.Runtime.Serialization.SerializationException se)
			{
				Debug.Log(se.Message);
				throw;
			}
			finally
			{
				stream.Close();
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// デシリアライズしたオブジェクトを削除
	/// </summary>
	public static void Dispose()
	{
		FileManager.DeleteFile(NotificationDataPath);
	}
}
