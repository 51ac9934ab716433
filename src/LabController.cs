/*
 * Runs the lab terminal's screens: login, daily reward, review request, main menu, item list and
 * item details, achievements, and referrals. A single LabState field and setState move panels in
 * and out for each screen. Start fills the item selector from the inventory enum in sortOrder
 * order and builds the achievement rows. It also subscribes to item-selection,
 * insufficient-zombucks and purchase events and starts a once-per-second referrals poll that
 * credits zombucks. Button handlers and onBackPressed only choose a target state, and setState
 * does the transitions. Selecting an item hands off to LabDetailsController, and a failed unlock
 * there returns here through the insufficient-zombucks event to open the zombucks panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Ninject;
using System.Collections;
using Ninject.Modules;
using Game;
using Testable;
using System;

[RequireComponent(typeof(AudioSource))]
public class LabController : MonoBehaviour
{
    public UIPanel gunListPanel;
    public UIPanel equipmentListPanel;
    public UIPanelSynchroniser loginToMainMenu;
    public UIPanelSynchroniser mainMenuToSelector;
    public UIPanelSynchroniser itemDetailsPanel;
    public UIPanelSynchroniser mainMenuToAchievements;
    public UIPanelSynchroniser selectorToDetails;
    public UIPanelSynchroniser summonZombucks;
    public UIPanelSynchroniser summonReviewRequest;
    public UIPanelSynchroniser loginToReferrals;
    public UIPanelSynchroniser referralsReferFriendsPanel;
    public UIPanelSynchroniser summonDailyReward;

    public UIButton labButton;
    public UIButton achievementButton;
    public Animation labButtonBG;
    public Animation achievementButtonBG;
    public Animation backButtonAnim;
    public UIPanel mainMenuGeoSphere;
    public UIPanel mainMenuMessage;
    public UIPanel gameCenterPanel;

    public UIPanelSynchroniser referralsEnterCodePanel;
    public UIPanel referralsRootButton;
    public UIPanel referralsEnterCodeButton;
    public UIPanel launchTwitterButton;
    public UIPanel enterCodeCaret;
    public UIPanel dailyRewardsDays;

	public enum LabState
	{
        LOGGED_OUT,
        VIEWING_DAILY_REWARD,
        VIEWING_MAIN_MENU,
        VIEWING_ACHIEVEMENTS,
        VIEWING_ITEMS, 
        VIEWING_ITEM_DETAILS,
        VIEWING_REVIEW_REQUEST,
        VIEWING_REFERRALS_MENU,
        VIEWING_ENTER_REFERRAL_CODE,
        VIEWING_REFERRALS_TELL_FRIENDS
	}

    /// <summary>
    /// Current screen, written only as the last step of setState; onBackPressed and Update branch
    /// on it.
    /// </summary>
    private LabState state;

    public UIScrollList achievementsList;
    public GameObject achievementTemplate;
    public GameObject zombucksBalance;

    public InventorySelector selector;
    public LabDetailsController labDetails;

    public UIPanel buttonsPanel;
    public UIPanel gunsPanel;
    public UIPanel turretsPanel;

    public PackedSprite gunsBG;
    public PackedSprite toolsBG;

    /// <summary>
    /// When true, Start lists every inventory item in the selector, whatever its research
    /// availability; OnItemSelected does not read this flag.
    /// </summary>
    public bool allAvailableToResearch = false;

    public SpriteText toolsButtonText;
    public SpriteText gunsButtonText;

    /// <summary>
    /// One achievement row per Achievement value, created in Start and refilled with text and
    /// checkbox state by refreshAchievements whenever achievements are viewed.
    /// </summary>
    private Dictionary<Achievement, AchievementListItem> achievements = new Dictionary<Achievement, AchievementListItem>();
    private UserInfo info;

    

    private Testable.IPlatformUtil util;

    const string GOOGLE_PLAY_URL = "http://play.google.com/store/apps/details?id=com.solsavan.corpus";
    const string APP_STORE_URL = "http://itunes.apple.com/us/app/the-clones-of-corpus/id517944941?mt=8&uo=4";

    private IAnalytics analytics;

    public GameObject toolsButtonRoot;

    private UnityInventoryDatabase db;
    private ZombucksAccount account;

    /// <summary>
    /// Raised with true when the player agrees to review and false when they cancel; it is static,
    /// so subscribers do not need this instance.
    /// </summary>
    public static event Action<bool> OnreviewRequest;

    private DailyRewardService rewardsService;
    private ResearchLab lab;

    public SpriteText codeLabel;
    public UITextField referralCodeField;

    public GameObject[] dailyRewardDays;

    /// <summary>
    /// True while the zombucks panel is open, so the next back press only closes that panel and
    /// leaves the screen state unchanged.
    /// </summary>
    private bool viewingZb = false;

    /// <summary>
    /// Remembers the last tab chosen (tools or guns) so that returning to VIEWING_ITEMS reopens the
    /// same tab.
    /// </summary>
    private bool viewingEquipment = false;
    private ReferralsProxy referralsProxy;

    /// <summary>
    /// Preference flag set on the first call to shouldDescribeDailyReward, so the daily reward
    /// explanation is offered at most once.
    /// </summary>
    private const string EXPLAINED_DAILY_REWARD_KEY = "com.mivatro.explainedDaily";
    private Game.UnityUserPrefs prefs = new UnityUserPrefs();
    void Start()
    {
        info = UnityInjector.get().Get<UserInfo>();
        referralsProxy = UnityInjector.get().Get<ReferralsProxy>();

        buttonsPanel.BringIn();
        this.analytics = UnityInjector.get().Get<IAnalytics>();

        lab = ResearchLab.unityInstance();
        db = UnityInventoryDatabase.getInstance();
        account = UnityInjector.get().Get<ZombucksAccount>();

        this.util = UnityInjector.get().Get<IPlatformUtil>();
        this.rewardsService = UnityInjector.get().Get<DailyRewardService>();

        // Items are reordered by sortOrder below; sortKeys[j] lines up with items[j] because both
        // come from Enum.GetValues in the same order.
        InventoryItem[] items = (InventoryItem[])Enum.GetValues(typeof(InventoryItem));

        int[] sortKeys = new int[items.Length];

        int j = 0;
        foreach (InventoryItem item in Enum.GetValues(typeof(InventoryItem))) 
        {
            sortKeys[j++] = db.get(item).sortOrder;
        }

        // Sorts items using sortKeys as the keys. For example, keys [3,1,2] put the second item
        // first and the first item last.
        Array.Sort<int, InventoryItem>(sortKeys, items);

        bool hasEquipment = false;
        foreach (InventoryItem item in items)
        {
            WeaponResearchDetails rd = lab.getWeaponResearch(item.ToString());
            UnityInventoryEntry entry = db.get(item.ToString());
            // An item gets a selector row if research is available for it, if the debug flag is
            // set, or if its entry is immediately available. Equipment goes to the tools list and
            // everything else to the weapons list.
            if (rd.AvailableToResearch || this.allAvailableToResearch || entry.immediatelyAvailable) 
            {
                ListItemController li;
                if (entry.isEquipment)
                {
                    li = selector.addEquipment();
                    hasEquipment = true;
                }
                else
                {
                    li = selector.addWeapon();
                }

                LaboratoryItemController cont = li.gameObject.AddComponent<LaboratoryItemController>();
                cont.Initialise(li, item.ToString());
            }
        }

        // The tools tab is hidden unless at least one listed item is equipment.
        this.toolsButtonRoot.SetActiveRecursively(hasEquipment);

        foreach (Achievement achievement in System.Enum.GetValues(typeof(Achievement)))
        {
            AchievementManager.AchievementDetails details = AchievementManager.getDetails(achievement);


            // Rows are only created and added here; their title, description and checkbox are
            // filled later by refreshAchievements.
            AchievementListItem item = ((GameObject)Instantiate(achievementTemplate)).GetComponent<AchievementListItem>();
            achievements[achievement] = item;

            achievementsList.AddItem(item.gameObject);
        }

        this.handleDailyReward();

        // These three subscriptions are removed in OnDestroy.
        EventManager.scopedInstance().OnInventoryItemSelected += OnItemSelected;
        EventManager.onInsufficientZombucks += onZombucksTapped;

        BillingManager.onProductPurchaseAttempted += onPurchaseAttempted;


        // LOGGED_OUT is the starting screen. onGunsTapped then makes guns the default tab, and the
        // Dismiss calls below clear any overlay panels.
        setState(LabState.LOGGED_OUT);
        this.onGunsTapped();
        this.itemDetailsPanel.DismissAll();
        this.aboutSynchroniser.DismissAll();
        this.summonZombucks.DismissAll();
        this.achievementsPanel.Dismiss();
        this.loginToReferrals.DismissAll();



        this.gameCenterPanel.Dismiss();
        this.tryBringInGameCenterIcon();

        // The coroutine runs for the life of this component and credits referral rewards while any
        // screen is showing.
        StartCoroutine(this.pollForReferrals());

        enterCodeCaret.BringIn();

        if (this.rewardsService.config.dailyRewardsEnabled)
        {
            this.dailyRewardsDays.BringIn();
        }
    }

    /// <summary>
    /// Labels each day slot with its reward and marks past days as claimed, then shows the marker
    /// only on the current day. It returns early when daily rewards are disabled.
    /// </summary>
    private void handleDailyReward()
    {
        if (!this.rewardsService.config.dailyRewardsEnabled)
        {
            return;
        }

        for (int i = 0; i < this.dailyRewardDays.Length; i++)
        {
            // Day i pays 2^i times the configured base. For example, with base 5 the slots read 5,
            // 10, 20, 40 and so on.
            this.dailyRewardDays[i].GetComponentInChildren<SpriteText>().Text = ((int)(Math.Pow(2.0, i) * this.rewardsService.config.dailyRewardExponentBase)).ToString();
        }

        // The current day index from the rewards service. Slots before it are claimed, slots after
        // it are unclaimed, and this index itself gets the visible marker.
        int totalDays = (int)this.rewardsService.getCurrentDay();

        for (int i = 0; i < totalDays; i++)
        {
            this.dailyRewardDays[i].GetComponent<PackedSprite>().PlayAnim("claimed");
            this.dailyRewardDays[i].GetComponentInChildren<SpriteText>().gameObject.SetActiveRecursively(false);

            this.dailyRewardDays[i].GetComponentInChildren<UIPanel>().gameObject.GetComponent<PackedSprite>().Hide(true);
        }

        // Starts at totalDays + 1 so the current day keeps its existing animation; only its marker
        // is changed below.
        for (int i = totalDays + 1; i < this.dailyRewardDays.Length; i++)
        {
            this.dailyRewardDays[i].GetComponent<PackedSprite>().PlayAnim("unclaimed");
            this.dailyRewardDays[i].GetComponentInChildren<UIPanel>().gameObject.GetComponent<PackedSprite>().Hide(true);
        }

        this.dailyRewardDays[totalDays].GetComponentInChildren<UIPanel>().BringIn();

        this.dailyRewardDays[totalDays].GetComponentInChildren<UIPanel>().gameObject.GetComponent<PackedSprite>().Hide(false);
    }

    /// <summary>
    /// Checks the referrals proxy once per second while it is available. Each counter is read with
    /// a check-and-reset call, so every event is rewarded or logged only once.
    /// </summary>
    private IEnumerator pollForReferrals()
    {
        while (true)
        {
            if (referralsProxy.available)
            {
                int referralCount = referralsProxy.checkAndResetReferralCount();
                if (referralCount > 0)
                {
                    // Each new referral is worth 100 zombucks. For example, 3 referrals since the
                    // last poll credit 300.
                    this.account.Credit(100 * referralCount);
                }

                // A successful first-time code entry by this player credits 100 zombucks. This is
                // how onCodeEntered's submission gets rewarded.
                if (referralsProxy.checkAndResetFirstTimeCodeEntry())
                {
                    this.account.Credit(100);

                    analytics.logEventFromCurrentLevel(EventCategory.referrals, "code_enter_success");
                }

                // One analytics event is logged for each failed code entry counted since the last
                // poll.
                int failedEntries = referralsProxy.checkAndResetCodeEntryFailCount();
                for (int i = 0; i < failedEntries; i++)
                {
                    analytics.logEventFromCurrentLevel(EventCategory.referrals, "code_enter_fail");
                }
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    private void tryBringInGameCenterIcon()
    {
    }

    /// <summary>
    /// Polls the proxy first, then shows this player's referral code. The label keeps its previous
    /// text when the proxy is unavailable or returns no code.
    /// </summary>
    private void refreshReferrals()
    {
        referralsProxy.poll();

        if (referralsProxy.available)
        {
            string code = referralsProxy.getMyReferralCode();
            if (code != null)
            {
                codeLabel.Text = code;
            }
        }
    }

    /// <summary>
    /// Closes the zombucks overlay and then steps through VIEWING_ITEMS and VIEWING_MAIN_MENU
    /// before VIEWING_REFERRALS_MENU. Each step runs that state's panel transitions, so the
    /// referrals menu opens over the main-menu layout whatever screen was showing.
    /// </summary>
    public void jumpToReferrals()
    {
        viewingZb = false;
        summonZombucks.Dismiss();

        setState(LabState.VIEWING_ITEMS);
        setState(LabState.VIEWING_MAIN_MENU);
        setState(LabState.VIEWING_REFERRALS_MENU);
    }

    public LabState getState()
    {
        return this.state;
    }

    public void onDismissedDailyReward()
    {
        setState(LabState.VIEWING_MAIN_MENU);
    }

    public void OnDestroy()
    {
        EventManager.scopedInstance().OnInventoryItemSelected -= OnItemSelected;
        EventManager.onInsufficientZombucks -= onZombucksTapped;

        BillingManager.onProductPurchaseAttempted -= onPurchaseAttempted;
    }

    /// <summary>
    /// Closes the zombucks panel for real product ids, which are ids without "test". Test ids are
    /// ignored unless they contain one of the two test substrings listed here.
    /// </summary>
    private void onPurchaseAttempted(string product)
    {
        if (!product.Contains("test") || product.Contains("test.tapjoy") || product.Contains("test.referrals"))
        {
            this.summonZombucks.Dismiss();
        }
    }

    private void onGameCenterTapped()
    {
    }

    /// <summary>
    /// Works through the states in order. An open zombucks panel is closed first and uses up the
    /// press. Details go back to items, items and achievements go back to the main menu, and the
    /// referral sub-screens go back to the referrals menu.
    /// </summary>
    public void onBackPressed()
    {
        this.backButtonAnim.Play();

        if (this.viewingZb)
        {
            summonZombucks.Dismiss();
            this.viewingZb = false;
            return;
        }

        if (this.state == LabState.VIEWING_ITEM_DETAILS)
        {
            this.setState(LabState.VIEWING_ITEMS);
        }
        else if (this.state == LabState.VIEWING_ITEMS)
        {
            this.setState(LabState.VIEWING_MAIN_MENU);
        }
        else if (this.state == LabState.VIEWING_ACHIEVEMENTS)
        {
            this.setState(LabState.VIEWING_MAIN_MENU);
        }
        else if (this.state == LabState.VIEWING_REFERRALS_MENU)
        {
            analytics.logEventFromCurrentLevel(EventCategory.clicks, "back_from_referral_root");
            this.setState(LabState.VIEWING_MAIN_MENU);
        }
        else if (this.state == LabState.VIEWING_ENTER_REFERRAL_CODE)
        {
            analytics.logEventFromCurrentLevel(EventCategory.clicks, "back_from_referral_enter_code");
            this.setState(LabState.VIEWING_REFERRALS_MENU);
        }
        else if (this.state == LabState.VIEWING_REFERRALS_TELL_FRIENDS)
        {
            analytics.logEventFromCurrentLevel(EventCategory.clicks, "back_from_referral_tell_friends");
            this.setState(LabState.VIEWING_REFERRALS_MENU);
        }
        else 
        {
            // Any other state, such as the main menu, the daily reward or the review request, logs
            // out of the terminal and announces that through EventManager.
            EventManager.FireOnControlTapped(ControlInput.LOGGED_OUT_OF_TERMINAL);
            this.setState(LabState.LOGGED_OUT);
        }
    }

    /// <summary>
    /// Runs the panel transitions for the target state, then records it. The review request and the
    /// enter-code button are dismissed first. The referrals root button stays only on the main menu
    /// while referrals are available.
    /// </summary>
    private void setState(LabState state)
    {
        if (state != LabState.VIEWING_REVIEW_REQUEST)
        {
            this.summonReviewRequest.DismissAll();
        }

        if (state == LabState.VIEWING_MAIN_MENU && this.referralsProxy.available)
        {
            this.referralsRootButton.BringIn();
        }
        else
        {
            this.referralsRootButton.Dismiss();
        }

        // Only the VIEWING_REFERRALS_MENU case below, or Update, can bring this button back.
        this.referralsEnterCodeButton.Dismiss();

        switch(state)
        {
            case LabState.LOGGED_OUT:
                this.loginToMainMenu.Dismiss();
                zombucksBalance.SetActiveRecursively(false);
                if (this.rewardsService.config.dailyRewardsEnabled)
                {
                    this.dailyRewardsDays.BringIn();
                }
                break;
            case LabState.VIEWING_DAILY_REWARD:
                this.summonDailyReward.BringIn();
                break;
            // Hides every overlay and sub-screen panel and brings in the main menu, with both main
            // buttons visible again.
            case LabState.VIEWING_MAIN_MENU:
                refreshReferrals();
                this.summonReviewRequest.Dismiss();
                this.summonDailyReward.Dismiss();

                labButton.Hide(false);
                achievementButton.Hide(false);

                loginToMainMenu.BringIn();
                mainMenuToSelector.Dismiss();
                mainMenuToAchievements.Dismiss();
                zombucksBalance.SetActiveRecursively(false);
                this.aboutSynchroniser.Dismiss();
                this.loginToReferrals.Dismiss();

                break;
            case LabState.VIEWING_ACHIEVEMENTS:
                onAchievementsTapped();
                achievementButton.Hide(true);
                refreshAchievements();
                mainMenuToAchievements.BringIn();
                zombucksBalance.SetActiveRecursively(false);

                tryBringInGameCenterIcon();
                break;
            // Resets the details view and leaves details back to the selector, then reopens
            // whichever tab was last chosen, using viewingEquipment.
            case LabState.VIEWING_ITEMS:
                labDetails.onDismissed();
                labButton.Hide(true);
                mainMenuToSelector.BringIn();
                zombucksBalance.SetActiveRecursively(false);
				selectorToDetails.Dismiss();
                itemDetailsPanel.Dismiss();

                if (viewingEquipment)
                {
                    this.onToolsTapped();
                }
                else
                {
                    this.onGunsTapped();
                }

                break;
            // Hides the daily reward strip while the review prompt is showing.
            case LabState.VIEWING_REVIEW_REQUEST:
                this.dailyRewardsDays.Dismiss();
                this.summonReviewRequest.BringIn();
                break;
            case LabState.VIEWING_ITEM_DETAILS:
                zombucksBalance.SetActiveRecursively(true);
                this.summonZombucks.Dismiss();
                itemDetailsPanel.BringIn();
                break;
            case LabState.VIEWING_REFERRALS_MENU:
                this.refreshReferrals();
                this.loginToReferrals.BringIn();
                this.referralsEnterCodePanel.DismissAll();
                this.referralsReferFriendsPanel.Dismiss();
                this.launchTwitterButton.Dismiss();
                if (referralsProxy.canEnterReferralCode())
                {
                    this.referralsEnterCodeButton.BringIn();
                }
                else
                {
                    this.referralsEnterCodeButton.Dismiss();
                }
                break;
            case LabState.VIEWING_ENTER_REFERRAL_CODE:
                this.loginToReferrals.DismissAll();
                this.referralsEnterCodePanel.BringIn();
                break;
            case LabState.VIEWING_REFERRALS_TELL_FRIENDS:
                this.loginToReferrals.DismissAll();
                this.referralsReferFriendsPanel.BringIn();
                this.launchTwitterButton.BringIn();
                break;
            default: break;
        }

        // Recorded after the switch, so the transitions above run while the previous state is
        // still stored.
        this.state = state;
    }

    public void onViewReferrals()
    {
        analytics.logEventFromCurrentLevel(EventCategory.clicks, "clicked_referrals");
        this.setState(LabState.VIEWING_REFERRALS_MENU);
    }

    public void onTellFriends()
    {
        analytics.logEventFromCurrentLevel(EventCategory.clicks, "clicked_tell_friends");
        this.setState(LabState.VIEWING_REFERRALS_TELL_FRIENDS);
    }

    /// <summary>
    /// Opens a mailto link only while referrals are available. Both subject and body are
    /// percent-encoded so that spaces and newlines survive the URL.
    /// </summary>
    public void onReferralEmail()
    {
        if (referralsProxy.available)
        {
            analytics.logEventFromCurrentLevel(EventCategory.referrals, "actioned_referral_do_email");
            string subject = "Check out The Clones of Corpus!";
            subject = Uri.EscapeDataString(subject);
            string body = this.getDescriptionBody();

            Application.OpenURL(string.Format("mailto:?subject={0}&body={1}", subject, body));
        }
    }

    private string getDescriptionBody()
    {
        string desc = "The Clones of Corpus is an awesome zombie defence game for Android and iOS!";

        string code = string.Format("Enter code {0} and get 100 free zombucks for both of us! ", referralsProxy.getMyReferralCode());
        string goog = string.Format("Get it on Google play - {0}", GOOGLE_PLAY_URL);
        string apple = string.Format("Get in on the App Store - {0}", APP_STORE_URL);

        string wholeBody = string.Format("{0}\n\n{1}\n\n{2}\n\n{3}", desc, code, goog, apple);
        // Escaped as a whole, so the newlines and the ':' and '/' characters in the store URLs
        // become percent-encodings inside the mailto body.
        return Uri.EscapeDataString(wholeBody);
    }

    /// <summary>
    /// Builds a mobile Facebook feed-dialog URL only while referrals are available.
    /// </summary>
    public void onReferralShare()
    {
    	if (referralsProxy.available)
    	{
            analytics.logEventFromCurrentLevel(EventCategory.referrals, "actioned_referral_do_facebook");
            string appId = "YOUR_FACEBOOK_APP_ID";

            // The message goes through EscapeDataString, so its newlines and the '&' and '/'
            // characters of the embedded URLs cannot split the dialog's query string.
            string message = System.Uri.EscapeDataString(string.Format("Enter referral code {0} and get 100 free zombucks for both of us!\n{1}\n{2}", 
                this.referralsProxy.getMyReferralCode(), 
                GOOGLE_PLAY_URL, 
                APP_STORE_URL));
            string caption = System.Uri.EscapeUriString("The ultimate zombie experience!");
            string name = System.Uri.EscapeUriString("The Clones of Corpus");
            string link = "http://www.game-site.example";

            string linkPath = string.Format("http://m.facebook.com/dialog/feed?app_id={0}&link={1}&name={2}&caption={3}&description={4}&redirect_uri={5}", 
                appId, 
                link, 
                name, 
                caption, 
                message, 
                link);
            Application.OpenURL(linkPath);
    	}
    }

    /// <summary>
    /// Submits the code and returns to the referrals menu straight away. The result is reported
    /// later through the proxy counters that pollForReferrals reads.
    /// </summary>
    public void onCodeEntered()
    {
        analytics.logEventFromCurrentLevel(EventCategory.referrals, "code_entered");
        this.referralsProxy.enterCode(this.referralCodeField.Text);       
        this.setState(LabState.VIEWING_REFERRALS_MENU);
    }

    public void onViewEnterCode()
    {
        analytics.logEventFromCurrentLevel(EventCategory.clicks, "clicked_view_enter_code");
        this.setState(LabState.VIEWING_ENTER_REFERRAL_CODE);
    }

    /// <summary>
    /// Also runs when EventManager reports insufficient zombucks, for example after a failed unlock
    /// in LabDetailsController.
    /// </summary>
    public void onZombucksTapped()
    {
        // Logs only once analytics has been resolved in Start.
        if (this.analytics != null)
        {
            this.analytics.logEventFromCurrentLevel(EventCategory.research, "get_zombucks", info.Group.ToString(), 0);
        }

        this.summonZombucks.BringIn();
        this.viewingZb = true;
    }

    const string labLaunchCountKey = "com.solsavan.tracking.labLaunchCount";
    /// <summary>
    /// Writes the flag on every call, so this returns true at most once. Because the flag is
    /// written even when daily rewards are disabled, a first call with rewards off means the
    /// explanation is not offered later either.
    /// </summary>
    private bool shouldDescribeDailyReward()
    {
        bool alreadyExplained = this.prefs.GetBool(EXPLAINED_DAILY_REWARD_KEY, false);
        this.prefs.SetBool(EXPLAINED_DAILY_REWARD_KEY, true);
        return !alreadyExplained && this.rewardsService.config.dailyRewardsEnabled;
    }

    /// <summary>
    /// Acts only from LOGGED_OUT. The daily reward explanation takes priority, then the review
    /// request, then the main menu.
    /// </summary>
    public void onLogin()
    {
        if (this.state == LabState.LOGGED_OUT)
        {
            this.handleDailyReward();
            // Short-circuit order means shouldAskForReview, and its launch counter, only runs on
            // logins that do not show the daily reward explanation.
            if (this.shouldDescribeDailyReward())
            {
                this.setState(LabState.VIEWING_DAILY_REWARD);
            }
            else if (this.shouldAskForReview())
            {
                this.setState(LabState.VIEWING_REVIEW_REQUEST);
            }
            else
            {
                this.setState(LabState.VIEWING_MAIN_MENU);
            }
        }
    }

    /// <summary>
    /// Returns true only on iPhone or Android, and only on the call where the stored count reads 5.
    /// For example, calls one to four read 1 to 4 and return false, the fifth reads 5 and writes 6,
    /// and later calls never match again.
    /// </summary>
    private bool shouldAskForReview()
    {
        if ((Application.platform != RuntimePlatform.IPhonePlayer) && (Application.platform != RuntimePlatform.Android))
        {
            return false;
        }

        int launchCount = this.prefs.GetInt(labLaunchCountKey, 1);
        this.prefs.SetInt(labLaunchCountKey, launchCount + 1);

        if (launchCount == 5)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The null check covers the case where the event has no subscribers.
    /// </summary>
    private static void fireonReviewRequest(bool requestAccepted)
    {
        if (OnreviewRequest != null)
        {
            OnreviewRequest(requestAccepted);
        }
    }

    public void onAgreedToReview()
    {
        this.info.handleUserReview();
        fireonReviewRequest(true);
        setState(LabState.VIEWING_MAIN_MENU);
    }

    public void onCancelReview()
    {
        fireonReviewRequest(false);
        setState(LabState.VIEWING_MAIN_MENU);  
    }

    public void onViewAchievements()
    {
        achievementButtonBG.Play();
        setState(LabState.VIEWING_ACHIEVEMENTS);
    }

    public void onViewLab()
    {
        labButtonBG.Play();
        setState(LabState.VIEWING_ITEMS);
    }

    /// <summary>
    /// Selects the guns tab: guns background red, guns panel in, equipment list out. The tools
    /// label animates while the guns label is stopped and set white.
    /// </summary>
    public void onGunsTapped()
    {
        this.gunsBG.SetColor(Color.red);
        this.gunsPanel.BringIn();
        this.toolsButtonText.GetComponent<Animation>().Play();
        this.gunsButtonText.GetComponent<Animation>().Stop();
        this.gunsButtonText.SetColor(Color.white);
        this.toolsBG.SetColor(Color.black);
        this.equipmentListPanel.Dismiss();
        this.viewingEquipment = false;
    }

    /// <summary>
    /// Mirror of onGunsTapped for the tools tab, so exactly one tab's panel is in after either
    /// call.
    /// </summary>
    public void onToolsTapped()
    {
        this.toolsBG.SetColor(Color.red);
        this.gunsButtonText.GetComponent<Animation>().Play();
        this.toolsButtonText.GetComponent<Animation>().Stop();
        this.toolsButtonText.SetColor(Color.white);
        this.gunsPanel.Dismiss();
        this.gunsBG.SetColor(Color.black);
        this.equipmentListPanel.BringIn();
        this.viewingEquipment = true;
    }


    public UIPanel achievementsPanel;
    public UIPanelSynchroniser aboutSynchroniser;
    public PackedSprite aboutButtonBG;
    public PackedSprite achievementTabBG;

    /// <summary>
    /// Switches the achievements screen to its achievements tab, with the about panel dismissed and
    /// the tab colours swapped.
    /// </summary>
    public void onAchievementsTapped()
    {
        this.aboutSynchroniser.Dismiss();
        this.achievementsPanel.BringIn();
        this.aboutButtonBG.SetColor(Color.black);
        this.achievementTabBG.SetColor(Color.red);
    }

    public void onAboutTapped()
    {
        this.achievementsPanel.Dismiss();
        this.aboutSynchroniser.BringIn();
        this.aboutButtonBG.SetColor(Color.red);
        this.achievementTabBG.SetColor(Color.black);
    }

    public void onFeintTapped()
    {

    }

    /// <summary>
    /// Rechecks every frame on the referrals menu and brings in the enter-code button once the
    /// proxy allows it. It never dismisses the button here; setState does that on the next
    /// transition.
    /// </summary>
    public void Update()
    {
        if (this.state == LabState.VIEWING_REFERRALS_MENU)
        {
            if (referralsProxy.canEnterReferralCode())
            {
                this.referralsEnterCodeButton.BringIn();
            }
        }
    }

    /// <summary>
    /// Copies title and description in upper case, then sets the checkbox animation: frame index 0
    /// for an earned achievement and 1 otherwise.
    /// </summary>
    private void refreshAchievements()
    {
        foreach (KeyValuePair<Achievement, AchievementListItem> cur in achievements)
        {
            AchievementListItem item = cur.Value;
            Achievement achievement = cur.Key;
            AchievementManager.AchievementDetails details = AchievementManager.getDetails(achievement);

            item.title.Text = details.title.ToUpper();
            item.description.Text = details.description.ToUpper();

            if (AchievementManager.hasAchievement(achievement))
            {
                item.checkbox.PlayAnim(0);
            }
            else
            {
                item.checkbox.PlayAnim(1);
            }
        }
    }

    /// <summary>
    /// Ignores names that are not InventoryItem values. Details open only under the same research
    /// or immediate-availability rule that Start uses, without the debug flag.
    /// </summary>
    private void OnItemSelected(string item)
    {
        if (System.Enum.IsDefined(typeof(InventoryItem), item))
        {
            InventoryItem invItem = (InventoryItem)Enum.Parse(typeof(InventoryItem), item);
            if (this.lab.getWeaponResearch(invItem).AvailableToResearch || db.get(invItem).immediatelyAvailable)
            {
                // The screen switch runs before the details are filled in.
                this.setState(LabState.VIEWING_ITEM_DETAILS);
                this.labDetails.onSelected(invItem);
            }
        }
    }
}
