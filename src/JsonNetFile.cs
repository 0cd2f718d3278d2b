/*
 * Keeps one settings table in up to three layers and reads values with the newest layer winning: a
 * JSON file bundled in Resources, a copy saved on the device, and a copy fetched from the server.
 * The constructor loads the bundled and saved layers straight away, then starts a coroutine that
 * fetches the server copy, writes it over the saved file and reports progress through
 * RequestStateUpdated. ReloadFromServer repeats the fetch once the last reply is more than ten
 * minutes old. The typed getters go through GetValue, so a key takes its value from the remote
 * layer first, then the saved layer, then the bundled one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/*
 * Values are looked up first in the remote json, then in the saved copy,
 * then in the json bundled in Resources.
 */ 

public class JsonNetFile {
	public enum RequestState {WAITING, SUCCEEDED, FAILED}
	public enum JsonDataSource {LOCAL, SAVED, REMOTE}

	private const string BASE_URL = "/BagIt/";
	/// <summary>
	/// Age in seconds after which ReloadFromServer may fetch again, so 600 means a reply counts as
	/// fresh for ten minutes.
	/// </summary>
	private const int REMOTE_LIFESPAN_SECONDS = 600;

	private RequestState requestState;
	
	private Dictionary<string, object> localDict;
	private Dictionary<string, object> savedDict;
	private Dictionary<string, object> remoteDict;
	
	private string netFileId;
	/// <summary>
	/// Stays DateTime.MinValue until the first reply, so the first ReloadFromServer call always
	/// passes the age check.
	/// </summary>
	private DateTime remoteReceivedTime;

	public JsonNetFile(string pResourcesPath) : this(pResourcesPath, string.Empty) { }

	public JsonNetFile(string pResourcePath, string pNetFileId) {
		netFileId = pNetFileId;
		// The state starts as SUCCEEDED, so a table built without a net file id reports success
		// even though it never fetches anything.
		SetRemoteRequestState(RequestState.SUCCEEDED);

		// This json is inside Resources/*.json
		if (pResourcePath != null && pResourcePath != string.Empty) {
			LoadLocalJson(pResourcePath);
		}
		// This json is in GameFS
		if (pNetFileId != null && pNetFileId != string.Empty) {
			// The saved copy is loaded before the fetch starts, so lookups have saved values while
			// the request is still running.
			LoadSavedJson(pNetFileId);
			// This class is not a MonoBehaviour, so the coroutine runs on Managers.Game.
			Managers.Game.StartCoroutine(LoadRemoteJson(pNetFileId));	
		}
	}
		
	public event Action<RequestState> RequestStateUpdated;
	
	// --- Load JSON from Resources when default
	private void LoadLocalJson(string pResourcePath) {
		TextAsset jsonAsset = Resources.Load(pResourcePath, typeof(TextAsset)) as TextAsset;
		if (jsonAsset != null) {
			// A missing asset or text that is not a JSON object leaves localDict null, and the
			// bundled layer is then skipped in lookups.
			TryParseJson(jsonAsset.text, out localDict);
		}
	}

	// --- Load JSON from saved path
	private void LoadSavedJson(string pFileName) {
		string internalPathToSave = SaveUtil.GetInternalDataPath() + "/" + pFileName;
		if (System.IO.File.Exists(internalPathToSave)) {	
			System.IO.StreamReader fileReader = new System.IO.StreamReader(internalPathToSave);
			string vaultData = fileReader.ReadToEnd();
			fileReader.Close();
			TryParseJson(vaultData, out savedDict);
		}
	}
	
	private void DeleteSavedJson(string pFileName) {
		string internalPathToSave = SaveUtil.GetInternalDataPath() + "/" + pFileName;
		System.IO.File.Delete(internalPathToSave);
	}	

