/*
 * Plays a cut scene as a series of dialogue panels, one per tap, and then loads the next level
 * through the loading view. Start can point the world map's selected level at levelID, begins
 * loading the atlas asynchronously, and shows the first panel at once. Taps are ignored until
 * InitHandler has given every sprite the atlas and set isLoadAssetComplete. After the last panel,
 * LoadNextMap chooses the next scene once.
 */
using UnityEngine;

public class CutSceneController : MonoBehaviour {
    ///场景对白
    public CutSceneDialugue[] cutSceneDialugues;
    public Transform cutSceneParent;
    public Transform UpPanelParent;
    private AsyncOperation async = null;
    private UISlider prograssBar;
    public GameObject juHua;

    // Use this for initialization
    void Start(){
        // -1 means no level config is set for the world map.
        if(levelID!=-1)
        {
            LevelConfigTable levelTable =  (LevelConfigTable)Configurations.Instance.GetTabelByTabelType(ConfigType.LevelConfig);  
            LevelConfig cutSceneLevelConfig = levelTable.GetLevelConfigByLevelID(levelID);
            WorldMapController.selectLevelConfig = cutSceneLevelConfig;
        }
        LoadAssetBundle.Instance.LoadAssetBundleAsyncFromCache("CutSceneAtlas",InitHandler,null);
        PlayNextDialogue();
    }

    private void InitHandler(AssetBundle ab)
    {
        UIAtlas uiAtlas = ab.Load("CutSceneAtlas", typeof(UIAtlas)) as UIAtlas;
        // Unload(false) frees the bundle but keeps the atlas already loaded from it.
        ab.Unload(false);
        foreach(CutSceneDialugue dialugue in cutSceneDialugues)
        {
            foreach(UISprite sprite in dialugue.cutSceneSprites)
            {
                sprite.atlas = uiAtlas;
            }
        }
        juHua.SetActive(false);
        isLoadAssetComplete = true;
    }

    void Update() {



        if (async != null) {

            OutLog.Instance.Log("loading progress " + async.progress);



            if (prograssBar != null) {
                if (async.isDone) {

                    prograssBar.sliderValue = 1;

                }
                else {

                    prograssBar.sliderValue = async.progress;
                }
            }
        }
        // Either a mouse release or the end of the first touch counts as one tap.
        if(Input.GetMouseButtonUp(0)||(Input.touches.Length>0&&Input.touches[0].phase==TouchPhase.Ended)){
            if(isLoadAssetComplete)
            {
                PlayNextDialogue();
            }
        }
    }

    //計數慶播器
    public void PlayNextDialogue() {
        //關閉所有圖層
        foreach(CutSceneDialugue cutscene in cutSceneDialugues){
            // Every panel is hidden first, so only the panel at index stays visible.
            cutscene.gameObject.SetActive(false);
        }
        // Example with 3 panels: Start shows panel 0, taps show panels 1 and 2, and the next tap
        // reaches LoadNextMap.
        if(index < cutSceneDialugues.Length){
            //開啟特定圖層
            cutSceneDialugues[index].gameObject.SetActive(true);
            index += 1;   
        }else{
            LoadNextMap();   
        }

    }

    /// <summary>
    /// 當動畫播放完成後加載下一個場景
    /// </summary>
    int index = 0;
    /// <summary>
    /// Taps after the last panel keep reaching LoadNextMap; this flag makes only the first one
    /// load.
    /// </summary>
    bool isLoading = false;
    public int levelID = -1;
    bool isLoadAssetComplete;
    void LoadNextMap() {
        if(!isLoading){
        isLoading = true;
        int level = Application.loadedLevel;
        // The scene "cutescene00" jumps to build index 38, and every other scene goes to the next
        // build index.
        if(Application.loadedLevelName.Equals("cutescene00"))
        {
            LoadLevel(38);
        }else{
            LoadLevel(level += 1);
        }
        }
    }
    
    void LoadLevel(int levelid)
    {
        // Instantiates the loading prefab, asks it to load the level, closes all popups and shows
        // it as the only modal view.
        GameObject go = Instantiate (Resources.Load(Const.LoadingPath + Const.LoadingName)) as GameObject;
        LoadingView loading = go.GetComponent<LoadingView>();
        loading.LoadLevelbyID(levelid);
        PopupLayer.Instance.CloseAllModelViews();
        PopupLayer.Instance.PopupModelView(go.transform);
    }

}
