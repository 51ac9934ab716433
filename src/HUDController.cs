/*
 * Runs the in-game HUD. At start it fills the shop selector with weapon and equipment entries
 * based on research and inventory data. Pause, resume, exit, restart and shop events become
 * time-scale changes and panel transitions, and each frame the context and fire buttons, item
 * icon, ammo count and inventory arrows are synced with the soldier. Taps, held states and
 * joystick moves arrive as static EventManager events and are passed to the soldier. OnDestroy
 * removes every subscription made in Start and resets Time.timeScale.
 */
using UnityEngine;
using System;
using Ninject;
using Game;

public class HUDController : MonoBehaviour {
    public GameObject contextSensitive;
    public GameObject fire;
    public GameObject root;
	public GameObject item;

    public UIPanel hudArrowPanel;

    public PackedSprite contextSprite;

    public SpriteText itemAmmo;
    public PackedSprite itemImage;

    public UIPanelSynchroniser pausePanel;
    public GameObject tinter;

    public UIPanel gameOverPanel;
	public UIPanel turretMenuPanel;

	public InventorySelector selector;

    public SpriteText pauseText;
    public UIPanel cashPanel;

    public PackedSprite muteSprite;

	public AudioClip shopOpened;
	public AudioClip shopClosed;
	public AudioClip gamePaused;
	public AudioClip gameResumed;

	public bool unlockAllWeapons = false;

    private Player player;

    public GameOverGauntletController gameOverController;

    private Soldier soldier;

    private PCController pcController;
	
	private AudioSource sound;

    //strings to make GC lower when selecting from images
	private string[] weaponNames;
    private string[] droppableNames;
	
    //hack bool to workaround lack of game state support
    public bool filterShopForTutorial = false;
    /// <summary>
    /// When true, Hide(false) returns early, so the HUD stays hidden.
    /// </summary>
    public bool superHidden = false;

    /// <summary>
    /// Each array is indexed by the enum's integer value, so the lookups in checkItem rely on those
    /// values running from 0 to count-1.
    /// </summary>
    public HUDController() {
        weaponNames = new string[Enum.GetValues(typeof(Weapon)).Length];

        foreach (Weapon weapon in Enum.GetValues(typeof(Weapon))) {
            weaponNames[(int)weapon] = weapon.ToString();
        }

        droppableNames = new string[Enum.GetValues(typeof(DroppableItem)).Length];

        foreach (DroppableItem droppable in Enum.GetValues(typeof(DroppableItem))) {
            droppableNames[(int)droppable] = droppable.ToString();
        }
    }
	
    /// <summary>
    /// Gates every visible state of the context button in checkContextButton; Hide and
    /// setContextButtonEnabled both change it.
    /// </summary>
    private bool cancelEnabled = true;
    public void setContextButtonEnabled(bool enabled) {
        cancelEnabled = enabled;
    }
    
