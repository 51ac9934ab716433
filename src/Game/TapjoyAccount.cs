using Game;
using Testable;
using UnityEngine;

namespace Game
{
    public class TapjoyAccount
    {
        /// <summary>
        /// All arguments are accepted and ignored.
        /// </summary>
        public TapjoyAccount(ITapJoyPlugin tapjoy, ZombucksAccount account, IUserPrefs prefs)
        {
        }
    }
}
