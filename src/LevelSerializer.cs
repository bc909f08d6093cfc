/*
 * Turns a level text asset into a Level: the text before the first '!' is the grid, parsed by
 * GridStringSerializer, and the text after it, if any, is the solution; anything after a second
 * '!' is ignored.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class LevelSerializer : MonoBehaviour
{
    public GridStringSerializer gridSerializer;

    public LevelSolutionSerializer levelSolutionSerializer;
    
    public Level LoadLevelFromMetadata(LevelMetadata metadata)
    {
        var levelString = metadata.levelAsset.text;
        var textsAfterSplit = levelString.Split('!');
        var gridString = textsAfterSplit[0];
        Grid grid = gridSerializer.GetGridFromString(gridString);
        // Stays null for level text with no '!' part, so the Level is built without a solution.
        LevelSolution levelSolution = null;
        if (textsAfterSplit.Length > 1)
        {
            var levelSolutionString = textsAfterSplit[1];
            levelSolution = levelSolutionSerializer.DeserializeSolutionFromString(levelSolutionString);
        }
            
        return new Level(grid, levelSolution, metadata);
    }
}