	private IEnumerator LoadRemoteJson(string pNetFileId) {
		// Until the new reply is parsed, lookups fall back to the saved and bundled layers.
		remoteDict = null;	// Cleanup

		// Make sure we can get the full url
		string requestUrl = BASE_URL + pNetFileId;
		bool gotFullUrl = false;
		string fullUrl = string.Empty;
		// Connect reports back through a callback, and the loop below polls the flag it sets for
		// up to ten seconds of frame time.
		Managers.PlayerIO.Connect(() => {
			fullUrl = Managers.PlayerIO.GetGameFSUrl(requestUrl);
			gotFullUrl = true;
		});

		// 10 Second timeout
		float timer = 0.0f;
		while (timer < 10.0f && !gotFullUrl) {
			timer += Time.deltaTime;
			yield return null;
		}

		WWW remoteJsonRequest = new WWW(fullUrl);
		// Stays WAITING until one of the branches below sets a final state.
		SetRemoteRequestState(RequestState.WAITING);
		
		// 10 Second timeout
		timer = 0.0f;
		while (timer < 10.0f && !remoteJsonRequest.isDone) { 
			timer += Time.deltaTime;
			yield return null; 
		}
		
		if(!remoteJsonRequest.isDone) {
			//  Time hass passed
			Debug.Log("Time out!");
			SetRemoteRequestState(RequestState.FAILED);
			yield break;
		}
		
		if(remoteJsonRequest.error == null) {

			// After challenge delation
			if (remoteJsonRequest.text != null && remoteJsonRequest.text.ToLower().Contains("gone")) {
				DeleteSavedJson(pNetFileId);
				savedDict = null;
				remoteDict = null;
				remoteReceivedTime = System.DateTime.Now;
				SetRemoteRequestState(RequestState.SUCCEEDED);
			}
			
			else {
				// If parsing fails, the remote layer stays null and the saved file is left
				// unchanged.
				bool jsonParsed = TryParseJson(remoteJsonRequest.text, out remoteDict);
				if (!jsonParsed) {
					SetRemoteRequestState(RequestState.FAILED);
					yield break;
				}
				
				// Try to save remote Json
				System.IO.StreamWriter fileWriter = System.IO.File.CreateText(SaveUtil.GetInternalDataPath() + "/" + pNetFileId);
				if (fileWriter != null) {
					fileWriter.Write(remoteJsonRequest.text);
					fileWriter.Close();
				}	
				
				remoteReceivedTime = System.DateTime.Now;
				SetRemoteRequestState(RequestState.SUCCEEDED);
			}
			
		}
		
		else {
			Debug.Log("WWW Error: " + remoteJsonRequest.error);
			// An error that mentions 410 or 403 drops the saved copy. The remote layer was already
			// cleared at the start, so only bundled values remain.
			if (remoteJsonRequest.error.Contains("410") || remoteJsonRequest.error.Contains("403")) {
				DeleteSavedJson(pNetFileId);
				savedDict = null;
				remoteReceivedTime = System.DateTime.Now;
				SetRemoteRequestState(RequestState.SUCCEEDED);
			} else if (remoteJsonRequest.error.ToLower().Contains("filenotfound")) {
				DeleteSavedJson(pNetFileId);
				savedDict = null;
				remoteDict = null;
				remoteReceivedTime = System.DateTime.Now;
				SetRemoteRequestState(RequestState.SUCCEEDED);
			} else {
				SetRemoteRequestState(RequestState.FAILED);
			}
		}	
	}
	
	public void ReloadFromServer() {
		// Example: a reply received 601 seconds ago gives 601 > 600, so the data is fetched again;
		// at exactly 600 seconds it is not.
		double secondsSinceLastReceived = DateTime.Now.Subtract(remoteReceivedTime).TotalSeconds;
		if (secondsSinceLastReceived > REMOTE_LIFESPAN_SECONDS && GetRemoteRequestState() != RequestState.WAITING) {
			Managers.Game.StartCoroutine(LoadRemoteJson(netFileId));	
			// Setting WAITING straight after starting the coroutine blocks a second call from
			// starting another fetch while this one runs.
			SetRemoteRequestState(RequestState.WAITING);
		}
	}	
	
