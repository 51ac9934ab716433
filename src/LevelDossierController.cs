/*
 * Shows a mission dossier panel when a map level is summoned, lets the player pick a difficulty
 * tab and see what it unlocks, then launches that level. The static
 * MapLevelController.OnLevelSummoned event drives LevelSummoned, which styles the panel for
 * campaign, survival or gauntlet levels and preselects a difficulty. setDifficulty handles both
 * that preselection and the tab handlers: it stores the choice and rebuilds the reward icons and
 * labels. onLaunch tints the camera, hides the panel and loads the chosen level four seconds
 * later. currentLevel and difficulty are shared by these steps, so a level must be summoned before
 * a tab or launch is used.
 */
using UnityEngine;
using System;

class LevelDossierController : MonoBehaviour
{
    /// <summary>
    /// Difficulty tabs, indexed by difficulty value minus one; index 0 is the tab the tutorial
    /// shows alone.
    /// </summary>
    public PackedSprite[] tabs;
    /// <summary>
    /// Icons and labels are parallel slots: one per unlock, plus one more for a zombuck reward.
    /// </summary>
    public PackedSprite[] icons;
    public SpriteText[] labels;
    public SpriteText title;
    public PackedSprite titleBG;
    public PackedSprite dossierBG;
    private LevelMetadataManager metadataManager;
    /// <summary>
    /// Reset to NONE on each summon, so setDifficulty's same-value check cannot skip the refresh
    /// for a newly summoned level.
    /// </summary>
    private Game.LevelProgress difficulty;
    public GameObject gameCenterButton;
    public GameObject survivalRoot;
    public SpriteText survivalTimeMinutes;
    public SpriteText survivalTimeSeconds;
    public CameraTintController tinter;
    public AudioClip paperSound;
    public SpriteText launchText;
    private AudioSource source;
    /// <summary>
    /// Further summons are ignored while this is set; only onClosePressed clears it.
    /// </summary>
    public bool dossierVisible = false;

    MapLevelController currentLevel;

    public void Start()
    {
        tabs[0].PlayAnim("Enabled");
        // The event is static, so OnDestroy must unsubscribe or it would keep calling this
        // destroyed controller.
        MapLevelController.OnLevelSummoned += LevelSummoned;
        GetComponent<UIPanelSynchroniser>().Dismiss();
        metadataManager = UnityUtil.loadResourceInstanceOfType<LevelMetadataManager>();

        source = GetComponent<AudioSource>();
    }

    public void OnDestroy()
    {
        MapLevelController.OnLevelSummoned -= LevelSummoned;
    }

    public void onBronzeHit()
    {
        setDifficulty(Game.LevelProgress.BRONZE);
    }

    public void onSilverHit()
    {
        setDifficulty(Game.LevelProgress.SILVER);
    }

    public void onGoldHit()
    {
        setDifficulty(Game.LevelProgress.GOLD);
    }
    
    public void onClosePressed()
    {
        GetComponent<UIPanelSynchroniser>().Dismiss();
        dossierVisible = false;
    }

    public void onLaunch()
    {
        if(currentLevel != null)
        {
            tinter.startGame();

            UIPanel panel = GetComponent<UIPanel>();
            // Dismiss without deactivating the panel's objects, since this component still has a
            // delayed startLevel call pending.
            panel.deactivateAllOnDismiss = false;
            panel.Dismiss();

            Game.EventManager.FireOnControlTapped(Game.ControlInput.LOAD_LEVEL);

            GetComponent<AudioSource>().Play();
            
            // startLevel is invoked by name and reads currentLevel and difficulty when it fires,
            // four seconds from now.
            Invoke("startLevel", 4.0f);
        }
    }

    public void onGameCenterClicked()
    {   
    }

    private void startLevel()
    {
        LoadingController.loadLevel(currentLevel.gameObject.name, difficulty);
    }

    private void LevelSummoned(MapLevelController controller)
    {
        if(dossierVisible)
        {
            return;
        }

        GetComponent<UIPanelSynchroniser>().BringIn();

        // Cleared before any branch calls setDifficulty, for the reason given on the field.
        difficulty = Game.LevelProgress.NONE;
        source.PlayOneShot(paperSound);

        currentLevel = controller;
        string levelName = currentLevel.gameObject.name.ToUpper();
        title.Text = levelName;
        dossierVisible = true;

        // Apply the campaign look first; the survival and gauntlet branches override the parts
        // they change.
        survivalRoot.SetActiveRecursively(false);
        
        titleBG.PlayAnim("campaign");
        dossierBG.PlayAnim("campaign");
        gameCenterButton.SetActiveRecursively(false);
        
        title.SetColor(Color.black);
        launchText.SetColor(Color.black);

        // The name was uppercased above, so these matches ignore the case of the object name.
        if(levelName == "TUTORIAL")
        {
            turnOffAllTabs();
            tabs[0].gameObject.SetActiveRecursively(true);
            setDifficulty(Game.LevelProgress.BRONZE);           
        } 
        else if (levelName == "ENDLESS1")
        {
            configureForSurvival();
            gameCenterButton.SetActiveRecursively(false);            
        }
        else if (levelName == "GAUNTLET1")
        {
            configureForGauntlet();
            gameCenterButton.SetActiveRecursively(false);            
        } 
        else
        {
            turnOnAllTabs();
            Game.LevelProgress currentProgress = LevelProgressionTracker.getProgress(controller.gameObject.name);
            
            // The silver tab appears once bronze is earned and the gold tab once silver is;
            // progress SILVER shows all three.
            tabs[1].gameObject.SetActiveRecursively(currentProgress >= Game.LevelProgress.BRONZE);
            tabs[2].gameObject.SetActiveRecursively(currentProgress >= Game.LevelProgress.SILVER);
            
            // Preselect the tier above the one earned, capped at GOLD: progress SILVER selects
            // GOLD, and GOLD stays GOLD.
            setDifficulty(currentProgress == Game.LevelProgress.GOLD ?  Game.LevelProgress.GOLD :  (Game.LevelProgress)(currentProgress + 1));   
        }       
    }

