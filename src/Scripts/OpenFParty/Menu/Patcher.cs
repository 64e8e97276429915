using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using Native;
using UnityEngine;
using Debug = UnityEngine.Debug;
using JsonReader = JsonFx.Json.JsonReader;
using JsonWriter = JsonFx.Json.JsonWriter;


/// <summary>
/// Class containing logic for patch process.
/// </summary>
public class Patcher
{
	private static int GetInfoTimeout = 30000;
	private static int DownloadPatchTimeout = 60000;
	private static int startTime = 0;
	private static int endTime = 0;
	public static int timeUsed = 0;

	public static int totalUpdates = -1;

	public static int downloaded = 0;

	private static Dictionary<string, string> localFiles = new Dictionary<string, string> ();

	public static int localVersion {
		get {
			return PlayerPrefs.GetInt ("MH_GAME_PATCH_VERSION", 0);
		}

		private set {
			PlayerPrefs.SetInt ("MH_GAME_PATCH_VERSION", value);
		}
	}

	public static string patchInfoPath
	{
		get
		{
			return Path.Combine(Application.persistentDataPath, "patchInfo.json");
		}
	}

	public static float currentProgress
	{
		get
		{
			if (totalUpdates == -1) {
				return 0.0f;
			}
			if(totalUpdates > 0) {
				return (float)downloaded / totalUpdates;
			}

			return 1f;
		}
	}
	
	/// <summary>
	/// Starts the patch process.
	/// </summary>
	/// <returns>The patch process starter coroutine.</returns>
	public static void Start(System.Action onBegin, System.Action<int, int, float, string> onUpdate, System.Action onComplete, System.Action<Error, URLRequest> onFailed)
	{
		if(!Core.Config.enablePatch)
		{
			Game.RunAction(onComplete);
			return;
		}
				
		Game.NetworkWaiting ();

		System.Action action = () => GetPatchInfo((json) => 
          {
            // The Patch List.
            Dictionary<string, string> patchItems = new Dictionary<string, string>();

			for (int i = 0; i < json.items.Length; i++) {
				patchItems.Add (json.items [i].name, json.items [i].hash);
			}

			FullIntegrityValidation(patchItems, json.currentVersion, (pendingItems) => {

				if (pendingItems.Count == 0) {
                    RemoveOddFiles(patchItems);
					// save the info file here, once every file matches it
					SaveFileHash(json);
					Game.NetworkCompleted(null);
                    Game.RunAction(onComplete);
                }
                else {
					Game.NetworkCompleted(null);
					if(SystemInformation.AvailableDiskSpace <= Core.Config.MIN_AVAILABLE_DISK_SPACE) {
						Game.RunAction(onFailed, Error.DISK_FULL, null);
						return;
					}
					Game.RunAction(onBegin);
                    startTime = Common.getTimeStamp();
                    Timer.Create(500d, () =>
					      {
						      Proceed(pendingItems, json.currentVersion, onUpdate, onComplete, onFailed);
						      return;
					      }, false).Run();	// let patch bar shown before proceed
                }
            });
        });

        Timer.Create(500d, action, false).Run();		// let patch bar shown before getting patch info

        return;
    }
    private static void GetPatchInfo(System.Action<PatchJSON> onSuccess)
    {
        new URLRequest(Core.Config.Patch_Info_URL, (request) =>  // request list info to server.
		{
            PatchJSON json = JsonReader.Deserialize<PatchJSON>(request.RespondText);
			Game.RunAction(onSuccess, json);
			return;

        }, Game.NetworkFailed, Game.NetworkWaiting).Send(1000, GetInfoTimeout);
        return;
    }

	public static void FastIntegrityValidation(System.Action<bool> callback)
	{
		if(!Core.Config.enablePatch)
		{
			Game.RunAction(callback, true);
			return;
		}

		// Prepare for the full file validation cache.
		Dictionary<string, string> patchItems = new Dictionary<string, string>();
		Dictionary<string, string> pendingItems = new Dictionary<string, string>();

		PatchJSON json = GetLocalPatchJSON();

		if(json == null)
		{
			Game.RunAction(callback, false);
			return;
		}

		for(int i = 0; i < json.items.Length; i++)
		{
			patchItems.Add(json.items[i].name, json.items[i].hash);
		}

		// check whether all files related to the json is exist
		foreach(KeyValuePair<string, string> item in patchItems)
		{
			if(!CheckExists(item.Key))
			{
				pendingItems.Add(item.Key, item.Value);
			}
		}

		Game.RunAction(callback, patchItems.Count > 0 && pendingItems.Count == 0);
	}

