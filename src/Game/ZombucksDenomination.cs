/*
 * Builds the list of zombucks store entries, each keyed by a full product id. It holds three
 * priced bundles chosen by the user's A/B group, plus free entries for rating, sharing and
 * earning. getProductIdentifiers returns only the priced ids.
 */
using System;
using System.Collections.Generic;
using Testable;
using UnityEngine;
using Ninject;
using System.Linq;

namespace Game
{
	public class ZombucksDenomination
	{

		public const string TWEET_REQUEST_PRODUCT_IDENTIFIER = "test.tweetrequest";
		public static readonly string TEST_PRODUCT_IDENTIFIER = "test.free";
		public const string REVIEW_REQUEST_PRODUCT_IDENTIFIER = "test.reviewrequest";
		public const string TAPJOY_REQUEST_PRODUCT_IDENTIFIER = "test.tapjoy";
		public const string REFERRAL_REQUEST_PRODUCT_IDENTIFIER = "test.referrals";
		
		private string displayName;
		private int numberOfZombucks;
		private string id;

		private ZombucksDenomination(string displayName, int numberOfZombucks, string idFragment, int sortOrder)
		{
			this.displayName = displayName;
			this.numberOfZombucks = numberOfZombucks;
			// The special entries get ids such as "com.fenmerexgames.corpus.zombucks.test.tapjoy".
			// The "test" inside those ids is what getProductIdentifiers filters on.
			this.id = string.Format("com.fenmerexgames.corpus.zombucks.{0}", idFragment);
			this.sortOrder = sortOrder;
		}

		public string DisplayName
		{ 
			get 
			{
				return displayName;
			}
		}

		public int NumberOfZombucks
		{
			get
			{
				return numberOfZombucks;
			}
		}
		
		/// <summary>
		/// Display order for callers; the dictionary itself is ordered by Id, not by this value.
		/// The special entries use 0 to 2 and the bundles use 3 to 5.
		/// </summary>
		public int sortOrder { get; private set; }

		public string Id
		{
			get
			{
				return id;
			}
		}

		private static void addDenomination(SortedDictionary<string, ZombucksDenomination> denominations, string displayName, int number, string identifier, int sortOrder)
		{
			ZombucksDenomination denom = new ZombucksDenomination(displayName, number, identifier, sortOrder);
			// Indexing instead of Add means a repeated id replaces the earlier entry rather than
			// throwing.
			denominations[denom.Id] = denom;
		}

		public static string[] getProductIdentifiers()
		{
			// Example: for group G_1 this yields the ids ending in tranche.4, tranche.5 and
			// tranche.6, in the dictionary's sorted order.
			return getDenominations().Where(c=> !c.Value.Id.Contains("test")).Select(c=>c.Value.Id).ToArray();
		}
		
		public static SortedDictionary<string, ZombucksDenomination> getDenominations ()
		{

			SortedDictionary<string, ZombucksDenomination> denominations = new SortedDictionary<string, ZombucksDenomination> ();
			// The list is rebuilt on every call from the injector's UserInfo and ReferralsProxy,
			// so it reflects the current review and referral state.
			UserInfo user = UnityInjector.get().Get<UserInfo>();

			// A group outside the three cases gets no priced bundles, only the special entries.
			switch (user.Group) {
			case UserInfo.ABGroup.G_0:
				addDenomination (denominations, "3,000 - $0.99", 3000, "tranche.1", 3);
					addDenomination (denominations, "12,000 - $2.99", 12000, "tranche.2", 4);
					addDenomination (denominations, "24,000 - $4.99", 24000, "tranche.3", 5);
					break;
				case UserInfo.ABGroup.G_1 :
					addDenomination (denominations, "6,000 - $0.99", 6000, "tranche.4", 3);
					addDenomination (denominations, "14,000 - $1.49", 14000, "tranche.5", 4);
					addDenomination (denominations, "25,000 - $2.49", 25000, "tranche.6", 5);
					break;
				case UserInfo.ABGroup.G_2:
					addDenomination (denominations, "2,000 - $0.99", 2000, "tranche.7", 3);
					addDenomination (denominations, "10,000 - $1.99", 10000, "tranche.8", 4);
					addDenomination (denominations, "20,000 - $3.49", 20000, "tranche.9", 5);
					break;
				}
			if(!user.userHasDoneReview())
			{
				addDenomination(denominations, "100 - RATE US!", 100, REVIEW_REQUEST_PRODUCT_IDENTIFIER, 0);
			}
			if(UnityInjector.get().Get<ReferralsProxy>().available)
			{
				addDenomination(denominations, "100 - SHARE!", 100, REFERRAL_REQUEST_PRODUCT_IDENTIFIER, 1);
			}
			// The earn entry is always added and carries zero zombucks.
			addDenomination(denominations, "EARN FREE ZB!", 0, TAPJOY_REQUEST_PRODUCT_IDENTIFIER, 2);
			return denominations;
			
		}
	}
}
