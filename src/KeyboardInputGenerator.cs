/*
 * Turns arrow keys and left Shift into game inputs by polling the keyboard once per frame until
 * one of them is pressed.
 */
using System.Collections;
using UnityEngine;

public class KeyboardInputGenerator : MonoBehaviour, IGameInputGenerator
{
    public IEnumerator WaitForInput()
    {
        bool inputProcess = false;
        GameInput action = null;
        
        while (inputProcess == false)
        {
            // Keys are checked in this order, so if several go down in the same frame the first
            // match wins; Down beats Up, for example.
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                action = GameInput.SwipeDown;
                inputProcess = true;
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                action = GameInput.SwipeUp;
                inputProcess = true;
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                action = GameInput.SwipeLeft;
                inputProcess = true;
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                action = GameInput.SwipeRight;
                inputProcess = true;
            }
            else if (Input.GetKeyDown(KeyCode.LeftShift))
            {
                action = GameInput.ToggleSplit;
                inputProcess = true;
            }

            yield return null;
        }


        // After one more frame, the chosen GameInput is yielded as the coroutine's final value.
        yield return action;
    }
}