	private void Start() {
        // Orthographic sorting orders transparent sprites by depth along the camera axis rather
        // than by distance from the camera.
        if (Camera.main != null)
            Camera.main.transparencySortMode = TransparencySortMode.Orthographic;

		sound = GetComponent<AudioSource>();
		
        player = UnityInjector.get().Get<Player>();
        soldier = player.soldier;
		
		//workaround for lack of game state system
        EventManager.OnPlayerEnterShop += hide;
        EventManager.OnPlayerLeaveShop += show;
		
        // Both onControl and OnControlTapped listen to taps; they handle separate sets of inputs.
        EventManager.OnControlTapped += onControl;
        EventManager.scopedInstance().OnGameOver += onGameOver;
		EventManager.OnControlStateChanged += OnControlStateChanged;
		EventManager.OnControlTapped += OnControlTapped;
		EventManager.OnJoystickMoved += onJoystick;

		// Together with hide above, entering the shop both hides the HUD and opens the selector.
		EventManager.OnPlayerEnterShop += onShopEnter;
		
        pcController = (PCController) FindObjectOfType(typeof(PCController));

		selector.Dismiss();
		pausePanel.Dismiss();

        // The pause panel shows the current level's title in upper case.
        pauseText.Text = UnityUtil.loadResourceInstanceOfType<LevelMetadataManager>().getCurrent().displayTitle.ToUpper();

        // This branch returns early, so the mute sprite below keeps its editor state in the
        // tutorial.
        if (filterShopForTutorial) {
            //only add the pistol to pause the player getting confused by an empty shop
            ListItemController item = this.selector.addWeapon();
            ShopItemController controller = item.gameObject.AddComponent<ShopItemController>();
            controller.Initialise(item, Weapon.M1911);
            item.item = Weapon.M1911.ToString();
            return;
        } else {
            UnityInventoryDatabase db = UnityInventoryDatabase.getInstance();
            ResearchLab lab = ResearchLab.unityInstance();

            //weapons
            foreach (Weapon weapon in WeaponStats.nonTurretGuns) {

                if (!unlockAllWeapons) {
                    UnityInventoryEntry entry = db.get(weapon.ToString());

                    // A weapon is listed only if it is researched or marked immediately available;
                    // unlockAllWeapons skips both lookups.
                    if (!lab.getWeaponResearch(weapon.ToString()).Unlocked && !entry.immediatelyAvailable) {
                        continue;
                    }
                }

                ListItemController item = selector.addWeapon();
                ShopItemController controller = item.gameObject.AddComponent<ShopItemController>();
                controller.Initialise(item, weapon);
                item.item = weapon.ToString();
            }
		
            //equipment
            ListItemController equip;
		
            // Equipment entries appear in this fixed order: claymore, mine, machine-gun turret,
            // shotgun turret, RPG turret.
            if (lab.getWeaponResearch(InventoryItem.CLAYMORE).Unlocked || unlockAllWeapons) {
                equip = selector.addEquipment();
                equip.gameObject.AddComponent<ShopDroppableItemController>().Initialise(equip, DroppableItem.CLAYMORE, ConsumableType.CLAYMORE_AMMO);
            }
		
            if (lab.getWeaponResearch(InventoryItem.EXPLOSIVE_MINE).Unlocked || unlockAllWeapons) {
                equip = selector.addEquipment();
                equip.gameObject.AddComponent<ShopDroppableItemController>().Initialise(equip, DroppableItem.EXPLOSIVE_MINE, ConsumableType.EXPLOSIVE_MINE_AMMO);
            }
		
            if (lab.getWeaponResearch(InventoryItem.MACHINE_GUN_TURRET).Unlocked || unlockAllWeapons) {
                equip = selector.addEquipment();
                equip.gameObject.AddComponent<ShopDroppableItemController>().Initialise(equip, DroppableItem.MACHINE_GUN_TURRET, ConsumableType.TURRET_COUNT_SMG);
            }

            if (lab.getWeaponResearch(Weapon.SHOTGUN_TURRET.ToString()).Unlocked || unlockAllWeapons) {
                equip = selector.addEquipment();
                equip.gameObject.AddComponent<ShopDroppableItemController>().Initialise(equip, DroppableItem.SHOTGUN_TURRET, ConsumableType.TURRET_COUNT_SHOTGUN);
            }

            if (lab.getWeaponResearch(Weapon.RPG_TURRET.ToString()).Unlocked || unlockAllWeapons) {
                equip = selector.addEquipment();
                equip.gameObject.AddComponent<ShopDroppableItemController>().Initialise(equip, DroppableItem.RPG_TURRET, ConsumableType.TURRET_COUNT_RPG);
            }
		}

        // The mute icon reflects a volume left at 0 by onMuteTapped.
        muteSprite.PlayAnim(AudioListener.volume == 0 ? "off" : "on");
    }
	
    private bool shopShowing = false;

	private void OnDestroy() {
        // Restores normal time so the next scene is not frozen if this is destroyed while paused
        // or in the shop.
        Time.timeScale = 1;
		
        EventManager.OnPlayerEnterShop -= hide;
        EventManager.OnPlayerLeaveShop -= show;
		
        EventManager.OnControlTapped -= onControl;
        EventManager.scopedInstance().OnGameOver -= onGameOver;
		EventManager.OnControlStateChanged -= OnControlStateChanged;
		EventManager.OnControlTapped -= OnControlTapped;
		EventManager.OnJoystickMoved -= onJoystick;

		EventManager.OnPlayerEnterShop -= onShopEnter;
	}

    /// <summary>
    /// Unlike show and hide, this leaves this object active and toggles only root and
    /// cancelEnabled. Unhiding runs Update at once, so the buttons match the soldier without
    /// waiting a frame.
    /// </summary>
    public void Hide(bool hide) {
        if (!hide && superHidden)
            return;

        root.SetActiveRecursively(!hide);
        cancelEnabled = !hide;

        if (!hide) 
            Update();
    }