	// --- Parse String into json Dictionary
	private bool TryParseJson(string jsonText, out Dictionary<string, object> jsonDict) {
		bool success = false;
		jsonDict = null;		
		if (jsonText != null) {
			object jsonDeserial = MiniJSON.Json.Deserialize(jsonText);
			// Only a top-level JSON object counts as success. Arrays, single values and malformed
			// text all return false with a null dictionary.
			if (jsonDeserial is Dictionary<string, object>) {
				jsonDict = (Dictionary<string, object>) jsonDeserial;
				success = true;
			}
		}
		return success;
	}
	
	public RequestState GetRemoteRequestState() {
		return requestState;	
	}
	
	/// <summary>
	/// Listeners are told on every call, even when the state has not changed.
	/// </summary>
	private void SetRemoteRequestState(RequestState pNewRequestState) {
		requestState = pNewRequestState;
		if (RequestStateUpdated != null) {
			RequestStateUpdated(requestState);
		}
	}

	/// <summary>
	/// The first layer that has the key wins, even when its value is of a type the typed getter
	/// cannot use. The getter then returns its default rather than looking in a lower layer.
	/// </summary>
	private object GetValue(string pKey) {
		if (remoteDict != null && remoteDict.ContainsKey(pKey)) {
			return remoteDict[pKey];
		} else if (savedDict != null && savedDict.ContainsKey(pKey)) {
			return savedDict[pKey];
		} else if (localDict != null && localDict.ContainsKey(pKey)) {
			return localDict[pKey];
		}
		return null;
	}
		
	/// <summary>
	/// Returns an empty string when the key is missing or its value is not a string.
	/// </summary>
	public string GetStringValue(string pKey) {
		string value = string.Empty;
		object obj = GetValue(pKey);
		if (obj != null && obj.GetType() == typeof(string)) {
			value = (string) obj;
		}
		return value;
	}

	/// <summary>
	/// Example: a stored 2.9 comes back as 2 because the cast to int drops the fraction. A missing
	/// key or a value of another type gives 0.
	/// </summary>
	public int GetIntValue(string pKey) {
		int value = 0;
		object obj = GetValue(pKey);
		if (obj != null) {
			if (obj.GetType() == typeof(int)) {
				value = (int) obj;
			} else if (obj.GetType() == typeof(double)){
				double d = (double) obj;
				value = (int) d;
			} else if (obj.GetType() == typeof(long)){
				long l = (long) obj;
				value = (int) l;
			}
		}
		return value;
	}	
	
	/// <summary>
	/// Accepts int, double or long values and widens them to double. A missing key or any other
	/// type gives 0.0.
	/// </summary>
	public double GetDoubleValue(string pKey) {
		double value = 0.0;
		object obj = GetValue(pKey);
		if (obj != null) {
			if (obj.GetType() == typeof(int)) {
				value = (int) obj;
			} else if (obj.GetType() == typeof(double)){
				value = (double) obj;
			} else if (obj.GetType() == typeof(long)){
				value = (long) obj;
			} 
		}
		return value;
	}		

	/// <summary>
	/// Unlike GetValue, this returns every layer that holds the key, each labelled with its source,
	/// so callers can compare the layers.
	/// </summary>
	public Dictionary<JsonDataSource, object> GetKeyValues(string pKey) {
		Dictionary<JsonDataSource, object> json = new Dictionary<JsonDataSource, object>();
		if (localDict != null && localDict.ContainsKey(pKey)) {
			json.Add(JsonDataSource.LOCAL, localDict[pKey]);
		}
		if (savedDict != null && savedDict.ContainsKey(pKey)) {
			json.Add(JsonDataSource.SAVED, savedDict[pKey]);
		}
		if (remoteDict != null && remoteDict.ContainsKey(pKey)) {
			json.Add(JsonDataSource.REMOTE, remoteDict[pKey]);
		}
		return json;
	}
}
