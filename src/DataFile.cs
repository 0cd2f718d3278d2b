/*
 * A save file of typed key/value pairs (strings, ints, floats and bools), one "key=type:value" line
 * each. The file is read when the DataFile is made; values are read and set in memory, and Flush
 * writes them to filePath. A getter given no default returns 0, false or "" for a missing key.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

public class DataFile
{
	public string filePath;
	public string backupPath;

	Dictionary<string, string> values = new Dictionary<string, string>();
	bool dirty;

	public DataFile(string pFilePath)
	{
		filePath = pFilePath;
		if (File.Exists(filePath))
		{
			foreach (string line in File.ReadAllLines(filePath))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
				{
					values[Unescape(line.Substring(0, eq))] = line.Substring(eq + 1);
				}
			}
		}
	}

	/// <summary>
	/// Copies the other file's values in: all of them when pOverwrite, otherwise only missing keys.
	/// </summary>
	public void Merge(DataFile pOther, bool pOverwrite)
	{
		foreach (KeyValuePair<string, string> kv in pOther.values)
		{
			if (pOverwrite || !values.ContainsKey(kv.Key))
			{
				values[kv.Key] = kv.Value;
				dirty = true;
			}
		}
	}

	/// <summary>
	/// Writes the file when something changed, or always when pForce.
	/// </summary>
	public void Flush(bool pForce)
	{
		if (dirty || pForce)
		{
			Write(filePath);
			dirty = false;
		}
	}

	public void SaveBackup()
	{
		if (backupPath != null)
		{
			Write(backupPath);
		}
	}

	void Write(string pPath)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(pPath));
		StringBuilder text = new StringBuilder();
		foreach (KeyValuePair<string, string> kv in values)
		{
			text.Append(Escape(kv.Key)).Append('=').Append(kv.Value).Append('\n');
		}
		File.WriteAllText(pPath, text.ToString());
	}

	public void DeleteAll()
	{
		values.Clear();
		dirty = true;
	}

	public bool HasKey(string pKey)
	{
		return values.ContainsKey(pKey);
	}

	string Get(string pKey, char pType)
	{
		string stored;
		if (values.TryGetValue(pKey, out stored) && stored.Length >= 2 && stored[0] == pType && stored[1] == ':')
		{
			return stored.Substring(2);
		}
		return null;
	}

	void Set(string pKey, char pType, string pValue)
	{
		values[pKey] = pType + ":" + pValue;
		dirty = true;
	}

	public string GetString(string pKey, string pDefault = "")
	{
		string v = Get(pKey, 's');
		return v != null ? Unescape(v) : pDefault;
	}

	public void SetString(string pKey, string pValue)
	{
		Set(pKey, 's', Escape(pValue ?? ""));
	}

	public int GetInt(string pKey, int pDefault = 0)
	{
		string v = Get(pKey, 'i');
		return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : pDefault;
	}

	public void SetInt(string pKey, int pValue)
	{
		Set(pKey, 'i', pValue.ToString(CultureInfo.InvariantCulture));
	}

	public float GetFloat(string pKey, float pDefault = 0f)
	{
		string v = Get(pKey, 'f');
		return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : pDefault;
	}

	public void SetFloat(string pKey, float pValue)
	{
		Set(pKey, 'f', pValue.ToString("R", CultureInfo.InvariantCulture));
	}

	public bool GetBool(string pKey, bool pDefault = false)
	{
		string v = Get(pKey, 'b');
		return v != null ? v == "1" : pDefault;
	}

	public void SetBool(string pKey, bool pValue)
	{
		Set(pKey, 'b', pValue ? "1" : "0");
	}

	static string Escape(string s)
	{
		return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
	}

	static string Unescape(string s)
	{
		StringBuilder b = new StringBuilder();
		for (int i = 0; i < s.Length; i++)
		{
			if (s[i] == '\\' && i + 1 < s.Length)
			{
				char c = s[++i];
				b.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
			}
			else
			{
				b.Append(s[i]);
			}
		}
		return b.ToString();
	}
}
