/*
 * Reads and writes one weapon's research state in user preferences, under keys built from the
 * weapon's id and the setting name. All three constructors reduce to a string id, so a Weapon and
 * a DroppableItem with the same name share the same stored state.
 */
namespace Game {
    public class WeaponResearchDetails {
        public static int MAX_RESEARCH_LEVEL = 5;

        public WeaponResearchDetails(Weapon weapon, IUserPrefs prefs) : this(weapon.ToString(), prefs) {}

        public WeaponResearchDetails(string id, IUserPrefs prefs) {
            this.weapon = id;
            this.prefs = prefs;
        }
		
		public WeaponResearchDetails(DroppableItem item, IUserPrefs prefs) : this(item.ToString(), prefs) {}

		private string weapon;
        private IUserPrefs prefs;

        public string getWeapon { get { return weapon; } }

        /// <summary>
        /// Whether the weapon can be researched without having previously unlocked it.
        /// </summary>
        public bool AvailableToResearch {
            get { 
                return prefs.GetBool(getKey("researchable"), false);
            } 
            set {
                // The event fires only when the value changes from false to true, and it fires
                // before the new value is saved.
                if (!AvailableToResearch && value) {
                    EventManager.FireOnWeaponResearchAvailable(weapon);
                }
                prefs.SetBool(getKey("researchable"), value);
            }
        }

		/// <summary>
		/// Whether this weapon is already researched and its parameters can be tweaked. 
		/// </summary>
        public bool Unlocked {
            get {
                return prefs.GetBool(getKey("unlocked"), false);
            }
            set {
                prefs.SetBool(getKey("unlocked"), value);
            }
        }

        public int getParameter(WeaponParameter parameter) {            
            // Unset parameters read as level 1, and stored values are clamped to 1..5 when read,
            // so 7 reads as 5 and 0 reads as 1.
            return sanitiseResearchLevel(prefs.GetInt(getKey(parameter.ToString()), 1));
        }

        public void setParameter(WeaponParameter parameter, int value) {
            // Saves the value without clamping; clamping happens only when the value is read back.
            prefs.SetInt(getKey(parameter.ToString()), value);
        }

        private int sanitiseResearchLevel(int level) {
            return MyMath.limitRange(1, MAX_RESEARCH_LEVEL, level);
        }

        private string getKey(string param) {
            return string.Format("com.solsavan.weapons.{0}.{1}", weapon, param);
        }
    }
}
