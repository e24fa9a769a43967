/*
 * Drives the level-info popup on the world map. InitLevelModel fills the title, score, stars, hero
 * icons and lock state for one level and mode, and stores the LevelConfig and mode that
 * SelectHeros reads later. Pressing OK copies the mode to InitLevelInfo, sets WorldMapManager's
 * hero flags and registers those heroes' abilities. It then applies the selected transform and
 * opens the ally-tower dialog. The chosen scene name is kept in the static selectLevel.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMapPopUp : MonoBehaviour
{
    /// <summary>
    /// Static, so the last selected scene name is shared by every instance and outlives this popup.
    /// </summary>
    public static string selectLevel;
    public UISprite miniMap;
    public UILabel nameLabel;
    public UILabel description;
    public GameObject loadingLocal;

    public UILabel hightScore;
    private UISlider prograssBar;
    private AsyncOperation async;
    public UISprite[] heroIcons;
    public UISprite[] starsIcon;

    private AllyTowerTable allyTowerTable;
    private MonsterTable monsterTable;

    public UISprite lockSprite;

    public UILabel modelNumLabel;
    public UILabel modelDescption;
    public UIButton playButton;
    public UILabel modelNameLabel;
    public UILabel startText;
    public UILabel lockdesc;
    private LevelConfig levelConfig;
    private LevelModelType levelModelType;
    public UILabel heroListLabel;

    private void Start()
    {
        // Clears only the Zhu and Sha flags; IsWuKongSelect keeps its earlier value until
        // SelectHeros runs.
        WorldMapManager.Instance.IsShaSelect = false;
        WorldMapManager.Instance.IsZhuSelect = false;
    }

    private void Update()
    {
        if (async != null)
        {
            OutLog.Instance.Log("loading progress " + async.progress);
            if (prograssBar != null)
            {
                // A finished operation forces the bar to full and does not rely on the reported
                // progress.
                if(async.isDone)
                {
                     prograssBar.sliderValue = 1;
                }
                else
                {
                    prograssBar.sliderValue = async.progress;
                }
               
            }
            
            
        }
    }

    void OnActivate(bool isCheck)
    {
    }


    public void PopSelectHeroPanel()
    {
    }

    void ButtonOnCheck(GameObject button)
    {
      
        // Only buttons named exactly "OK" or "Return" do anything.
        if(button.name.Equals("OK"))
        {
            // SelectHeros sets the flags that SetSelectHeros reads, so it must run first. Both
            // rely on levelConfig and levelModelType, which only InitLevelModel stores, so
            // InitLevelModel must run before OK is pressed.
            InitLevelInfo.levelModel = this.levelModelType;             if (TempleData.Instance.IsFTUE)             {                 TempleData.Instance.IsFTUE = false;             }              SelectHeros();              SetSelectHeros();              SetTransformOfMK();              Debug.LogWarning("ally towers count " + AllyTowerConfiger.AllyTowers.Count );              PopupAllyTowerConfig();
        }
        else if(button.name.Equals("Return"))
        {             if (TempleData.Instance.IsFTUE)             {                 OutLog.Instance.LogError("button.name.Equals(' retuen ')  in  IS ftue");             }             else             {                 PopupLayer.Instance.ClosePopupModelView();             }     
        }
    }

    private void PopupAllyTowerConfig()
    {
        GameObject selectAllyTowerUi = Instantiate(Resources.Load(Const.TempleContantsProfabPath + Const.SelectAllyDlgName)) as GameObject;
        PopupLayer.Instance.PopupModelView(NGUITools.FindInParents<UICamera>(this.gameObject), selectAllyTowerUi.transform, true);
    }
    private void SelectHeros()
    {
        WorldMapManager.Instance.IsWuKongSelect = false;
        WorldMapManager.Instance.IsZhuSelect = false;
        WorldMapManager.Instance.IsShaSelect = false;
        int heroNum = levelConfig.limitSlots;
        // Normal and Hero modes fill slots in the order WuKong, Zhu, Sha. limitSlots 2 selects
        // WuKong and Zhu, while 0 or more than 3 leaves every flag false.
        if (levelModelType == LevelModelType.NormalMode0 || levelModelType == LevelModelType.HeroMode)
        {
            if (heroNum == 1)
            {
                WorldMapManager.Instance.IsWuKongSelect = true;
            }
            else if (heroNum == 2)
            {
                WorldMapManager.Instance.IsWuKongSelect = true;
                WorldMapManager.Instance.IsZhuSelect = true;
                
            }
            else if (heroNum == 3)
            {
                WorldMapManager.Instance.IsWuKongSelect = true;
                WorldMapManager.Instance.IsZhuSelect = true;
                WorldMapManager.Instance.IsShaSelect = true;
            }
        }
        else if (levelModelType == LevelModelType.AllyMode)
        {
            // Ally mode selects only the hero given by allyModelHeroID; ids other than 1 to 3
            // select none, and other modes select none.
            if (levelConfig.allyModelHeroID == 1)
            {
                WorldMapManager.Instance.IsWuKongSelect = true;
            }
            else if (levelConfig.allyModelHeroID == 2)
            {
                WorldMapManager.Instance.IsZhuSelect = true;
            }
            else if (levelConfig.allyModelHeroID == 3)
            {
                WorldMapManager.Instance.IsShaSelect = true;
            }
        }
    }

    /// <summary>
    /// Loads the level.
    /// </summary>
    /// <param name="levelName">Level name.</param>
    private void LoadLevel(string levelName)
    {
        // Scene names starting with "cutescene" load at once and close the popup. Any other name
        // goes to a LoadingView instance shown as a popup.
        if (levelName.StartsWith("cutescene"))
        {
            Application.LoadLevel(levelName);
            PopupLayer.Instance.ClosePopupModelView();
        }
        else
        {
            GameObject showLoading = Instantiate(Resources.Load(Const.LoadingPath + Const.LoadingName)) as GameObject;
            LoadingView loadingView = showLoading.GetComponent<LoadingView>();

            loadingView.LoadLevelbyName(levelName);
            PopupLayer.Instance.PopupModelView(showLoading.transform);
        }
    }

    private void SetTransformOfMK()
    {        TempleData.Instance.LoadAllTransforms();
        HeroSkillsManager.WukongTransform = TempleData.Instance.selectedTransformID;
    }

    private void SetSelectHeros()
    {
        OutLog.Instance.Log(string.Empty);
        List<int> idList = new List<int>();

        if (WorldMapManager.Instance.IsWuKongSelect) idList.Add(1);
        if (WorldMapManager.Instance.IsZhuSelect) idList.Add(2);
        if (WorldMapManager.Instance.IsShaSelect) idList.Add(3);
        // Id 4 is always added after the selected heroes; with WuKong and Sha selected the array
        // is [1, 3, 4].
        idList.Add(4);

        HeroSkillsManager.addHeroAbilitysForIngame(idList.ToArray());
    }



    /// <summary>
    /// Sets labels, icons and selectLevel only. It does not store levelConfig or the mode, so
    /// SelectHeros still uses whatever InitLevelModel stored.
    /// </summary>
    public void PopUPLevelSetting(LevelConfig levelConfig)
    {
        voidSelectLevel(levelConfig.sceneName);
        InitHeroSlots(levelConfig.limitSlots);

        InitMiniMap(levelConfig.tbIcon);
        this.nameLabel.text = TextLocalization.GetText(levelConfig.name);
        this.description.text = TextLocalization.GetText(levelConfig.description);
    }

    public void InitLevelModel(LevelConfig levelConfig, LevelModelType levelModel)
    {
        this.levelConfig = levelConfig;
        this.levelModelType = levelModel;
        if (levelModel == LevelModelType.NormalMode0)           //初始化加载剧情模式
        {
            modelNumLabel.text = string.Empty;
            // Levels are numbered from 1, so levelID 0 shows "1. " followed by the localized name.
            string name = string.Format("{0}. {1}", levelConfig.levelID + 1, TextLocalization.GetText(levelConfig.name));                 //添加编号
            nameLabel.text = name;
        }
        else//初始化加载挑战模式
        {
            modelNumLabel.text = string.Empty;

            if (levelModel == LevelModelType.HeroMode)
            {
                nameLabel.text = TextLocalization.GetText("UI_Mode_Few_Ally_Title_String");
            }
            else
            {
                nameLabel.text = TextLocalization.GetText("UI_Mode_MK_Title_String");
            }
            // Challenge modes move the name label to a fixed local position; the story-mode branch
            // does not set it back.
            nameLabel.transform.localPosition = new Vector3(0, 245.6543f, -4.029364f);
        }
        // Shows the enum member's name, such as "HeroMode".
        modelDescption.text = levelModel.ToString();
        voidSelectLevel(levelConfig.sceneName);
        
        InitMiniMap(levelConfig.tbIcon);
        
        // A mode with no saved data shows score 0 and no stars.
        if (levelConfig.levelDataDic.ContainsKey(levelModel))     //时间最高分和攻下塔星星的数量
        {
            hightScore.text = levelConfig.levelDataDic[levelModel].score.ToString();
            InitStars(levelConfig.levelDataDic[levelModel].star);
        }
        else
        {
            hightScore.text = "0";
            InitStars(0);
        }

        // The collider is re-enabled on every call. The locked branches below turn it off again
        // but leave isEnabled true, so the button keeps its look but ignores clicks.
        playButton.transform.collider.enabled = true;
        if (levelModel == LevelModelType.NormalMode0)                   //剧情模式
        {
            lockSprite.enabled = false;
            lockdesc.enabled = false;
            InitHeroSlots(levelConfig.limitSlots);                      //根据关卡加载不同的英雄数量
            modelNameLabel.text = TextLocalization.GetText("UI_Mode_Title_Story_String");
            description.text = TextLocalization.GetText(levelConfig.description);
            heroListLabel.enabled = true;
        }
        else if (levelModel == LevelModelType.HeroMode)           //挑战模式
        {
            heroListLabel.enabled = true;
            InitHeroSlots(levelConfig.limitSlots);        //根据关卡加载不同的英雄数量

            // Hero mode unlocks once story mode has at least one star. Ally mode below unlocks
            // once Hero mode has one, which forms a chain.
            if (levelConfig.levelDataDic.ContainsKey(LevelModelType.NormalMode0) && levelConfig.levelDataDic[LevelModelType.NormalMode0].star > 0)
            {
                playButton.isEnabled = true;
                lockSprite.enabled = false;
                lockdesc.enabled = false;
                startText.color = new Color(1, 1, 1, 1);
            }
            else
            {
                playButton.isEnabled = true;
                playButton.transform.collider.enabled = false;
                lockSprite.enabled = true;
                lockdesc.enabled = true;
                lockdesc.text = TextLocalization.GetText("UI_Mode_Desc_Ally_Lock_String");
                // Half-grey, half-transparent text marks the locked state.
                startText.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }

            modelNameLabel.text = TextLocalization.GetText("UI_Mode_Title_Ally_String");
            description.text = TextLocalization.GetText("UI_Mode_Few_Ally_Desc_String");
        }
        else if (levelModel == LevelModelType.AllyMode)
        {
            // Ally mode shows only the single hero from allyModelHeroID, not a slot count.
            InitAllyModelHero(levelConfig.allyModelHeroID);

            if (levelConfig.levelDataDic.ContainsKey(LevelModelType.HeroMode) && levelConfig.levelDataDic[LevelModelType.HeroMode].star > 0)
            {
                playButton.isEnabled = true;
                lockSprite.enabled = false;
                lockdesc.enabled = false;
                startText.color = new Color(1, 1, 1, 1);
            }
            else
            {
                playButton.isEnabled = true;
                playButton.transform.collider.enabled = false;
                lockSprite.enabled = true;
                lockdesc.enabled = true;
                lockdesc.text = TextLocalization.GetText("UI_Mode_Desc_MK_Lock_String");

                startText.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
            modelNameLabel.text = TextLocalization.GetText("UI_Mode_Title_MK_String");
            description.text = TextLocalization.GetText("UI_Mode_MK_Desc_String");
        }
    }

    private void InitStars(int starNum)
    {
        for (int i = 0; i < starsIcon.Length; i++)
        {
            // The first starNum icons get "bomb-box08" and the rest get "bomb-box09". With 3 icons
            // and starNum 2, the result is 08, 08, 09; counts above the icon total set every icon
            // to 08.
            starsIcon[i].spriteName = (i < starNum) ? "bomb-box08" : "bomb-box09";
        }
    }
    private void InitMiniMap(string spriteName)
    {
        miniMap.spriteName = spriteName;    

    }
    private void InitAllyModelHero(int heroID)          //MK模式选人布阵
    {
        // Hero id 0 hides the hero label and every icon.
        if (heroID == 0)
        {
            heroListLabel.enabled = false;
            for (int i = 0; i < heroIcons.Length; i++)
            {
                heroIcons[i].enabled = false;
            }
        }
        else
        {
            heroListLabel.enabled = true;
            HeroTable heroTable = (HeroTable)Configurations.Instance.GetTabelByTabelType(ConfigType.HeroTable);
            for (int i = 0; i < heroIcons.Length; i++)
            {
                if (i < 1)
                {
                    HeroBase heroConfig = heroTable.GetHeroBaseByHeroID(heroID);
                    heroIcons[i].atlas = Resources.Load(Const.AtlasPath + heroConfig.GetAtlasName(), typeof(UIAtlas)) as UIAtlas;
                    // Drops the last character of the configured sprite name, so "abc1" becomes
                    // "abc"; an empty name makes Substring throw.
                    heroIcons[i].spriteName = heroConfig.GetSpriteName().Substring(0, heroConfig.GetSpriteName().Length - 1); // name must is as same as sptite name
                    heroIcons[i].enabled = true;
                }
                else
                {
                    heroIcons[i].enabled = false;
                }  
            }           
        }
    }
    public void InitHeroSlots(int num)          //初始化选人布阵
    {
        HeroTable heroTable = (HeroTable)Configurations.Instance.GetTabelByTabelType(ConfigType.HeroTable);
        for (int i = 0; i < heroIcons.Length; i++)
        {
            // Slot i shows hero id i + 1. num 2 shows heroes 1 and 2 and hides the rest, and num 0
            // hides all.
            heroIcons[i].enabled = (i < num) ? true : false;
            if (i < num)
            {
                HeroBase heroConfig = heroTable.GetHeroBaseByHeroID(i + 1);
                heroIcons[i].atlas = Resources.Load(Const.AtlasPath + heroConfig.GetAtlasName(), typeof(UIAtlas)) as UIAtlas;
                heroIcons[i].spriteName = heroConfig.GetSpriteName().Substring(0, heroConfig.GetSpriteName().Length - 1); // name must is as same as sptite name
            }
        }
    }

    public void voidSelectLevel(string levelName)
    {
        selectLevel = levelName;
    }

    void PopUp(bool yes)
    {
        if (yes)
        {
            // Shows or hides the popup by moving it in local space, not by deactivating it; hidden
            // means 3000 units down.
            this.transform.localPosition = new Vector3(0, 0, -120);
        }
        else
        {
            this.transform.localPosition = new Vector3(0, -3000, -200);
        }
    }
}
