/*
 * On Android, looks up the expansion storage path and the main and patch OBB paths, logs them, and
 * starts a download only when no main OBB is found. On other platforms it logs a message and
 * stops. A null storage path is logged as an error and nothing is fetched.
 */
using UnityEngine;

public class DownloadObb : MonoBehaviour {

	private string expPath;
	private bool alreadyLogged = false;
	private string mainPath_;
	// Use this for initialization
	void Start () {

		if ( !GooglePlayDownloader.RunningOnAndroid() ){
			UnityEngine.Debug.Log("Use GooglePlayDownloader only on Android device!");
				return;
		}
			
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		UnityEngine.Debug.Log("expPath:"+expPath);
		if ( expPath == null ) { UnityEngine.Debug.LogError("External storage is not available!"); }
		else{
				mainPath_ = GooglePlayDownloader.GetMainOBBPath(expPath);
			    string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);


		UnityEngine.Debug.Log("mainpath:"+mainPath_);
		UnityEngine.Debug.Log("patchPath:"+patchPath);
				UnityEngine.Debug.Log("Main = ..." + ((mainPath_ == null) ? " NOT AVAILABLE" : mainPath_));
				// The patch path is logged relative to expPath by cutting expPath.Length
				// characters from its front, so it has to start with expPath.
				UnityEngine.Debug.Log("Patch = ..." + ((patchPath == null) ? " NOT AVAILABLE" : patchPath.Substring(expPath.Length)));
        
		if (mainPath_ == null)
		{
           		 UnityEngine.Debug.Log("-----------------该路径下没有对应信息------------------");
					GooglePlayDownloader.FetchOBB();
		}
		}
	}
	
}
