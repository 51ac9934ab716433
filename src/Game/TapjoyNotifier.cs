using System;

namespace Game
{
    /// <summary>
    /// Raises reward-currency events with string payloads; each fire method does nothing when there
    /// are no subscribers.
    /// </summary>
    public class TapjoyNotifier
    {
        public TapjoyNotifier()
        {
        }

        public event Action<string> TapPointsLoaded;
        public event Action<string> TapPointsLoadError;
        public event Action<string> TapPointsSpent;
        public event Action<string> TapPointsSpendError;
        public event Action<string> TapPointsAwarded;
        public event Action<string> TapPointsAwardError;
        public event Action<string> CurrencyEarned;

        /// <summary>
        /// The null check avoids a NullReferenceException when nobody subscribed; the same pattern
        /// repeats for each event below.
        /// </summary>
        public void fireTapPointsLoaded(string v)
        {
            if (TapPointsLoaded != null)
            {
                TapPointsLoaded(v);
            }
        }

        public void fireTapPointsLoadError(string v)
        {
            if (TapPointsLoadError != null)
            {
                TapPointsLoadError(v);
            }
        }

        public void fireTapPointsSpent(string v)
        {
            if (TapPointsSpent != null)
            {
                TapPointsSpent(v);
            }
        }

        public void fireTapPointsSpendError(string v)
        {
            if (TapPointsSpendError != null)
            {
                TapPointsSpendError(v);
            }
        }

        public void fireTapPointsAwarded(string v)
        {
            if (TapPointsAwarded != null)
            {
                TapPointsAwarded(v);
            }
        }

        public void fireTapPointsAwardError(string v)
        {
            if (TapPointsAwardError != null)
            {
                TapPointsAwardError(v);
            }
        }

        /// <summary>
        /// Fired when currency is earned; the payload string is passed on unchanged.
        /// </summary>
        public void fireCurrencyEarned(string v)
        {
            if (CurrencyEarned != null)
            {
                CurrencyEarned(v);
            }
        }
    }
}
