using UnityEngine;

/// <summary>
/// The world map: a button per level (level i on button i), open once the level is unlocked and
/// its section is; a tap opens the level popup in the mode chosen with the mode buttons. The
/// sections after the first open one by one with keys or gems, through the lock on the map.
/// </summary>
public class WorldMapController : MonoBehaviour
{
    private const string popUpPath = "Profabs/WorldMap/WorldMapPopUp";
    private const string sectionUnlockDialogPath = "Profabs/WorldMap/SectionUnLockDialog";

    /// <summary>
    /// The level whose popup was opened last: the level being played.
    /// </summary>
    public static LevelConfig selectLevelConfig;

    public UIButton[] levelButtons;
    /// <summary>
    /// The first level of each section after the first, in order.
    /// </summary>
    public int[] sectionFirstLevels;
    /// <summary>
    /// The keys each of those sections needs.
    /// </summary>
    public int[] sectionNeedKeys;
    public SectionLockView sectionLock;
    public UIButton storyModeButton;
    public UIButton heroModeButton;
    public UIButton allyModeButton;

    private LevelModelType selectedModel = LevelModelType.NormalMode0;

    void Start()
    {
        Configurations.Instance.Initiliztion();
        // The saved game (levels won, sections unlocked) is read on the first touch.
        TempleData.Instance.GetGems();
        for (int i = 0; i < levelButtons.Length; i++)
        {
            int levelID = i;
            EventDelegate.Add(levelButtons[i].onClick, () => OpenLevelPopUp(levelID));
        }
        EventDelegate.Add(storyModeButton.onClick, () => selectedModel = LevelModelType.NormalMode0);
        EventDelegate.Add(heroModeButton.onClick, () => selectedModel = LevelModelType.HeroMode);
        EventDelegate.Add(allyModeButton.onClick, () => selectedModel = LevelModelType.AllyMode);
        UIEventListener.Get(sectionLock.gameObject).onClick = OpenSectionUnlockDialog;
        InitSection();
        InitLevelButtons();
    }

    /// <summary>
    /// Shows the lock of the next locked section with the keys owned and needed; hidden once all
    /// sections are open.
    /// </summary>
    public void InitSection()
    {
        int section = LevelConfigTable.hasUnlockedSection;
        bool allOpen = section >= sectionNeedKeys.Length;
        sectionLock.gameObject.SetActive(!allOpen);
        if (!allOpen)
        {
            PotionTable potionTable = Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable;
            sectionLock.SetKeys(potionTable.GetPotionOwn(SectionUnLockDialogController.keyPotionId), sectionNeedKeys[section]);
        }
    }

    /// <summary>
    /// A level's button is enabled when the level is unlocked and lies before the next locked section.
    /// </summary>
    public void InitLevelButtons()
    {
        int section = LevelConfigTable.hasUnlockedSection;
        int lockedFrom = section < sectionFirstLevels.Length ? sectionFirstLevels[section] : int.MaxValue;
        for (int i = 0; i < levelButtons.Length; i++)
        {
            levelButtons[i].isEnabled = LevelConfigTable.unlockLevelsList.Contains(i) && i < lockedFrom;
        }
    }

    private void OpenLevelPopUp(int levelID)
    {
        LevelConfigTable levelTable = Configurations.Instance.GetTabelByTabelType(ConfigType.LevelConfig) as LevelConfigTable;
        selectLevelConfig = levelTable.GetLevelConfigByLevelID(levelID);
        GameObject popUpObject = Instantiate(Resources.Load(popUpPath)) as GameObject;
        PopupLayer.Instance.PopupModelView(NGUITools.FindInParents<UICamera>(gameObject), popUpObject.transform, true);
        WorldMapPopUp popUp = popUpObject.GetComponent<WorldMapPopUp>();
        popUp.PopUPLevelSetting(selectLevelConfig);
        popUp.InitLevelModel(selectLevelConfig, selectedModel);
    }

    private void OpenSectionUnlockDialog(GameObject lockObject)
    {
        GameObject dialogObject = Instantiate(Resources.Load(sectionUnlockDialogPath)) as GameObject;
        PopupLayer.Instance.PopupModelView(NGUITools.FindInParents<UICamera>(gameObject), dialogObject.transform, true);
        PotionTable potionTable = Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable;
        dialogObject.GetComponent<SectionUnLockDialogController>().Show(potionTable);
    }
}