    private void configureForGauntlet()
    {
        titleBG.PlayAnim("gauntlet");
        dossierBG.PlayAnim("gauntlet");
        title.SetColor(Color.white);
        launchText.SetColor(Color.white);

        turnOffAllTabs();
        turnOffAllIcons();
        
        survivalRoot.SetActiveRecursively(false);

        title.Text = "DECONTAMINATION";
    }

    private void configureForSurvival()
    {
        titleBG.PlayAnim("endless");
        dossierBG.PlayAnim("endless");
        title.SetColor(Color.white);
        launchText.SetColor(Color.white);
        
        turnOffAllTabs();
        turnOffAllIcons();
        
        survivalRoot.SetActiveRecursively(true);
        TimeSpan bestTime = AchievementManager.getBestSurvivalTime();

        // Whole minutes can exceed 59, and seconds is only the remainder: 125 seconds shows "02"
        // and "05".
        survivalTimeMinutes.Text = String.Format("{0:00}", (int)bestTime.TotalMinutes);
        survivalTimeSeconds.Text = String.Format("{0:00}",bestTime.Seconds);

        title.Text = "SURVIVAL";
    }

    private void setDifficulty(Game.LevelProgress difficulty)
    {   
        // NONE is never a valid selection; it becomes BRONZE.
        if(difficulty == Game.LevelProgress.NONE)
        {
            difficulty = Game.LevelProgress.BRONZE;
        } 

        // Reselecting the current tab does nothing, so there is no sound and no rebuild.
        if(this.difficulty == difficulty)
        {
            return;
        }

        this.difficulty = difficulty;
        source.PlayOneShot(paperSound);

        disableAllTabs();
        tabs[(int)difficulty - 1].PlayAnim("Enabled");

        LevelMetadata metadata = metadataManager.lookupLevel(currentLevel.gameObject.name);     
     
        // Pick the unlock list that matches the chosen tier.
        Game.InventoryItem[] lockedItems = difficulty == Game.LevelProgress.BRONZE ? metadata.unlocksForBronze : ( difficulty == Game.LevelProgress.SILVER ? metadata.unlocksForSilver : metadata.unlocksForGold );

        // Hide every slot so that entries left from the previous tier do not linger.
        foreach(PackedSprite sprite in icons)
        {
            sprite.Hide(true);
        }


        foreach(SpriteText label in labels)
        {
            label.Hide(true);
        }

        // index survives the loop so the reward takes the slot after the unlocks; two unlocks put
        // the reward in slot 2. icons and labels need more entries than there are unlocks.
        int index = 0;
        for(;
            index < lockedItems.Length;
            ++index)
        {
            icons[index].Hide(false);
            icons[index].PlayAnim("mysteryBox");

            labels[index].Text = "RESEARCH";
            labels[index].Hide(false);
        }
        
        int reward = metadata.getZombucksForDifficulty(difficulty);

        if(reward > 0)
        {
            icons[index].Hide(false);
            icons[index].PlayAnim(1);
            
            labels[index].Hide(false);                  
            labels[index].Text = String.Format("{0}",reward);           
        }        
    }

    private void disableAllTabs()
    {
        tabs[0].PlayAnim("Disabled");

        // Inactive tabs are skipped and keep their last animation.
        if(tabs[1].gameObject.active)
        {
            tabs[1].PlayAnim("Disabled");
        }

        if(tabs[2].gameObject.active)
        {
            tabs[2].PlayAnim("Disabled");
        }
    }

    private void turnOnAllTabs()
    {
        foreach(PackedSprite tab in tabs)
        {
            tab.gameObject.SetActiveRecursively(true);
        }
    }

    private void turnOffAllTabs()
    {
        foreach(PackedSprite tab in tabs)
        {
            tab.gameObject.SetActiveRecursively(false);
        }
    }

    private void turnOffAllIcons()
    {
        foreach(PackedSprite icon in icons)
        {
            icon.Hide(true);        
        }

        foreach(SpriteText label in labels)
        {
            label.Hide(true);
        }
    }

    
}
