/*
 * Queues Tapjoy point awards and spends, keeps both queues in user prefs so they survive restarts,
 * and sends them to the plugin one request at a time. Each pump sends the head credit, or the head
 * debit when no credits are queued, and marks a response as pending. A success callback dequeues
 * that entry and pumps again, while an error leaves it queued. After a balance update,
 * onTapPointsSynced reports the balance only when both queues are empty and a load has succeeded.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Testable;

namespace Game
{
	public class TapjoyProxy
	{
		private const string debitQueueKey = "com.solsavan.tapjoyproxy.debits";
		private const string creditQueueKey = "com.solsavan.tapjoyproxy.credits";

		private ITapJoyPlugin tapjoy;
		private ITimer timer;
		private ILogger logger;

		public event Action<int> onTapPointsSynced;
		public IUserPrefs prefs{ get; private set; }
		private bool loaded;

		/// <summary>
		/// Entries are removed only on confirmed success, so the head is the request in flight or
		/// the next one to send.
		/// </summary>
		private Queue<int> pendingDebits = new Queue<int> ();
		private Queue<int> pendingCredits = new Queue<int> ();

		private bool responsePending;
		private float requestTimestamp;

		public TapjoyProxy(ITapJoyPlugin tapjoy, TapjoyNotifier notifier, IUserPrefs prefs, ITimer timer, ILogger logger)
		{
			this.tapjoy = tapjoy;
			this.prefs = prefs;
			this.timer = timer;
			this.logger = logger;

			logger.prefix = "TAPJOYPROXY";

			notifier.TapPointsAwarded += this.onAwarded;
			notifier.TapPointsAwardError += this.onAwardedError;

			notifier.TapPointsSpent += this.onSpent;
			notifier.TapPointsSpendError += this.onSpendError;

			notifier.CurrencyEarned += this.onEarned;
			notifier.TapPointsLoaded += this.onTapPointsLoaded;
			notifier.TapPointsLoadError += this.onTapPointsLoadError;

			// Loading must come before the pump, or stored requests from a past session would be
			// overwritten by empty queues and lost; a plugin may answer getTapPoints at once.
			deserialiseQueues ();

			getTapPoints ();

			serialiseQueuesAndPump ();
		}
			
		public int pendingCreditCount{
			get { return pendingCredits.Count;}
		}

		public int pendingDebitCount{
			get { return pendingDebits.Count;}
		}

		public void awardPoints(int quantity)
		{
			logger.Log ("Instructed to award:{0}", quantity);
			// Queued and saved before any send, so a crash before the callback keeps the award for
			// the next session.
			pendingCredits.Enqueue (quantity);
			serialiseQueuesAndPump ();
		}

		public void spendPoints(int quantity)
		{
			logger.Log ("Instructed to spend:{0}", quantity);
			pendingDebits.Enqueue (quantity);

			serialiseQueuesAndPump ();
		}

		public bool tapPointsFresh
		{
			get
			{ 
				return  pendingCredits.Count == 0 && pendingDebits.Count == 0 && loaded;
			}
		}

		public void getTapPoints()
		{
			// A load is not started while any request is pending, so it cannot overlap an award or
			// spend.
			if (tapjoy.ready && !responsePending) {
				responsePending = true;
				requestTimestamp = timer.realtimeSinceStartup;
				tapjoy.getTapPoints ();
			}
		}

		public int tapPoints
		{
			get{
				return tapjoy.QueryTapPoints ();
			}
		}

		private void onEarned(string s)
		{
			onBalanceUpdatedFromTapjoy ();
		}

		private void onTapPointsLoaded(string s)
		{
			// loaded is the only way tapPointsFresh can become true; it is cleared again on load,
			// award or spend errors.
			loaded = true;

			responsePending = false;

			logger.Log ("Latest tapjoy balance:{0}", tapjoy.QueryTapPoints ());

			onBalanceUpdatedFromTapjoy ();
		}

		private void onTapPointsLoadError(string s)
		{
			loaded = false;
		}

		private void onAwarded(string s)
		{
			logger.Log ("TapjoyProxy.onAwarded");
			// An empty queue is only logged; otherwise the head, the entry just sent, is removed.
			if (pendingCredits.Count == 0) {
				logger.Log ("ERROR - awarded with no pending credits!");
			} else {
				logger.Log ("Removing completed credit from queue");
				pendingCredits.Dequeue ();
			}
			serialiseQueues ();

			responsePending = false;

			onBalanceUpdatedFromTapjoy ();
		}

		private void onSpent(string s)
		{
			logger.Log ("TapjoyProxy.onSpent");

			if (pendingDebits.Count == 0) {
				logger.Log ("ERROR - spent with no pending debits!");
			} else {
				logger.Log ("Removing completed debit from queue");
				pendingDebits.Dequeue ();
			}
			serialiseQueues ();

			responsePending = false;

			onBalanceUpdatedFromTapjoy ();
		}

		private void onAwardedError(string s)
		{
			logger.Log ("TapjoyProxy.onAwardedError");

			// The entry stays queued; with the pending flag cleared, the next pump sends it again.
			responsePending = false;
			loaded = false;
		}

		private void onSpendError(string s)
		{
			logger.Log ("TapjoyProxy.onSpendError");

			responsePending = false;
			loaded = false;
		}

		private void deserialiseQueues()
		{
			pendingCredits = deserialiseQueue (prefs.GetString (creditQueueKey, string.Empty));
			pendingDebits = deserialiseQueue (prefs.GetString (debitQueueKey, string.Empty));
		}

		private void serialiseQueues()
		{
			if (pendingCredits.Count > 0) {
				prefs.SetString (creditQueueKey, serialiseQueue (pendingCredits));
			} else {
				prefs.clearString (creditQueueKey);
			}

			if (pendingDebits.Count > 0) {
				prefs.SetString (debitQueueKey, serialiseQueue (pendingDebits));
			} else {
				prefs.clearString (debitQueueKey);
			}
		}

		public void serialiseQueuesAndPump()
		{
			serialiseQueues ();

			if (responsePending == true) {
				// A request older than 20 seconds is treated as lost and the pump goes on; a newer
				// one makes the pump return.
				if (timer.realtimeSinceStartup - requestTimestamp > 20.0f) {
					//timeout any requests:
					responsePending = false;
				} else {
					return;
				}

			}

			if (!tapjoy.ready) {
				return;
			}

			// Credits go before debits, so a spend waits until every queued award is confirmed.
			if (pendingCredits.Count > 0) {
				requestTimestamp = timer.realtimeSinceStartup;
				responsePending = true;
				logger.Log ("{0} pending credits, flushing: {1}", pendingCredits.Count, pendingCredits.Peek ());
				tapjoy.AwardTapPoints (pendingCredits.Peek());
			} else {
				logger.Log("No pending credits");
				if (pendingDebits.Count > 0) {
					requestTimestamp = timer.realtimeSinceStartup;
					responsePending = true;
					logger.Log ("{0} pending debits, flushing: {1}", pendingDebits.Count, pendingDebits.Peek ());
					tapjoy.SpendTapPoints ( pendingDebits.Peek());
				} else {
					logger.Log("No pending debits");
				}
			}
		}

		private void onBalanceUpdatedFromTapjoy()
		{
			serialiseQueuesAndPump ();

			if (tapPointsFresh == true) {
				if (onTapPointsSynced != null) {
					onTapPointsSynced (tapPoints);
				}
			}
		}

		/// <summary>
		/// Joins quantities with a pipe, so a queue of 50 then 20 becomes 50|20; an empty queue
		/// gives an empty string.
		/// </summary>
		public static string serialiseQueue(Queue<int> queue)
		{
			if (queue.Count > 0) {
				string[] quantities = queue.Select (c => c.ToString()).ToArray ();
				return string.Join ("|", quantities);
			} else {
				return string.Empty;
			}
		}

		/// <summary>
		/// Null or empty input gives an empty queue. Other text is split on pipes and each token is
		/// parsed with int.Parse, which throws on any non-number.
		/// </summary>
		public static Queue<int> deserialiseQueue(string from)
		{
			Queue<int> ret = new Queue<int> ();
			if (from != null && from.Length > 0) {
				var tokens = from.Split ('|');
				foreach (var t in tokens) {
					ret.Enqueue (int.Parse(t));
				}
			} 

			return ret;
		}
	}
}
