/*
 * Fills a scroll list with one purchase entry per zombucks denomination, ordered by sortOrder, and
 * rebuilds it after each purchase attempt that BillingManager reports. Product ids containing
 * test.tweetrequest, test.reviewrequest, test.tapjoy or test.referrals are handled here: a
 * one-time 100 credit for tweeting or reviewing, the offer wall, or the referrals screen. It
 * subscribes in Start and unsubscribes in OnDestroy so a destroyed list gets no callbacks.
 */
using System;
using UnityEngine;
using Game;
using Ninject;
using System.Linq;
class ZombucksPurchaseListController : MonoBehaviour {
    public GameObject purchaseTemplate;
    UIScrollList list;
    public void Start () {
        this.info = UnityInjector.get().Get<Game.UserInfo>();
        this.tapjoy = UnityInjector.get().Get<Game.ITapJoyPlugin> ();
        this.controller = UnityUtil.findInstanceOfType<LabController>();
        this.refresh ();
        BillingManager.onProductPurchaseAttempted +=this.onPurchase;
    }

    public void OnDestroy() {
        BillingManager.onProductPurchaseAttempted -=this.onPurchase;
    }

    void onPurchase(string product) {
        if(product.Contains("test")) {
            if(product.Contains("test.tweetrequest")) {
                // The flag is set and the credit paid before the tweet page opens, so the reward
                // comes once whether or not the user posts.
                if(!info.userHasTweeted()) {
                    info.setUserHasTweeted();
                    credit();
                    Application.OpenURL("http://twitter.com/intent/tweet?text=Check+out+The+Clones+of+Corpus+on+Google+Play!+https%3a%2f%2fplay.google.com%2fstore%2fapps%2fdetails%3fid%3dcom.fenmerexgames.corpus");
                }
            } else if(product.Contains("test.reviewrequest")) {
                if(!info.userHasDoneReview()) {
                    info.handleUserReview();
                    // Invoke finds credit by name and pays it 4 seconds later, so renaming that
                    // method breaks this call without a compile error.
                    Invoke("credit",4f);
                }
            } else if(product.Contains("test.tapjoy")) {
                this.tapjoy.ShowOffers();
            } else if(product.Contains("test.referrals")) {
                this.controller.jumpToReferrals();
            }
        }
        refresh();
    }

    void credit() {
        ZombucksAccount.unityInstance().Credit(100);
    }

    void refresh() {
        this.list = GetComponent<UIScrollList>();
        list.ClearList(true);
        var denoms = (from denom in ZombucksDenomination.getDenominations().Values
                      orderby denom.sortOrder
                      select denom).ToArray();
        foreach(var d in denoms) {
            this.addEntry(d.DisplayName, d.Id);
        }
    }

    void addEntry(string label, string productId) {
        // Each entry is a clone of purchaseTemplate whose child SpriteText shows the label and
        // whose child list item controller holds the product id.
        GameObject go = (GameObject)Instantiate(this.purchaseTemplate);
        go.GetComponentInChildren<SpriteText>().Text=label;
        go.GetComponentInChildren<ProductPurchaseListItemController>().productId=productId;
        list.AddItem(go);
    }

    Game.ITapJoyPlugin tapjoy;
    Game.UserInfo info;
    LabController controller;
}
