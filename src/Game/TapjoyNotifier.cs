/*
 * Relays point and currency outcomes as string messages through seven events, with one public
 * method per event so other code can raise them from outside the class.
 */
using System;

namespace Game
{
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

        public void fireTapPointsLoaded(string message)
        {
            // Each fire method checks for subscribers first, since invoking an event with no
            // handlers would throw; with none, the message is dropped.
            if (TapPointsLoaded != null)
            {
                TapPointsLoaded(message);
            }
        }

        public void fireTapPointsLoadError(string message)
        {
            if (TapPointsLoadError != null)
            {
                TapPointsLoadError(message);
            }
        }

        public void fireTapPointsSpent(string message)
        {
            if (TapPointsSpent != null)
            {
                TapPointsSpent(message);
            }
        }

        public void fireTapPointsSpendError(string message)
        {
            if (TapPointsSpendError != null)
            {
                TapPointsSpendError(message);
            }
        }

        public void fireTapPointsAwarded(string message)
        {
            if (TapPointsAwarded != null)
            {
                TapPointsAwarded(message);
            }
        }

        public void fireTapPointsAwardError(string message)
        {
            if (TapPointsAwardError != null)
            {
                TapPointsAwardError(message);
            }
        }

        public void fireCurrencyEarned(string message)
        {
            if (CurrencyEarned != null)
            {
                CurrencyEarned(message);
            }
        }
    }
}
