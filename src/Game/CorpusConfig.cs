/*
 * Reads the daily reward settings from the config document that ConfigManager returns, either
 * downloaded or packaged. The casts throw if the base element or the enabled attribute is missing.
 */
using Testable;
using UnityEngine;
using System.Xml.XPath;
using System;

namespace Game {
    public class CorpusConfig {
        public CorpusConfig(ConfigManager mgr) {
            var configDoc = mgr.loadDoc("config/config");
            dailyRewardExponentBase = (int)configDoc.XPathSelectElement("config/dailyRewards/dailyRewardExponentBase");
            var dailyRewardElement = configDoc.XPathSelectElement("config/dailyRewards");
            dailyRewardsEnabled = (bool)dailyRewardElement.Attribute("enabled");
        }

        public int dailyRewardExponentBase { get; private set; }
        public bool dailyRewardsEnabled { get; private set; }
    }
}