    public void onMuteTapped() {
        // Pause and volume are toggled together; the icon shows "off" while paused.
        AudioListener.pause = !AudioListener.pause;

        muteSprite.PlayAnim(AudioListener.pause ? "off" : "on");

        if (AudioListener.pause) {
            AudioListener.volume = 0;
        } else {
            AudioListener.volume = 1;
        }
    }

	public void onShopEnter() {
		System.GC.Collect();

		selector.BringIn();
		// A zero vector stops the soldier, so it does not keep walking behind the shop.
		onJoystick(new Vector2(0, 0));
		
		hide();
		shopShowing = true;
		// Freezes gameplay while the shop is open; onShopDismiss sets it back to 1.
		Time.timeScale = 0;

		sound.PlayOneShot(shopOpened);
	}
	
	public void onShopDismiss() {
		// Listeners of the leave-shop event run before the selector is dismissed, including show,
		// which is subscribed to it.
		EventManager.FirePlayerLeaveShop();
		
		show();
		selector.Dismiss();
		shopShowing = false;
		Time.timeScale = 1;
	}
	
	private void onControl(ControlInput input) {
		switch (input) {
		case ControlInput.PAUSE_GAME:
            // Time stops before the panel is brought in, so gameplay halts behind the pause
            // screen.
            Time.timeScale = 0;

            hide();

            System.GC.Collect();

            pausePanel.BringIn();

			sound.PlayOneShot(gamePaused);
			break;
		case ControlInput.RESUME_GAME:
            Time.timeScale = 1;

            show();

            pausePanel.Dismiss();
			
			sound.PlayOneShot(gameResumed);
			break;
		case ControlInput.EXIT_GAME:
			//this is the hack to get round the lack of game state
			//set a flag if ever the player has gone to the map after the first level
			if (Application.loadedLevelName == "level1") {
				LoadingController.scheduleLevelStructureTip();
			}
			LoadingController.loadLevel("map");
			break;
		case ControlInput.OPTED_TO_QUIT:
			// Resuming first restores time and the HUD; the loss that follows then hides the HUD
			// through onGameOver.
			EventManager.FireOnControlTapped(ControlInput.RESUME_GAME);
			EventManager.scopedInstance().FireOnGameOver(false);
			break;
		case ControlInput.RESTART_LEVEL:
			// Reloads the current scene by index, which restarts the level from scratch.
			Application.LoadLevel(Application.loadedLevel);
			break;
		case ControlInput.LAB_DISMISSED:
			onShopDismiss();
			break;
		}
	}
	
    private void show() {
        setVisible(true);
    }

    private void hide() {
        setVisible(false);
    }

    private void setVisible(bool visible) {
        // Deactivating this object also stops Update, so no soldier syncing happens while hidden.
        gameObject.active = visible;
        root.SetActiveRecursively(visible);
    }

    private void onGameOver(bool victorious) {
        hide();
    }

    private void Update() {
		Soldier soldier = player.soldier;
		
		SoldierState state = soldier.getState();
		SoldierInventory inv = soldier.getInventory();

		switch (state) {
		case SoldierState.DEAD:
            // doneDead ensures a dead soldier fires game over only once, though Update keeps
            // running every frame.
            if (!doneDead) {
                EventManager.scopedInstance().FireOnGameOver(false);
                doneDead = true;
            }
			break;
		}

		//as a fire button if no button over joystick
		if (Input.GetKeyDown(KeyCode.JoystickButton0)) {
			EventManager.FireOnControlTapped(ControlInput.FIRE);	
		}
		// While the button is down, held=true is sent every frame, and release sends a single
		// false.
		if (Input.GetKey(KeyCode.JoystickButton0)) {
			EventManager.FireOnControlStateChanged(ControlInput.FIRE, true);
			doneJoystick = true;
		} else {
			if (doneJoystick) {
				doneJoystick = false;
				EventManager.FireOnControlStateChanged(ControlInput.FIRE, false);
			}
		}

        //hide some stuff if there's a mouse
        if (pcController != null && pcController.enabled) {
            contextSensitive.SetActiveRecursively(false);
            fire.SetActiveRecursively(false);
        } else {
            checkContextButton(state, soldier);
        }
        checkItem(inv);
		
        bool canCycleInventory = soldier.canCycleInventory();
		
        // The panel moves only when the state changes, not every frame.
        if (canCycleInventory != arrowsVisible) {
            if (canCycleInventory) {
                hudArrowPanel.BringIn();
            } else {
                hudArrowPanel.Dismiss();
            }
			
            arrowsVisible = canCycleInventory;
        }
    }

