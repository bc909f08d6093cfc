/*
 * Contract for a coroutine that waits until the player produces a game input.
 */
using System.Collections;

public interface IGameInputGenerator {
    IEnumerator WaitForInput();
}
