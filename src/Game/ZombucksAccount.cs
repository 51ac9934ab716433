using System;
using System.Linq;
using UnityEngine;
using Ninject;
using Ninject.Parameters;
using Ninject.Modules;
using Game;

namespace Game {
    /// <summary>
    /// Proxy object for Tapjoy points queue that reads initial state & updates final state. We use Tapjoy's points
    /// to store the user's remaining total of gold coins as that is all that it has a concept of.
    /// This class wraps the underlying Tapjoy plugin system, deserialises the initial balance of gold coins,
    /// updates this total locally and passes every credit or debit on to the plugin.
    /// </summary>
    public class ZombucksAccount {
        /// <summary>
        /// Account balance is cached locally to improve performance.
        /// </summary>
        private int balance = 0;

        public ZombucksAccount(IUserPrefs prefs, TapjoyProxy tapjoy) {
            this.prefs = prefs;
            this.tapjoy = tapjoy;
            // The server balance overwrites the local cache whenever a sync completes.
            tapjoy.onTapPointsSynced += (newBalance) => setBalance(newBalance);
            this.syncBalance();
        }

        public IUserPrefs prefs { get; private set; }

        private TapjoyProxy tapjoy;

        public int Balance {
            get { return balance; }
        }

        public void Credit(int funds) {
            // Zero or negative credits are ignored apart from a log line.
            if (funds > 0) {
                setBalance(balance + funds);
                flushDeltaToTapjoy(funds);
            } else {
                Debug.Log("WTF");
            }
        }

        public bool CanDebit(int funds) {
            return balance >= funds;
        }

        public bool Debit(int funds) {
            if (CanDebit(funds)) {
                // The local balance changes first and is persisted. The same delta is then queued
                // to Tapjoy, so the two sides stay in step without waiting for the server.
                setBalance(balance - funds);
                flushDeltaToTapjoy(-funds);
                return true;
            }
            return false;
        }

        public const string ZOMBUCKS_KEY = "com.solsavan.ZOMBUCKS_BALANCE";
        const string SYNCED_ZB_KEY = "com.solsavan.SYNCED_ZOMBUCKS";

        private void setBalance(int newBalance) {
            int oldVal = balance; 
            balance = newBalance;            
            writeBalance(prefs, balance);
            // The change event fires only when the value actually differs.
            if (oldVal != balance) {
                EventManager.FireOnZombucksChanged(oldVal, balance);
            }
        }

        private void flushDeltaToTapjoy(int delta) {
            if (delta > 0) {
                tapjoy.awardPoints(delta);
            } else {
                tapjoy.spendPoints(Math.Abs(delta));
            }
        }

        /// <summary>
        /// Deserialises local balance and populates tapjoy account if not already done.
        /// Fetches initial current balance from TJ if synced & caches locally for performance.
        /// </summary>
        private void syncBalance() {
            balance = prefs.GetInt(ZOMBUCKS_KEY, 0);
            var alreadySynced = prefs.GetBool(SYNCED_ZB_KEY, false);
            // On first run, any balance saved before Tapjoy was used is uploaded once. The flag is
            // set before the award so this is not repeated.
            if (!alreadySynced) {
                prefs.SetBool(SYNCED_ZB_KEY, true);
                if (balance > 0) {
                    tapjoy.awardPoints(balance);
                }
            }
            tapjoy.getTapPoints();
            tapjoy.serialiseQueuesAndPump();
            // A fresh server value replaces the local one. Otherwise the value saved in prefs
            // stands until onTapPointsSynced fires.
            if (tapjoy.tapPointsFresh) {
                balance = tapjoy.tapPoints;
                writeBalance(prefs, balance);
            }
        }

        public static void writeBalance(IUserPrefs prefs, int balance) {
            prefs.SetInt(ZOMBUCKS_KEY, balance);
        }

        public static ZombucksAccount unityInstance() {
            return UnityInjector.get().Get<ZombucksAccount>();
        }
    }
}