    private void checkContextButton(SoldierState soldierState, Soldier soldier) {
        bool active;

        // Priority runs weapon drawn (frame 0), then repair (frame 3 for money, 1 otherwise), then
        // shop (frame 2); if none applies, or cancel is disabled, the button hides.
        if (cancelEnabled && soldierState == SoldierState.WEAPON_DRAWN) {
            active = true;
            contextSprite.PlayAnim(0);
        } else if (cancelEnabled && soldier.canRepair()) {
            active = true;
            if (soldier.getRepairable().getRepairableType() == Game.RepairableType.MONEY) {
                contextSprite.PlayAnim(3);
            } else {
                contextSprite.PlayAnim(1);
            }
        } else if (cancelEnabled && soldier.shopAvailable()) {
            active = true;
            contextSprite.PlayAnim(2);
        } else {
            active = false;
        }

        // Calling SetActiveRecursively only on a change avoids redoing the whole hierarchy each
        // frame.
        if (contextSensitive.active != active)
            contextSensitive.SetActiveRecursively(active);

        // Fire shows only when the inventory is not empty and the shop is closed.
        bool fireActive = soldier.getInventory().isEmpty() ? false : !shopShowing;

        if (fire.active != fireActive)
            fire.SetActiveRecursively(fireActive);
    }

    private void checkItem(SoldierInventory inventory) {
        object itemObject = inventory.getItem();

        lastItem = itemObject;

        if (itemObject != null && !shopShowing) {
            // Anything that is not an IDeployableItem is treated as an IDroppableItem.
            if (itemObject is IDeployableItem) {
                IDeployableItem item = itemObject as IDeployableItem;
                
                Weapon weapon = item.getWeapon();
                
                itemImage.PlayAnim(weaponNames[(int)weapon]);

                updateAmmo(item.getAmmo().GetStock());
                
                this.item.SetActiveRecursively(item != null && item.canDeploy());
            } else {
                IDroppableItem item = itemObject as IDroppableItem;
                
                itemImage.PlayAnim(droppableNames[(int)item.getItem()]);
                
                updateAmmo(item.getAmmo());

                this.item.SetActiveRecursively(item != null && item.canDrop());
            }
        } else {
            this.item.SetActiveRecursively(false);
        }

        lastItem = itemObject;
    }

    private int lastAmmo;
    /// <summary>
    /// Only rewrites the text when the amount changes; because lastAmmo starts at 0, a first amount
    /// of 0 leaves the editor's text in place.
    /// </summary>
    private void updateAmmo(int amount) {
        if (lastAmmo != amount) {
            itemAmmo.Text = amount.ToString();
            lastAmmo = amount;
        }
    }

	//=========capture events
	
	private void OnControlStateChanged(ControlInput input, bool held) {
		switch (input) {
		case ControlInput.FIRE:
			soldier.TriggerHeld = held;
			break;
		case ControlInput.CANCEL:
			soldier.UseHeld = held;
			break;
		}
	}
	
	private void OnControlTapped(ControlInput input) {
		switch (input) {
		case ControlInput.CANCEL:
			// Cancel holsters a drawn weapon; otherwise it opens the shop when one is available.
			if (soldier.getState() == SoldierState.WEAPON_DRAWN) {
				soldier.holsterWeapon();
			} else if (soldier.shopAvailable()) {
				EventManager.FirePlayerEnterShop();
			}
			break;
		case ControlInput.FIRE:
			soldier.drawOrFireWeapon();
			break;
		case ControlInput.NAVIGATE_LEFT:
    		soldier.cycleInventoryLeft();
			break;
		case ControlInput.NAVIGATE_RIGHT:
			soldier.cycleInventoryRight();
			break;
		case ControlInput.ON_TURRET_MENU:
			turretMenuPanel.BringIn();
			break;
		case ControlInput.ON_TURRET_MENU_DISMISS:
			turretMenuPanel.Dismiss();
			break;
		}
	}
	
    private void onJoystick(Vector2 position) {
		Vector3 dir;
		
		dir = new Vector3();

        // Maps the stick onto the ground plane: e.g. (0.5, -1) becomes (0.5, 0, -1).
        dir.x = position.x;
        dir.z = position.y;

        dir.y = 0;

		soldier.GoInDirection(dir);
    }
    
    /// <summary>
    /// Tracks whether hudArrowPanel was last brought in, so Update can detect changes.
    /// </summary>
    private bool arrowsVisible = false;

    //bools to make GC lower when enabling/disabling things
    private bool doneDead = false;
    private bool doneJoystick = false;
    private object lastItem = null;
}
