/*
 * Caches referral state for the game thread while a background thread does the blocking server
 * work. poll starts at most one worker at a time. That worker registers if needed, submits a
 * pending entered code, and adds new referrals to a counter. Results cross threads through
 * volatile fields and Interlocked counters, which callers drain with the checkAndReset methods.
 * State is written to preferences only at the start of the next poll.
 */
using System.Threading;

namespace Game {
	public class ReferralsProxy {
		private const string registrationKeyStorageKey = "com.solsavan.referrals.registrationKey";
		private const string enteredReferalKey = "com.solsavan.referrals.enteredKey";
		private volatile string registrationCode;
		private volatile string enteredCode;
		private Thread thread;
		private volatile bool firstTimeCodeEntry = false;
		private int referralCount = 0;
		private int referralFailureCount = 0;

		public ReferralsProxy(IReferralsAdapter adapter, IUserPrefs prefs) {
			this.adapter = adapter;
			this.prefs = prefs;
			registrationCode = prefs.GetString(registrationKeyStorageKey, null);
			successfullyEnteredCode = prefs.GetBool(enteredReferalKey, false);
			// This runs after both properties are set, since poll and the worker use them.
			poll();
		}

		public IUserPrefs prefs {
			private set;
			get;
		}

		public IReferralsAdapter adapter {
			private set;
			get;
		}

		public bool successfullyEnteredCode {
			private set;
			get;
		}

		public int checkAndResetReferralCount() {
			// Drains the running total: polls that add 2 and then 1 make this return 3, then 0.
			return Interlocked.Exchange(ref referralCount, 0);
		}

		public int checkAndResetCodeEntryFailCount() {
			return Interlocked.Exchange(ref referralFailureCount, 0);
		}

		private void doPoll() {
			if (registrationCode == null) {
				registrationCode = adapter.register();
			}

			if (registrationCode != null && enteredCode != null && !successfullyEnteredCode) {				
				ReferralsAdapterResponse response = adapter.submitReferal(registrationCode, enteredCode);
				successfullyEnteredCode = response == ReferralsAdapterResponse.OK;
				if (successfullyEnteredCode) {
					firstTimeCodeEntry = true;
				}
				// FAIL clears the code so canEnterReferralCode allows a retry; UNAVAILABLE keeps
				// it for resubmission on the next poll.
				if (response == ReferralsAdapterResponse.FAIL) {
					enteredCode = null;
					Interlocked.Increment(ref referralFailureCount);
				}
			}

			if (registrationCode != null) {
				// Unity logs an exception that ends a thread; on .NET it would end the process.
				try {
					Interlocked.Add(ref referralCount, adapter.pollForReferals(registrationCode));
				} catch (System.Exception e) {
					UnityUtil.DebugLog(e.Message);
				}
			}
		}

		public bool checkAndResetFirstTimeCodeEntry() {
			bool value = firstTimeCodeEntry;
			firstTimeCodeEntry = false;
			return value;
		}

		public void poll() {
			if (thread != null && thread.IsAlive) {
				// A call made while a worker runs is dropped, so a code from enterCode may wait
				// for a later poll.
				return;
			}

			if (registrationCode != null) {
				prefs.SetString(registrationKeyStorageKey, registrationCode);
			}
			prefs.SetBool(enteredReferalKey, successfullyEnteredCode);

			thread = new Thread(doPoll);
			thread.IsBackground = true;
			thread.Start();
		}

		public void waitForPoll() {
			if (thread != null) {
				thread.Join();
			}
		}

		public bool available {
			get {
				return registrationCode != null;
			}
		}

		public void enterCode(string code) {
			enteredCode = code;
			poll();	
		}

		public bool canEnterReferralCode() {
			return enteredCode == null && !successfullyEnteredCode;
		}

		public string getMyReferralCode() {
			return registrationCode;
		}
	}
}
