/*
 * Converts between a LevelSolution and a comma-separated text with one symbol per input: '>'
 * right, '<' left, '^' up, 'v' down and '.' toggle split. For example, SwipeRight, ToggleSplit,
 * SwipeDown serialises to '>,.,v'. Parsing splits on commas and keeps only the entries it
 * recognises.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LevelSolutionSerializer : MonoBehaviour
{
    public string SerializeSolutionToString(LevelSolution solution)
    {
        var n = solution.inputs.Length;
        // An empty solution gives an empty string, which parses back to an empty solution because
        // its single empty entry is skipped.
        if (n == 0)
        {
            return string.Empty;
        }

        var sb = new StringBuilder();
        sb.Append(GameInputToString(solution.inputs[0]));
        for (var i = 1; i < n; i++)
        {
            sb.Append(",");
            sb.Append(GameInputToString(solution.inputs[i]));
        }

        return sb.ToString();
    }


    public LevelSolution DeserializeSolutionFromString(string str)
    {
        List<GameInput.Type> solutionInputs = new List<GameInput.Type>();
        // Only the whole string is trimmed, not each entry, so in '>, v' the second entry starts
        // with a space and is skipped.
        str = str.Trim();
        var splitStrings = str.Split(',');
        for (var i = 0; i < splitStrings.Length; i++)
        {
            var inputTypeOrNothing = TryParseGameInputTypeFromString(splitStrings[i]);
            if (inputTypeOrNothing != null)
            {
                solutionInputs.Add(inputTypeOrNothing.Value);
            }
        }

        return new LevelSolution(solutionInputs.ToArray());
    }

    private GameInput.Type? TryParseGameInputTypeFromString(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }

        // Only the first character is read, so an entry such as '>>' still yields a single
        // SwipeRight.
        var firstChar = str[0];
        switch (firstChar)
        {
            case '>':
                return GameInput.Type.SwipeRight;
            case '<':
                return GameInput.Type.SwipeLeft;
            case '^':
                return GameInput.Type.SwipeUp;
            case 'v':
                return GameInput.Type.SwipeDown;
            case '.':
                return GameInput.Type.ToggleSplit;
            default:
                // unknown character
                return null;
        }
    }

    private string GameInputToString(GameInput.Type input)
    {
        switch (input)
        {
            case GameInput.Type.SwipeDown:
                return "v";
            case GameInput.Type.SwipeUp:
                return "^";
            case GameInput.Type.SwipeLeft:
                return "<";
            case GameInput.Type.SwipeRight:
                return ">";
            case GameInput.Type.ToggleSplit:
                return ".";
            // Append ignores a null string, so any other value leaves an empty entry between
            // commas, which parsing skips.
            default:
                return null;
        }
    }
}
