/*
 * Finds where save files live and merges the copies of a save file kept in more than one place
 * (internal and external storage, and a backup) into one DataFile.
 */
using System.IO;
using UnityEngine;

public class SaveUtil
{
	/// <summary>
	/// The folder for save files, without a trailing slash.
	/// </summary>
	public static string GetInternalDataPath()
	{
		return Application.persistentDataPath.TrimEnd('/');
	}

	/// <summary>
	/// Android's shared (SD card) storage: here a folder beside the internal one.
	/// </summary>
	static string GetExternalDataPath()
	{
		string path = GetInternalDataPath() + "/External";
		Directory.CreateDirectory(path);
		return path;
	}

	/// <summary>
	/// The internal save file with the external copy's values laid over it: the external copy
	/// wins, so data survives the app's internal storage being cleared.
	/// </summary>
	public static DataFile MergeInternalExternalSaveData(string pName)
	{
		DataFile data = new DataFile(GetInternalDataPath() + "/" + pName + ".txt");
		data.Merge(new DataFile(GetExternalDataPath() + "/" + pName + ".txt"), true);
		return data;
	}

	/// <summary>
	/// The internal save file, with keys it lacks filled from the backup; SaveBackup writes the
	/// backup.
	/// </summary>
	public static DataFile MergeBackupSaveData(string pName)
	{
		DataFile data = new DataFile(GetInternalDataPath() + "/" + pName + ".txt");
		data.backupPath = GetExternalDataPath() + "/" + pName + ".txt";
		data.Merge(new DataFile(data.backupPath), false);
		return data;
	}
}
