/*
 * Implements ITapJoyPlugin locally: the point balance is kept in IUserPrefs under a fixed key, and
 * every outcome is reported synchronously through the TapjoyNotifier with an empty message. The
 * offline and broken flags let callers drive the error paths. Offline makes queries return 0 and
 * turns spends and awards into error notifications, while broken makes spends and awards return
 * silently. Every operation except ShowOffers and simulateEarnedAmount throws when ready is false,
 * though the constructor sets it true.
 */
namespace Game {
    using System;

    public class FakeTapjoyPlugin : ITapJoyPlugin {
        private const string tapjoyZBBalanceKey = "com.mivatro.fake.tapjoybalance";

        private TapjoyNotifier notifier;
        private IUserPrefs prefs;
        
        public FakeTapjoyPlugin(TapjoyNotifier notifier, IUserPrefs prefs) {
            this.notifier = notifier;
            this.prefs = prefs;

            // Restores the saved balance, or 0 when nothing has been stored yet.
            balance = prefs.GetInt(tapjoyZBBalanceKey, 0);

            ready = true;
        }

        public int balance {
            get;
            set;
        }

        public bool offline {
            get;
            set;
        }

        public bool broken {
            get;
            set;
        }

        public bool ready {
            get;
            set;
        }

        public void getTapPoints() {
            if (!ready) {
                throw new Exception();
            }

            if (offline) {
                notifier.fireTapPointsLoadError(string.Empty);
            } else {
                notifier.fireTapPointsLoaded(string.Empty);
            }
        }

        public int QueryTapPoints() {
            if (!ready) {
                throw new Exception();
            }

            // Reports 0 while offline without touching the stored balance.
            return offline ? 0 : balance;
        }

        public void SpendTapPoints(int quantity) {
            if (!ready) {
                throw new Exception();
            }

            // Checked before quantity is validated, so a broken plugin ignores even zero or
            // negative amounts.
            if (broken) {
                return;
            }

            if (quantity <= 0) {
                throw new System.ArgumentException();
            }

            if (offline) {
                notifier.fireTapPointsSpendError(string.Empty);
            } else {
                balance -= quantity;

                // Each change is persisted at once, so a reconstructed plugin starts from the
                // latest balance.
                prefs.SetInt(tapjoyZBBalanceKey, balance);

                notifier.fireTapPointsSpent(string.Empty);
            }
        }

        public void ShowOffers() {
        }

        public void AwardTapPoints(int quantity) {
            if (!ready) {
                throw new Exception();
            }

            if (broken) {
                return;
            }

            if (quantity <= 0) {
                throw new System.ArgumentException();
            }

            // Unlike the spend and award checks, offline here still leaves the balance untouched
            // and only fires the error notification.
            if (offline) {
                notifier.fireTapPointsAwardError(string.Empty);
            } else {
                balance += quantity;

                prefs.SetInt(tapjoyZBBalanceKey, balance);

                notifier.fireTapPointsAwarded(string.Empty);
            }
        }

        /// <summary>
        /// Skips the ready, broken, offline and quantity checks, and fires the earned notification
        /// rather than the awarded one, so even a negative amount is applied.
        /// </summary>
        public void simulateEarnedAmount(int earned) {
            balance += earned;

            prefs.SetInt(tapjoyZBBalanceKey, balance);

            notifier.fireCurrencyEarned(string.Empty);
        }
    }
}
