/*
 * Keeps per-user flags in prefs: first boot, A/B group, and whether the tweet and review requests
 * were done. The constructor reads and then clears the first-boot flag, so FirstBoot is true only
 * for an instance created on the very first run. It also stores a group if none was saved.
 * handleUserReview opens a store page on Android or iPhone and marks the review done on any
 * platform.
 */
using System;
using Testable;

namespace Game {
	public class UserInfo {
		public const string firstBootKey     = "com.fenmerexgames.state.firstboot";
		private const string abGroupKey      = "com.fenmerexgames.state.ab";
		private const string tweetRequestKey = "com.fenmerexgames.strategy.user.hastweeted";
		private const string reviewRequestKey= "com.fenmerexgames.strategy.user.hasreviewed";

		public enum ABGroup {
			G_0, G_1, G_2
		}

		public IUserPrefs prefs { get; private set; }

		public UserInfo(IUserPrefs prefs,IMaths maths,IUtil util) {
			this.prefs=prefs;

			this.FirstBoot = prefs.GetBool (firstBootKey,true);

			if(this.FirstBoot) {
				prefs.SetBool(firstBootKey,false);
			}

			// With no saved group, a first boot picks one and an older install gets G_0; either
			// way it is saved so later runs parse the same value.
			var groupPref=prefs.GetString(abGroupKey,null);
			if(groupPref == null) {
				if (this.FirstBoot) {
					this.Group = pickAGroup(maths, util);
                } else {
                    this.Group = ABGroup.G_0;
				}
				prefs.SetString(abGroupKey, this.Group.ToString());
			} else {
				// Throws if the saved name is not an ABGroup member.
				this.Group = (ABGroup)Enum.Parse(typeof(UserInfo.ABGroup),groupPref);
			}

		}
	
		/// <summary>
		/// Returns G_0 whatever its arguments.
		/// </summary>
		private static ABGroup pickAGroup(IMaths maths,IUtil util) {
            return ABGroup.G_0;
		}
		
		public ABGroup Group {
			get; private set;
		}

		public bool FirstBoot {
			get;
			private set;
		}

		public bool userHasTweeted() {
			return this.prefs.GetBool(tweetRequestKey,false);
		}
		
		public void setUserHasTweeted() {
			this.prefs.SetBool(tweetRequestKey,true);
		}

		public bool userHasDoneReview() {
			return this.prefs.GetBool(reviewRequestKey,false);
		}
		
		public void setUserHasDoneReview() {
			this.prefs.SetBool(reviewRequestKey,true);
		}

		public void handleUserReview() {
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) {
				UnityEngine.Application.OpenURL("market://details?id=com.fenmerexgames.corpus");
			} else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
				UnityEngine.Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_STORE_ID");
			}
			this.setUserHasDoneReview();
		}
	}
}
