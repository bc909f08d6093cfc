/*
 * Forwards clicks on the assigned button to the UI renderer's GoHome, registering the listener in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeButton : MonoBehaviour
{
    [NotNull]
    public Button button;
    [NotNull]
    public UIRenderer uiRenderer;

    private void Start()
    {
        button.onClick.AddListener(HandleOnClick);
    }

    private void HandleOnClick()
    {
        uiRenderer.GoHome();
    }
}
