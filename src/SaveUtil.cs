/*
 * Finds where save files live and merges the copies of a save file kept in more than one place
 * (internal and external storage, and a backup) into one DataFile.
 */
public class SaveUtil
{
	/// <summary>
	/// The folder for save files, without a trailing slash.
	/// </summary>
	public static string GetInternalDataPath()
	{
		return string.Empty;
	}

	public static DataFile MergeInternalExternalSaveData(string pName)
	{
		return null;
	}

	public static DataFile MergeBackupSaveData(string pName)
	{
		return null;
	}
}
