using System;
using UnityEngine;

//Represents a grid that was loaded from a file.
//This is only created once per grid, so solutions and other
//artifacts can reference to this object directly, instead of
//relying on an identifier.
public class GridAsset {
    public readonly string identifier;
    public readonly Grid grid;

    private GridAsset (string identifier, Grid grid)
    {
        this.identifier = identifier;
        this.grid = grid;
    }

    public static GridAsset CreateGridAsset (Grid grid)
    {
        string uniqueIdentifier = GenerateUniqueIdentifier ();
        return new GridAsset (uniqueIdentifier, grid);
    }

    static long lastGameTimeInMicroseconds = -1;

    static string GenerateUniqueIdentifier ()
    {
        // The seconds are counted from a fixed UTC base instant and printed in hex.
        var timestamp = DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
        // Convert.ToInt32 throws once the second count exceeds the Int32 range.
        string timeStampInSeconds = string.Format("{0:X}", Convert.ToInt32(timestamp.TotalSeconds));
        // Adds the game time in microseconds, so two assets made in the same second still get
        // different identifiers; within one frame the game time stands still, so each later asset
        // takes the next microsecond.
        lastGameTimeInMicroseconds = Math.Max(Convert.ToInt64(Time.time * 1000000), lastGameTimeInMicroseconds + 1);
        string gameTimeInMicroseconds = string.Format("{0:X}", lastGameTimeInMicroseconds);

        return timeStampInSeconds + "-" + gameTimeInMicroseconds;
    }
}
