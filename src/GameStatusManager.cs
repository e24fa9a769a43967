/*
 * Records the current map, temple panel, popup, temple tab and dragged tower card by listening to
 * EventManager messages. Other modules query that state through the chk and check methods, which
 * compare a stored value with their argument. Instance creates the component on a new GameObject
 * kept across scene loads. Listeners are added in Start, so messages sent before Start runs are
 * not recorded.
 */
using UnityEngine;

/// <summary>
/// 游戏外部所有模块的状态管理类
/// 提供相应模块需要的状态查询
/// </summary>
public class GameStatusManager : MonoBehaviour {

	private static GameStatusManager instance;
	public static GameStatusManager Instance{
		get{
			if(instance == null){
				GameObject go = new GameObject("GameStatusManager_gameobject");
				instance = go.AddComponent<GameStatusManager>();
				GameObject.DontDestroyOnLoad(go);
			}
			return instance;
		}
	}

	private string lastUiStatus = string.Empty;
	public string uiStatus = string.Empty;
	private string _templeUIShowPanelName;
	private string _currentPopupName;
	private int _ingameMapID = -1;
	public int dragingTowerCardId;
	
	/// <summary>
	/// 当前显示menu的面板名字
	/// </summary>
	private string selectedTempleTabName;
	
	public void Init()
	{
	}
	
	// Use this for initialization
	void Start () {
		addListener();
	}
	
	private void addListener()
	{
		EventManager.Instance.addEventListener("Message_onEnterLevelMap",onEventHandler);
		EventManager.Instance.addEventListener("Message_onExitLevelMap",onEventHandler);
		
		EventManager.Instance.addEventListener("Message_onEnterTemple",onEventHandler);
		EventManager.Instance.addEventListener("Message_onExitTemple",onEventHandler);
		
		EventManager.Instance.addEventListener("Message_onOpenPopupPanel",onEventHandler);
		EventManager.Instance.addEventListener("Message_onClosePopup",onEventHandler);
		
		EventManager.Instance.addEventListener("Message_SelectTempleItem",onEventHandler);
		
		EventManager.Instance.addEventListener("Message_onDragTowerCardBegin",onEventHandler);
		EventManager.Instance.addEventListener("Message_onDragTowerCardEnd",onEventHandler);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Every registered message arrives here. The type picks the branch, and param carries the map
	/// id, panel name or card id in its ToString form; unknown types change nothing.
	/// </summary>
	private void onEventHandler(string type,object param){
		switch (type) {
			case "Message_onExitLevelMap" :
				// -1 marks that no level map is open, so IngameMapLevel(-1) reports true while no
				// map is shown.
				_ingameMapID = -1;
				break;
			case "Message_onEnterLevelMap" :
				// param must format as an integer, otherwise int.Parse throws inside the event
				// handler.
				_ingameMapID = int.Parse(param.ToString());
				break;
			case "Message_onEnterTemple" :
				lastUiStatus = uiStatus = "show";
				// The temple panel name is set on enter and cleared to null on exit.
				_templeUIShowPanelName = param.ToString();
				break;
			case "Message_onExitTemple" :
				uiStatus = "close";
				uiStatus = lastUiStatus;
				_templeUIShowPanelName = null;
				break;
			case "Message_SelectTempleItem" :
				selectedTempleTabName = param.ToString();
				break;
			case "Message_onOpenPopupPanel" :
				_currentPopupName = param.ToString();
				lastUiStatus = uiStatus = "show";
				break;
			case "Message_onClosePopup" :
				uiStatus = "close";
				_currentPopupName = null;
				uiStatus = lastUiStatus;
				break;
			case "Message_onDragTowerCardBegin" :
				dragingTowerCardId = int.Parse(param.ToString());
				break;
			case "Message_onDragTowerCardEnd" :
				// -1 marks that no card is being dragged; before any drag message the field holds
				// 0.
				dragingTowerCardId = -1;
				break;
		}
	}
	
	/**
	 * 是否游戏中某个地图的关卡菜单显示状态
	 * */
	public bool IngameMapLevel(int mapID){
		return _ingameMapID == mapID;
	}
	
	/**
	 * 检测弹出框界面是否显示
	 * */
	public bool chkPopupUIVsual(string popupName){
		return _currentPopupName == popupName;
	}
	
	public bool chkTempleSelectTab(string tabName){
		return selectedTempleTabName == tabName;
	}
	
	public bool chkTempleUIVsual(string panelName){
		return _templeUIShowPanelName == panelName;
	}
	
	public bool chkPanelIsClosing(string panelName){
		// The temple panel takes precedence over the popup. With temple "A" and popup "B" both
		// open, chkPanelIsClosing("B") is false whatever uiStatus holds.
		string usedName = _templeUIShowPanelName != null ? _templeUIShowPanelName : _currentPopupName;
		return usedName == panelName && uiStatus == "close";
	}
	
	/// <summary>
	/// 是否正在训练技能栏中
	/// </summary>
	public bool isTrainingSkill{
		get{
			return TrainingManager.Instance.hasTraining;
		}
	}
	
	/**
	 * 检查关卡哪些已经解锁
	 * */
	public bool checkMapLevel(int mapLevel){
		LevelConfigTable table = Configurations.Instance.GetTabelByTabelType(ConfigType.LevelConfig) as LevelConfigTable;
		// With maxUnlockMapLevel 5, checkMapLevel(5) is true and checkMapLevel(6) is false.
		return table.maxUnlockMapLevel >= mapLevel;
	}
}
