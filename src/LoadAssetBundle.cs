/*
 * Keeps one loader object alive across scenes that reads a JSON list of bundle entries from the
 * temporary cache into assetBundleAndVersionDic, writes that list back, and loads Android asset
 * bundles in coroutines. InitAssetBundleAndVersionDic has to fill the dictionary before either
 * cache-based loader runs. Those loaders look up the file name plus platformSuffix, then use the
 * entry's first element as the URL and its second as the cache version. The StreamingAssets
 * loaders skip the dictionary and build their path from Const.streamingAssetsPath. Every loader
 * reports progress 0, then the adjusted WWW progress, then 0.99, calls onComplete, and reports 1
 * last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;

public class LoadAssetBundle : MonoBehaviour
{

	#region 单例 ==================================
	private static LoadAssetBundle mInstance = null;

	/// <summary>
	/// Returns the existing instance, or creates a new GameObject that carries this component and
	/// is kept across scene loads. A copy placed in a scene claims the slot first, in its Awake.
	/// </summary>
	public static LoadAssetBundle Instance {
		get {
			if (mInstance == null) {
				GameObject go = new GameObject ("LoadAssetBundle");
				mInstance = go.AddComponent<LoadAssetBundle> ();

				DontDestroyOnLoad (go);
			}

			return mInstance;
		}
	}
	#endregion

	//平台后缀名
	public string platformSuffix;

	//AssetBundle及其版本号的JSON文件的PATH
	private string assetBundleAndVersionFilePath = Application.temporaryCachePath + "/" + "AssetBundleAndVersion.txt";

	//AssetBundle及其版本号的ditionary
	public Dictionary<string, string[]> assetBundleAndVersionDic = new Dictionary <string, string[]> ();

	/// <summary>
	/// The usual Android URL form for the assets folder inside the APK, which Application.dataPath
	/// points to.
	/// </summary>
	public static readonly string streamingAssetsPath = "jar:file://" + Application.dataPath + "!/assets/";

	/// <summary>
	/// Awake also runs inside AddComponent in Instance, so mInstance already holds this when that
	/// assignment follows. The suffix is set to the Android name on every Awake.
	/// </summary>
	void Awake ()
	{
		if (mInstance == null) {
			mInstance = this;
		}

		platformSuffix = "_Android.assetbundle";
	}





	#region AssetBundle及其版本号的dictionary的管理 ==================================
	public IEnumerator InitAssetBundleAndVersionDic (objectStringDelegate finishCallBack, 
                                                     voidDelegate errorCallback, voidDelegate allCompleteCallback)
	{
		using (WWW www = new WWW (Const.wwwPrefix + assetBundleAndVersionFilePath)) {
			yield return www;

			if (string.IsNullOrEmpty (www.error)) {
				AssetBundleAndVersion tempAssetBundleAndVersion = new AssetBundleAndVersion ();

				try {
					DeJson.Deserializer decoder = new DeJson.Deserializer ();
					tempAssetBundleAndVersion = decoder.Deserialize<AssetBundleAndVersion> (www.text);

					foreach (string[] tempData in tempAssetBundleAndVersion.data) {
						assetBundleAndVersionDic.Add (tempData [0], tempData);
					}

					if (allCompleteCallback != null) {
						allCompleteCallback ();
					}
				} catch (Exception ex) {
					if (finishCallBack != null) {
						finishCallBack (null, "InitAssetBundleAndVersionDic--ex:" + ex.ToString ());
					}

					if (errorCallback != null) {
						errorCallback ();
					}
				}
			} else {
				if (finishCallBack != null) {
					finishCallBack (null, null);
				}
			}
		}
	}

	/// <summary>
	/// Empties the file, waits half a second, then snapshots the dictionary as it stands after the
	/// wait and writes it out as JSON. errorCallback can fire once for each failing step, and a
	/// failure in the first step does not stop the write attempt.
	/// </summary>
	public IEnumerator UpdateAssetBundleAndVersionDic (voidDelegate errorCallback)
	{
		FileStream fs = null;

		try {
			// File.Create truncates an existing file, so the later OpenWrite writes into an empty
			// file and no tail remains from a longer earlier content.
			fs = File.Create (assetBundleAndVersionFilePath);
			fs.Close ();
		} catch (Exception ex) {
			Debug.Log ("UpdateAssetBundleAndVersionDic--1--ex:" + ex.ToString ());

			if (errorCallback != null) {
				errorCallback ();
			}
		}

		yield return new WaitForSeconds (0.5f);

		AssetBundleAndVersion tempAssetBundleAndVersion = null;
		string jsonData = null;
		int i = 0;
		byte[] byteArray = null;

		try {
			tempAssetBundleAndVersion = new AssetBundleAndVersion ();
			tempAssetBundleAndVersion.data = new string[assetBundleAndVersionDic.Count][];
            
			foreach (string[] tempData in assetBundleAndVersionDic.Values) {
				// Only the first two elements of each entry are kept; an entry shorter than two
				// throws and goes to the catch below.
				tempAssetBundleAndVersion.data [i] = new string[2];
                
				tempAssetBundleAndVersion.data [i] [0] = tempData [0];
				tempAssetBundleAndVersion.data [i] [1] = tempData [1];
                
				i++;
			}

			jsonData = DeJson.Serializer.Serialize (tempAssetBundleAndVersion, false);
			byteArray = Encoding.Default.GetBytes (jsonData);

			fs = File.OpenWrite (assetBundleAndVersionFilePath);
			fs.Write (byteArray, 0, byteArray.Length);
			fs.Close ();
		} catch (Exception ex) {
			Debug.LogError ("UpdateAssetBundleAndVersionDic--2--ex:" + ex.ToString ());
            
			if (errorCallback != null) {
				errorCallback ();
			}
		}
	}

	/// <summary>
	/// Shape of the JSON file: each inner array is one entry, with the key and URL first and the
	/// version second.
	/// </summary>
	public class AssetBundleAndVersion
	{
		public string[][] data;
	}
	#endregion //AssetBundle及其版本号的dictionary的管理







	#region 方式一：异步加载Unity5中的AssetBundle ==================================
	//Loader from Cache
	public void LoadAssetBundleAsyncFromCache (string fileName, assetBundleDelegate onComplete, 
                                               floatDelegate onProgressChange)
	{
		StartCoroutine (LoadAssetBundleFromCache (fileName, onComplete, onProgressChange));
	}
    
	private IEnumerator LoadAssetBundleFromCache (string fileName, assetBundleDelegate onComplete, 
                                                  floatDelegate onProgressChange)
	{
		if (onProgressChange != null) {
			onProgressChange (0);
		}

		// Throws KeyNotFoundException when there is no entry for the name, for example before
		// InitAssetBundleAndVersionDic has finished. int.Parse throws if the version is not an
		// integer.
		string[] tempAssetBundleAndVersion = assetBundleAndVersionDic [fileName + platformSuffix];
		// LoadFromCacheOrDownload reuses a copy cached under the same URL and version, and
		// downloads only when that pair is not already cached.
		using (WWW bundle = WWW.LoadFromCacheOrDownload (tempAssetBundleAndVersion [0], int.Parse (tempAssetBundleAndVersion [1]))) {
			float progress = 0;

			while (true) {
				// Yielding a plain value waits one frame, so progress is polled once per frame.
				yield return 1;

				if (progress != bundle.progress) {
					progress = bundle.progress;

					if (onProgressChange != null) {
						// Reports 0.01 less than the raw progress, clamped at 0, so that 1 is kept
						// for after onComplete; a raw value of 0.5 shows as 0.49.
						onProgressChange (Mathf.Max (0, progress - 0.01f));
					}
				}

				if (bundle.isDone) {
					progress = 0.99f;
					if (onProgressChange != null) {
						onProgressChange (progress);
					}
					break;
				}
			}
            
			// The bundle is not unloaded here; onComplete receives it and the caller decides when
			// to unload it.
			AssetBundle ab = bundle.assetBundle;

			if (onComplete != null) {
				onComplete (ab);
			}

			if (onProgressChange != null) {
				onProgressChange (1);
			}
		}
	}

	//Loader from StreamingAssets
	public void LoadAssetBundleAsyncFromStreamingAssets (string fileName, assetBundleDelegate onComplete, 
                                                         floatDelegate onProgressChange)
	{
		StartCoroutine (LoadAssetBundleFromStreamingAssets (fileName, onComplete, onProgressChange));
	}

	private IEnumerator LoadAssetBundleFromStreamingAssets (string fileName, assetBundleDelegate onComplete, 
                                                            floatDelegate onProgressChange)
	{
		// Reads straight from StreamingAssets with no version caching, so the dictionary does not
		// need to be filled.
		string path = Const.streamingAssetsPath + fileName + platformSuffix;
        
		if (onProgressChange != null) {
			onProgressChange (0);
		}
        
		using (WWW bundle = new WWW( path)) {
			float progress = 0;
            
			while (true) {
				yield return 1;

				if (progress != bundle.progress) {
					progress = bundle.progress;

					if (onProgressChange != null) {
						onProgressChange (Mathf.Max (0, progress - 0.01f));
					}
				}
                
				if (bundle.isDone) {
					progress = 0.99f;
					if (onProgressChange != null) {
						onProgressChange (progress);
					}
					break;
				}
			}

			AssetBundle ab = bundle.assetBundle;
            
			if (ab == null) {
				// Debug.Break only pauses the Editor at the end of the frame; the code keeps
				// running, and onComplete can receive null.
				Debug.Break ();
			}
            
			if (onComplete != null) {
				onComplete (ab);
			}
            
			if (onProgressChange != null) {
				onProgressChange (1);
			}
		}
	}
	#endregion //方式一：异步加载Unity5中的AssetBundle







	#region 方式二：异步加载Unity4中的AssetBundle ==================================
	public void LoadObjectAsyncFromCache (string fileName, string objName, objectDelegate onComplete, 
	                                      floatDelegate onProgressChange)
	{
		StartCoroutine (LoadObjectFromCache (fileName, objName, onComplete, onProgressChange));
	}
    
	/// <summary>
	/// Loads the single object named objName from the versioned bundle, hands it to onComplete,
	/// reports 1, and then unloads the bundle.
	/// </summary>
	private IEnumerator LoadObjectFromCache (string fileName, string objName, 
	                                         objectDelegate onComplete, floatDelegate onProgressChange)
	{
		if (onProgressChange != null) {
			onProgressChange (0);
		}

		string[] tempAssetBundleAndVersion = assetBundleAndVersionDic [fileName + platformSuffix];
		using (WWW bundle = WWW.LoadFromCacheOrDownload (tempAssetBundleAndVersion [0], int.Parse (tempAssetBundleAndVersion [1]))) {
			float progress = 0;

			while (true) {
				yield return 1;

				if (progress != bundle.progress) {
					progress = bundle.progress;
                    
					if (onProgressChange != null) {
						onProgressChange (Mathf.Max (0, progress - 0.01f));
					}
				}

				if (bundle.isDone) {
					progress = 0.99f;
					if (onProgressChange != null) {
						onProgressChange (progress);
					}
					break;
				}
			}
            
			AssetBundle ab = bundle.assetBundle;
            
			if (ab == null) {
				Debug.Break ();
			}

			// Debug.Break does not stop execution: a bundle that failed to load gives onComplete null.
			UnityEngine.Object o = ab != null ? ab.Load (objName) : null;
            
			if (onComplete != null) {
				onComplete (o);
			}

			if (onProgressChange != null) {
				onProgressChange (1);
			}

			if (ab != null) {
				// Unload(false) frees the bundle's data but keeps objects already loaded from it,
				// so the object given to onComplete stays usable.
				ab.Unload (false);
			}
		}
	}





	public void LoadObjectAsync (string fileName, string objName, objectDelegate onComplete, 
	                             floatDelegate onProgressChange)
	{
		StartCoroutine (LoadObject (fileName, objName, onComplete, onProgressChange));
	}

	/// <summary>
	/// Same steps as LoadObjectFromCache, but the bundle comes from the StreamingAssets path, so no
	/// dictionary entry or version is needed.
	/// </summary>
	private IEnumerator LoadObject (string fileName, string objName, 
	                                objectDelegate onComplete, floatDelegate onProgressChange)
	{
		string path = Const.streamingAssetsPath + fileName + platformSuffix;
        
		if (onProgressChange != null) {
			onProgressChange (0);
		}
        
		using (WWW bundle = new WWW(path)) {
			float progress = 0;
            
			while (true) {
				yield return 1;

				if (progress != bundle.progress) {
					progress = bundle.progress;
                    
					if (onProgressChange != null) {
						onProgressChange (Mathf.Max (0, progress - 0.01f));
					}
				}
                
				if (bundle.isDone) {
					progress = 0.99f;
					if (onProgressChange != null) {
						onProgressChange (progress);
					}
					break;
				}
			}

			AssetBundle ab = bundle.assetBundle;
            
			if (ab == null) {
				Debug.Break ();
			}
            
			UnityEngine.Object o = ab != null ? ab.Load (objName) : null;
            
			if (onComplete != null) {
				onComplete (o);
			}
            
			if (onProgressChange != null) {
				onProgressChange (1);
			}

			if (ab != null) {
				ab.Unload (false);
			}
		}
	}
	#endregion //方式二：异步加载Unity4中的AssetBundle






}
