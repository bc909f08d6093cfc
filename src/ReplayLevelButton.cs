/*
 * Restarts the level by reloading the active scene through its build index when the button is
 * clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ReplayLevelButton : MonoBehaviour
{
    public Button button;

    private void Start()
    {
        this.button.onClick.AddListener(this.HandleOnClick);
    }

    private void HandleOnClick()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