    public static void FullIntegrityValidation(Dictionary<string, string> patchItems, int version, System.Action<Dictionary<string, string>> onSucess)
    {
        // Prepare for the full file validation cache.
        Dictionary<string, string> pendingItems = new Dictionary<string, string>();

        // check whether all files related to the json is exist in format $file.unity3d
        foreach (KeyValuePair<string, string> item in patchItems)
        {
			if(!CheckExists(item.Key) || !FileHash(item.Key, item.Value))
			{
				pendingItems.Add(item.Key, item.Value);
			}
        }

		totalUpdates = pendingItems.Count;

        Game.RunAction(onSucess, pendingItems);
    }

	private static PatchJSON GetLocalPatchJSON()
	{
		PatchJSON json = null;

		if(File.Exists(patchInfoPath))
		{
			try {
				StreamReader reader = new StreamReader(patchInfoPath);
				string jsonString = reader.ReadToEnd();
				reader.Close();

				json = JsonReader.Deserialize<PatchJSON>(jsonString);
			} catch {
				
			}
		}

		return json;
	}

	private static Dictionary<string, string> GetLocalFileHash()
	{
		if(localFiles.Count == 0) {
			PatchJSON json = GetLocalPatchJSON ();
			if(json != null)
			{
				for(int i = 0; i < json.items.Length; i++)
				{
					localFiles.Add(json.items[i].name, json.items[i].hash);
				}
			}
		}
		
		return localFiles;
	}

	private static void SetLocalFileHash(string name, string hash)
	{
		if(localFiles.ContainsKey (name)) {
			localFiles[name] = hash;
		} else {
			localFiles.Add(name, hash);
		}
	}
	
	private static void SaveLocalFileHash()
	{
		PatchJSON json = new PatchJSON ();
		json.currentVersion = localVersion;
		List<PatchJSON.PatchItem> items = new List<PatchJSON.PatchItem> ();
		foreach(KeyValuePair<string, string> item in localFiles)
		{
			items.Add(new PatchJSON.PatchItem (){ name = item.Key, hash = item.Value});
		}

		json.items = items.ToArray ();

		if (File.Exists (patchInfoPath)) {
			File.Delete (patchInfoPath);
		}

		SaveFileHash (json);
	}

	private static void SaveFileHash(PatchJSON json)
	{
		if(File.Exists (patchInfoPath))
		{
			File.Delete(patchInfoPath);
		}

		File.WriteAllText (patchInfoPath, JsonWriter.Serialize (json));
	}
	

    /// <summary>
    /// Proceeds to the next pending file.
    /// </summary>
    /// <returns>The patch files.</returns>
    /// <param name="pendingFiles">Pending files.</param>
    /// <param name="version">Patch Version</param>
    private static void Proceed(Dictionary<string, string> pendingItems, int currentVersion, System.Action<int, int, float, string> onUpdate, System.Action onComplete, System.Action<Error, URLRequest> onFailed)
    {
        if (pendingItems.Count > 0)
        {
			KeyValuePair<string, string> obj = pendingItems.First ();

			string key = obj.Key;

			pendingItems.Remove(key);

			System.Action onSuccess = () => {
				string nextMsg = Locale.t("MENU_91");
                if(pendingItems.Count > 0)
                {
                    nextMsg = pendingItems.First().Key;
                }

				downloaded++;

                Game.RunAction(onUpdate, downloaded, totalUpdates, currentProgress, nextMsg);

                Proceed(pendingItems, currentVersion, onUpdate, onComplete, onFailed);
				return;
			};

			DownloadPatchFile (key, currentVersion, obj.Value, onSuccess, onFailed);
                
            return;
        }

        // Indicates version for next patch and completion for Patcher.
		localVersion = currentVersion;
		SaveLocalFileHash ();
		CleanUp ();

		endTime = Common.getTimeStamp();
		timeUsed = endTime - startTime;
		Watchdog.Log ("Patch time: " + timeUsed);

		Game.RunAction(onComplete);
        return;
    }

