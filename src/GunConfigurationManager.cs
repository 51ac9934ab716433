/*
 * Builds gun details from the weapon configuration document at construction and serves them by
 * weapon. Each weapon element's id names a Weapon value, and its child elements supply the
 * settings. The firing sound is loaded as an audio clip up front. Details come from the container,
 * so each one gets its research lab injected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using UnityEngine;
using Game;
using Ninject;
using Ninject.Planning.Bindings;
using Ninject.Injection;
using Ninject.Syntax;
using Ninject.Parameters;
using Testable;

public class GunConfigurationManager {
    private Dictionary<Weapon, BulletFiringGunDetails> gunMap = new Dictionary<Weapon, BulletFiringGunDetails>();

    public GunConfigurationManager (ConfigManager mgr, IResourceLoader loader, IKernel kernel) {
        var doc = mgr.loadDoc("config/weaponconfig");         
        foreach (var weapon in doc.XPathSelectElements("weapons/weapon")) {
            // Enum.Parse throws if the id is not a Weapon name, and then the whole constructor
            // fails.
            var type = (Weapon)Enum.Parse(typeof(Weapon), (string)weapon.Attribute("id"));
            var soundPath = (string)weapon.XPathSelectElement("firingSound");
            var clip = loader.loadClip(soundPath);
            var details = kernel.Get<BulletFiringGunDetails>();
            // An explicit conversion of a missing child element to int, float or bool throws, so
            // every listed element is required.
            details.initialise(
                type,                 
                (ConsumableType)Enum.Parse(typeof(ConsumableType), (string)weapon.XPathSelectElement("consumable")),
                (int)weapon.XPathSelectElement("cost"), 
                (int)weapon.XPathSelectElement("startAmmo"),   
                (DeployableType)Enum.Parse(typeof(DeployableType), (string)weapon.XPathSelectElement("useType")), 
                (bool)weapon.XPathSelectElement("automatic"), 
                clip, 
                (float)weapon.XPathSelectElement("maxRangeInMetres"),
                (int)weapon.XPathSelectElement("numRays"),
                selectValues(weapon, "damageLevels/level"), 
                selectValues(weapon, "accuracyCones/level"), 
                selectValues(weapon, "delaysBetweenShots/level")
                );                
            // A repeated id replaces the earlier entry.
            gunMap[type] = details;
        }
    }

    /// <summary>
    /// Values keep document order, so the first level element becomes research level 1.
    /// </summary>
    private static float[] selectValues(XElement element, string xpath) {
        return element.XPathSelectElements(xpath).Select(e => (float)e).ToArray();
    }

    public BulletFiringGunDetails get(Weapon weapon) {
        if (!gunMap.ContainsKey(weapon)) {
            // Throws with the weapon's name when that weapon has no configuration.
            throw new ArgumentException(weapon.ToString());
        }
        return gunMap[weapon];
    }

    public static GunConfigurationManager getSoldierInstance() {
        return UnityInjector.get().Get<GunConfigurationManager>();

    }
}
