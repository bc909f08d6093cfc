/*
 * Per-level progress view: the level counts as finished when the player's last completed index is
 * at least metadata.index, and the turn count is kept in PlayerPrefs under "turns_" plus the level
 * asset name, reading -1 when never stored.
 */
using UnityEngine;

public class LevelProgress
{
    public readonly LevelMetadata metadata;

    public LevelProgress(LevelMetadata metadata)
    {
        this.metadata = metadata;
    }

    public bool Finished
    {
        get { return Player.Current.LastLevelCompletedIndex >= metadata.index; }
    }

    public int TurnsTookToComplete
    {
        get { return PlayerPrefs.GetInt("turns_"+metadata.levelAsset.name, -1); }
        set { PlayerPrefs.SetInt("turns_"+metadata.levelAsset.name, value); }
    }
}
