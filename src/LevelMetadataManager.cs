/*
 * Finds the LevelMetadata whose GameObject name matches a level name, ignoring case, and
 * getCurrent uses the loaded scene's name.
 */
using UnityEngine;
using Game;
class LevelMetadataManager : MonoBehaviour
{
    public LevelMetadata lookupLevel(string levelName)
    {
        var levels = this.GetComponentsInChildren<LevelMetadata>();

        foreach (var level in levels)
        {
            // Both names are upper-cased before comparing, so "Level1" matches "LEVEL1". The first
            // match wins, and null is returned when none matches.
            if (level.gameObject.name.ToUpper().Equals(levelName.ToUpper()))
            {
                return level;
            }
        }

        return null;
    }

    public LevelMetadata getCurrent()
    {
        return this.lookupLevel(Application.loadedLevelName);
    }
}
