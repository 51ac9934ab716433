/*
 * Tracks consecutive days of play in user prefs and credits the account on the first call of each
 * new day. getCurrentDay saves today's date on every call and then compares it with the previously
 * saved date. The same or a later date returns the saved progress with no credit. Exactly one day
 * later advances the progress, and any longer gap, a missing date or an unparsable date resets it
 * to DAY_0.
 */
using System;

namespace Game {
    public class DailyRewardService {
        private const string LAST_PLAY_TIME_KEY = "com.mivatro.lastplaytimestamp";
        private const string LAST_PLAYED_REWARD_DAY_KEY = "com.mivatro.lastplayrewarddaykey";
        private Testable.IUtil util;
        private IUserPrefs prefs;

        public DailyRewardService(ZombucksAccount account, Testable.IUtil util, IUserPrefs prefs, CorpusConfig config) {
            this.account = account;
            this.util = util;
            this.prefs = prefs;
            this.config = config;
        }

        public ZombucksAccount account { get; private set; }
        public CorpusConfig config { get; private set; }

        public DailyRewardProgress getCurrentDay() {
            var lastPlay = prefs.GetString(LAST_PLAY_TIME_KEY, null);
            DateTime lastPlayTime = DateTime.MinValue;
            if (lastPlay != null) {
                DateTime.TryParse(lastPlay, out lastPlayTime);
            }
            // Saved before the comparison, so a second call on the same day finds today's date and
            // grants nothing.
            prefs.SetString(LAST_PLAY_TIME_KEY, util.currentTime.ToShortDateString());

            var currentProgress=getLastLoggedProgress();

            if(lastPlayTime.Date >= util.currentTime.Date) {
                return currentProgress;
            }

            if (lastPlayTime.AddDays(1).Date == util.currentTime.Date) {
                // rolling into a new day, but is there an old day to roll on from?
                if (Enum.IsDefined(typeof(DailyRewardProgress),currentProgress+1)) {
                    currentProgress=currentProgress+1;
                }
            } else {
                // player previously had missed a day, restart reward progression
                currentProgress=DailyRewardProgress.DAY_0;
            }

            // Reward is 2^progress times the base; a progress with value 2 and a base of 5 credits
            // 4 * 5 = 20.
            account.Credit((int)Math.Pow(2,(int)currentProgress) * config.dailyRewardExponentBase);
            prefs.SetString(LAST_PLAYED_REWARD_DAY_KEY, currentProgress.ToString());
            
            return currentProgress;
        }

        private DailyRewardProgress getLastLoggedProgress() {
            // A missing key gives DAY_0; a stored name that is not an enum member makes Enum.Parse
            // throw.
            return (DailyRewardProgress)Enum.Parse
                (typeof(DailyRewardProgress), prefs.GetString(LAST_PLAYED_REWARD_DAY_KEY, DailyRewardProgress.DAY_0.ToString()));
        }
    }
}