	private static void DownloadPatchFile(string name, int version, string hash, System.Action onSuccess, System.Action<Error, URLRequest> onFailed, bool tryLocal = true)
	{
		EnsureStoragePath ();

		string path = Core.Config.Patch_Server_URL + "/" + version.ToString() + "/" + name + ".zip" + "?t=" + Watchdog.GetTimeStamp().ToString ();	// let the server flush the cache

#if UNITY_ANDROID
        if (tryLocal) {
			string localPath = "jar:file://" + Application.dataPath + "!/assets/" + name + ".zip";

			AndroidJavaClass asset = new AndroidJavaClass ("com.zentatix.tos.plugins.AssetsExists");

			if (asset.CallStatic<bool> ("Check", name + ".zip")) {
				Watchdog.Log ("Download from local: " + name);
				path = localPath;
			}
		}
#endif

        new URLRequest(path, delegate (URLRequest request)
        {
            // Anyway, let's show where the file will be downloaded into.
            string dPath = Path.Combine(GetTemporaryPath(), "patch.zip");

            try
            {
                File.WriteAllBytes(dPath, request.RespondByteArray);
                Watchdog.Log("Successfully downloaded \"" + path + "\" to \"" + dPath + "\", start unzip");

                UnzipFile(dPath, GetStoragePath());
                Watchdog.Log("End unzip");

                string hashInfo = GetFileHash(name);

                if (hash != hashInfo)
                {
                    if (tryLocal)
                    {
                        Watchdog.Log("Local file hash mismatch: " + name);
                        DownloadPatchFile(name, version, hash, onSuccess, onFailed, false);
                    }
                    else
                    {
                        Watchdog.Log("File hash : " + hashInfo + "\nExpected: " + hash);
                        Game.RunAction(onFailed, Error.HASH_ERROR, request);
                    }
                }
                else
                {
                    SetLocalFileHash(name, hashInfo);
                    Game.RunAction(onSuccess);
                }
            }
            catch (System.Exception ex)
            {
                Watchdog.Log(ex.Message);

                int hresult = Marshal.GetHRForException(ex) & (65535);
                switch (hresult)
                {
                    case (int)ERROR_CODE.ERROR_DISK_FULL:
                    case (int)ERROR_CODE.ERROR_HANDLE_DISK_FULL:
                        Game.RunAction(onFailed, Error.DISK_FULL, request);
                        break;
                    default:
                        Game.RunAction(onFailed, Error.UNKNOWN, request);
                        break;
                }
            }
        }, delegate (URLRequest request)
        {
            Game.NetworkFailed(request);
        }, null).Send(1, DownloadPatchTimeout);
    }


	private static void CleanUp()
	{
		RemoveTemporaryFiles ();
		
		System.GC.Collect ();
	}

	private static void RemoveTemporaryFiles()
	{
		string tempFile = Path.Combine(GetTemporaryPath(), "patch.zip");
		if(File.Exists (tempFile)) {
			File.Delete(tempFile);
		}
	}

