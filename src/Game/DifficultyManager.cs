using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Game {
	/// <summary>
	/// Reads level settings from config/levels: levels/level[@id] holds one difficulty[@id] per
	/// Difficulty, whose zombiesPerRound, zombieSpeedPerRound and zombieHealthPerRound list one round element per round.
	/// </summary>
	public class DifficultyManager {
		private XDocument doc;

		public DifficultyManager(ConfigManager mgr) {
			doc = mgr.loadDoc("config/levels");
		}

		public LevelDifficulty loadLevel(string level, Difficulty difficulty) {
			XElement node = doc.XPathSelectElement(string.Format("levels/level[@id='{0}']/difficulty[@id='{1}']", level, difficulty));
			return new LevelDifficulty(
				(float)node.XPathSelectElement("minZombieSpawnDelay"),
				(float)node.XPathSelectElement("maxZombieSpawnDelay"),
				(float)node.XPathSelectElement("roundInterval"),
				(int)node.XPathSelectElement("startingFunds"),
				node.XPathSelectElements("zombiesPerRound/round").Select(e => (int)e).ToArray(),
				node.XPathSelectElements("zombieSpeedPerRound/round").Select(e => (float)e).ToArray(),
				node.XPathSelectElements("zombieHealthPerRound/round").Select(e => (float)e).ToArray());
		}
	}
}
