/*
 * Plays one audio source whenever any listed button is clicked. Listeners are attached once in
 * Start, so the array must be filled before then.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayAudioOnButtonClick : MonoBehaviour
{
    public Button[] buttons;
    public AudioSource audioSource;

    // Use this for initialization
    void Start () {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onClick.AddListener(HandleOnButtonClick);
        }
	}
	
    void HandleOnButtonClick()
    {
        audioSource.Play();
    }
}
