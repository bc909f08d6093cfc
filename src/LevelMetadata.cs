using System;
using UnityEngine;

[Serializable]
public class LevelMetadata
{
    public string TipTextKey;
    public string StoryTextKey;
    public TextAsset levelAsset;
    public TutorialType tutorial;
    public TooltipType tooltip;
    /// <summary>
    /// Index into Player.Current completion order; LevelProgress.Finished compares against it.
    /// </summary>
    public int index;
    public bool askForPushToken;
    public bool keepHintForever; // some levels the player needs hints the whole way through, so we want to keep the hint button always up there
    
    /// <summary>
    /// Not serialized, so the constructor rebuilds it every time the inspector or deserializer
    /// creates an instance.
    /// </summary>
    [NonSerialized, HideInInspector]
    public readonly LevelProgress progress;

    public LevelMetadata()
    {
        progress = new LevelProgress(this);
    }
    
    public enum TutorialType
    {
        None,
        BasicMovement,
        BasicMerge,
        BasicDivision,
    }


    public enum TooltipType
    {
        None,
        MoveGuyAndObjective,
        MultipleObjectives,
        Door,
        PillowIntro,
    }
}
