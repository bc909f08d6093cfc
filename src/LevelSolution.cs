/*
 * Holds a sequence of inputs. NumTurns counts every input except ToggleSplit, so '>,.,v' has three
 * inputs but two turns.
 */
using UnityEngine;

public class LevelSolution
{
    public readonly GameInput.Type[] inputs;
    
    public LevelSolution(GameInput.Type[] inputs)
    {
        this.inputs = inputs;
    }

    public int NumTurns
    {
        get
        {
            int n = 0;
            foreach (var input in inputs)
            {
                if (input == GameInput.Type.ToggleSplit)
                {
                    continue;
                }

                n++;
            }

            return n;
        }
    }
}
