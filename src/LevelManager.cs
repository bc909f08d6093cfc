/*
 * Tracks which level is being played and loads that level's data on demand. The index lives in a
 * static field, so it keeps its value across the active-scene reload that GoToNextLevel, GoToLevel
 * and DebugGoToLevel each perform after setting it. currentLevel builds the Level through
 * serializer the first time it is read and caches it. The index comes from CurrentLevelIndex,
 * which on first use falls back to startLevelIndex and then to one past the player's last
 * completed level.
 */
using AdvancedInspector;
using UnityEngine;
using Opencoding.CommandHandlerSystem;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public class LevelManager : MonoBehaviour
{
    public LevelSerializer serializer;

    [Inspect]
    public LevelMetadata[] levelsMetaData;

    private Level _currentLevel;

    public int startLevelIndex = -1; // can be set from inspector to -1 for autostart

    public Level currentLevel
    {
        get
        {
            if (_currentLevel == null)
            {
                Debug.Log("Loading level " + levelsMetaData[CurrentLevelIndex].levelAsset.name);
                _currentLevel = serializer.LoadLevelFromMetadata(levelsMetaData[CurrentLevelIndex]);
            }

            return _currentLevel;
        }
    }


    public Grid GetLevelGrid()
    {
        return currentLevel.grid;
    }

    /// <summary>
    /// Static, with -1 meaning no level chosen yet; reachedTheEnd reports when it has moved past
    /// the last entry of levelsMetaData.
    /// </summary>
    public static int _currentLevelIndex = -1;

    public void GoToNextLevel()
    {
        _currentLevelIndex++;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void GoToLevel(int levelIndex)
    {
        _currentLevelIndex = levelIndex;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public int GetTotalNumberOfLevels()
    {
        return levelsMetaData.Length;
    }

    public int LastLevelIndex
    {
        get { return GetTotalNumberOfLevels() - 1; }
    }

    public LevelMetadata CurrentLevelMetadata
    {
        get { return levelsMetaData[_currentLevelIndex]; }
    }

    public int CurrentLevelIndex
    {
        get
        {
            // first time only
            if (_currentLevelIndex < 0)
            {
                _currentLevelIndex = startLevelIndex;
            }
            
            // if start level index is not defined, and last level index is known, we start at last level index +1 
            if (_currentLevelIndex < 0 && Player.Current.LastLevelCompletedIndex >= 0)
            {
                // Example: with startLevelIndex -1 and LastLevelCompletedIndex 4 the index becomes
                // 5; if no level was ever completed it stays -1.
                _currentLevelIndex = Player.Current.LastLevelCompletedIndex + 1;
            }

            return _currentLevelIndex;
        }
    }

    /// <summary>
    /// True once the index has advanced past the last entry, e.g. index 10 with 10 levels.
    /// </summary>
    public bool reachedTheEnd()
    {
        return _currentLevelIndex >= levelsMetaData.Length;
    }

    private void OnEnable()
    {
        // Paired with the unregister in OnDisable, so the debug command is registered only while
        // this component is enabled.
        CommandHandlers.RegisterCommandHandlers(this);
    }
    
    private void OnDisable()
    {
        CommandHandlers.UnregisterCommandHandlers(this);
    }
    
    [CommandHandler]
    public void DebugGoToLevel(int humanReadableNumber)
    {
        _currentLevelIndex = humanReadableNumber - 1; // index goes from 0, human readable number counts from 1
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
