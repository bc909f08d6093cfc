using UnityEngine;
using Opencoding.CommandHandlerSystem;

public class Player {

	// Private
	private static int? _lastLevelCompletedIndex;
	private static int? _lastLevelPlayedIndex;
	private static Player _current;
	private Player () {
		// We need this line to add our commands to the command console system
		CommandHandlers.RegisterCommandHandlers(this);
	}

	// Public
	public int lastFinishedLevelIndex = -1;	// For use with custom unfinished level



	public static Player Current {
		get { 
			// This is the only place a Player is created, so console commands are registered once.
			if (_current == null) {
				_current = new Player ();
			}
			return _current;
		}
	}



	/// <summary>
	/// Previously finished level index is saved here
	/// This can be used to see if a level is previous to the current level
	/// </summary>
	public int LastLevelCompletedIndex {
		get {
			if (!_lastLevelCompletedIndex.HasValue) {
				// Getting last level played index only first time
				_lastLevelCompletedIndex = PlayerPrefs.GetInt ("LastLevelCompletedIndex", -1);
				// A stored -1 means no level was completed yet. The fallback
				// lastFinishedLevelIndex is also -1 unless it is set on Current before this first
				// read, since the result is cached for the rest of the session.
				if (_lastLevelCompletedIndex == -1) {
					// If player never played before then set previous finished level to the default one
					_lastLevelCompletedIndex = Player.Current.lastFinishedLevelIndex; // To be used with custom unfinished level
				}
			}
			return _lastLevelCompletedIndex.Value;
		}
	}

	public int LastLevelPlayedIndex {
		get {
			if (!_lastLevelPlayedIndex.HasValue) {
				// First time getting this method, it should get the last level played which is same as last level completed if this value was not set previously
				_lastLevelPlayedIndex = LastLevelCompletedIndex;
			}
			return _lastLevelPlayedIndex.Value;
		}
	}

	public int NumberOfHintsUsed {
		get {
			return PlayerPrefs.GetInt ("NumberOfHintsUsed", 0);
		}
		set {
			PlayerPrefs.SetInt ("NumberOfHintsUsed", value);
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// If value is -1 then it means use the number set in pack, if not then use this value and ignore pack
	/// </summary>
	/// <value>The number of hints to use from pack.</value>
	[CommandHandler]
	public int NumberOfHintsAvailableToUseFromPack {
		get {
			return PlayerPrefs.GetInt ("NumberOfHintsAvailableToUseFromPack",-1);
		}
		set {
			// The value is written to disk at once rather than on quit.
			PlayerPrefs.SetInt ("NumberOfHintsAvailableToUseFromPack", value);
			PlayerPrefs.Save ();
		}
	}









	public void FinishedLevel (Level level, LevelSolution playerSolution) {

		// Save as last level played
		_lastLevelPlayedIndex = level.metadata.index;

		// Update progress for that level
		level.metadata.progress.TurnsTookToComplete = playerSolution.NumTurns;


		// Saving this event as last level completed
		if (level.metadata.index > LastLevelCompletedIndex) { // Only keep the index of the furthest finished level
			// Updating in cache
			_lastLevelCompletedIndex = level.metadata.index;
			// Update in Disk
			PlayerPrefs.SetInt ("LastLevelCompletedIndex", _lastLevelCompletedIndex.Value);	// Same as setting into prefs
			PlayerPrefs.Save ();
		}
	}


	public void StartedLevel (Level level) {
		// Save as last level played
		_lastLevelPlayedIndex = level.metadata.index;
	}

}
