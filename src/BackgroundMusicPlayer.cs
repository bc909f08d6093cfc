/*
 * Keeps a single music player across scenes: the first instance to start is kept and plays, and
 * any later copy destroys itself.
 */
using UnityEngine;

public class BackgroundMusicPlayer : MonoBehaviour
{
  public AudioSource audioSource;

  static BackgroundMusicPlayer current = null;


  void Start ()
  {
    if (current != null) {
    	Destroy (gameObject);
    	return;
    }
    current = this;

    DontDestroyOnLoad (gameObject);

    audioSource.Play();
  }
}
