/*
 * Advances the level manager to the next level each time the assigned button is clicked. The
 * listener is attached in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayNextLevelButton : MonoBehaviour
{
    public Button button;
    public LevelManager levelManager;

    // Use this for initialization
    void Start () {
        this.button.onClick.AddListener(HandleOnButtonClick);
	}
	
    void HandleOnButtonClick()
    {
        levelManager.GoToNextLevel();
    }
}