    private static void RemoveOddFiles(Dictionary<string, string> patchItems)
    {
        Dictionary<string, string> files = GetLocalFileHash();
        foreach (KeyValuePair<string, string> file in files)
        {
            string filePath = GetPathByName(file.Key);
            if (!patchItems.ContainsKey(file.Key) && File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }
    }

	private static void RemovePatchInfoFile()
	{
		if(File.Exists(patchInfoPath))
		{
			File.Delete(patchInfoPath);
		}
	}

    /// <summary>
    /// Removes the storage directory for downloaded patch files.
    /// </summary>
    public static void RemoveStoragePath()
	{
		string localDirPath = GetStoragePath();
		if (Directory.Exists (localDirPath)) {
			DirectoryInfo directory = new DirectoryInfo(localDirPath);
			FileInfo[] files = directory.GetFiles();
			foreach(FileInfo file in files)
			{
				File.Delete(file.FullName);
			}
			
			Directory.Delete(localDirPath);
			files = null;
		}
	}
	
	/// <summary>
	/// Check name and hash.
	/// </summary>
	private static bool FileHash(string name, string hash)
	{
		Dictionary<string, string> files = GetLocalFileHash ();
		string localHash = string.Empty;
		if(files.ContainsKey(name))
		{
			localHash = files[name];
		}
		else
		{
			localHash = GetFileHash(name);
			SetLocalFileHash(name, localHash);
		}

		return localHash == hash;
	}

	private static string GetFileHash(string name)
	{
		byte[] hash;
		string hashString = string.Empty;
		SHA1CryptoServiceProvider crypto = new SHA1CryptoServiceProvider();
		byte[] buffer = File.ReadAllBytes(GetPathByName(name));
		hash = crypto.ComputeHash(buffer, 0, buffer.Length);
		hashString = System.BitConverter.ToString(hash).Replace("-", string.Empty);
		crypto.Clear();
		return hashString;
	}

    /// <summary>
    /// Gets the storage path.
    /// </summary>
    /// <returns>The storage path.</returns>
    public static string GetStoragePath()
    {
        return Path.Combine(Application.persistentDataPath, "bundles");
    }

	/// <summary>
	/// Gets the cache path.
	/// </summary>
	/// <returns>The temporary path.</returns>
	public static string GetTemporaryPath()
	{
		return Path.Combine(Application.temporaryCachePath, "tmp");
	}

	/// <summary>
	/// Gets the path by its name.
	/// </summary>
	/// <returns>The path by name.</returns>
	/// <param name="name">Name.</param>
	public static string GetPathByName(string name)
	{
        return Path.Combine(GetStoragePath(), name + ".unity3d");
	}

	/// <summary>
	/// Ensures the storage path exists.
	/// </summary>
	private static void EnsureStoragePath()
	{
		// Make sure the directory exists here.
		string localDirPath = GetStoragePath();
		string tempPath = GetTemporaryPath ();

		if(!Directory.Exists(localDirPath)) {
			Directory.CreateDirectory(localDirPath);
		}

		if(!Directory.Exists(tempPath)) {
			Directory.CreateDirectory(tempPath);
		}
	}

	private static bool CheckExists(string name)
	{
		return File.Exists (GetPathByName(name));
	}
	
	//simple soultion, can parse .unity3d
	private static void UnzipFile(string path, string destination, string password = "")
	{
		ZipFile file = null;
		FileStream inStream = null;
		Stream zipStream = null;
		try
		{
			string destinationRoot = Path.GetFullPath(destination);
			if (!destinationRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				destinationRoot += Path.DirectorySeparatorChar;
			}

			inStream = File.OpenRead(path);
			file = new ZipFile(inStream);

			if (!string.IsNullOrEmpty(password))
			{
				file.Password = password;
			}

			foreach (ZipEntry entry in file)
			{
				if (!entry.IsFile) {
					continue;
				}
				
				string entryFileName = entry.Name;

				string fullZipToPath = Path.GetFullPath(Path.Combine(destination, entryFileName));
				if (!fullZipToPath.StartsWith(destinationRoot, System.StringComparison.Ordinal))
				{
					continue;
				}

				byte[] buffer = new byte[4096];// 4K is optimum
				zipStream = file.GetInputStream(entry);

				string directoryName = Path.GetDirectoryName(fullZipToPath);
				if (directoryName.Length > 0)
				{
					Directory.CreateDirectory(directoryName);
				}

				using (FileStream streamWriter = File.Create(fullZipToPath))
				{
					ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
				}
			}
		}
		catch(System.Exception e)
		{
			throw e;
		}
		finally
		{
			if (file != null)
			{
				file.IsStreamOwner = true;
				file.Close();
			}

			if(inStream != null)
			{
				inStream.Close();
			}
			
			if(zipStream != null)
			{
				zipStream.Close();
			}
		}
    }

	public enum Error
	{
		LIST_NOT_AVAILABLE,
		DOWNLOAD_ERROR,
		HASH_ERROR,
		USER_CANCELED,
		DISK_FULL,
		UNKNOWN
	}
	
	public class PatchJSON
	{
		public int currentVersion;
		public PatchItem[] items;
		
		public class PatchItem
		{
			public string name;
			public string hash;
		}
	}
	
	
}
