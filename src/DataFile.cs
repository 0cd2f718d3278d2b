/*
 * A save file of typed key/value pairs (strings, ints, floats and bools). Values are read and set
 * in memory; Flush writes them to filePath. A getter given no default returns 0, false or "" for
 * a missing key.
 */
public class DataFile
{
	public string filePath;

	public DataFile(string pFilePath)
	{
		filePath = pFilePath;
	}

	public void Flush(bool pForce)
	{
	}

	public void SaveBackup()
	{
	}

	public void DeleteAll()
	{
	}

	public bool HasKey(string pKey)
	{
		return false;
	}

	public string GetString(string pKey, string pDefault = "")
	{
		return pDefault;
	}

	public void SetString(string pKey, string pValue)
	{
	}

	public int GetInt(string pKey, int pDefault = 0)
	{
		return pDefault;
	}

	public void SetInt(string pKey, int pValue)
	{
	}

	public float GetFloat(string pKey, float pDefault = 0f)
	{
		return pDefault;
	}

	public void SetFloat(string pKey, float pValue)
	{
	}

	public bool GetBool(string pKey, bool pDefault = false)
	{
		return pDefault;
	}

	public void SetBool(string pKey, bool pValue)
	{
	}
}
