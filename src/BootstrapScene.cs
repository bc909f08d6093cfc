/*
 * Runs the opening scene. Start hides the title, the welcome text and the play button, and the
 * first Update chooses a path from the player's progress. A returning player sees a short welcome
 * message, then the next scene in build order loads. A new player hears music while the title, the
 * button and the numbers fade in, and pressing play fades them out before that same scene loads.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BootstrapScene : MonoBehaviour
{
	public Canvas canvas;
	public Text welcomeBackText;
	public Text gameTitle;
	public Button playButton;
	public CanvasGroup playButtonCanvasGroup;
	public CanvasGroup numbersCanvasGroup;
	public AudioSource firstMusicAudioSource;

	void Start () {
		this.playButtonCanvasGroup.alpha = 0;
		this.playButtonCanvasGroup.gameObject.SetActive(false);
		this.gameTitle.DOFade (0, 0);
		this.welcomeBackText.DOFade (0, 0);
	}

	void Update() {
		if (Player.Current.LastLevelCompletedIndex >= 0) {
			Sequence welcomeBackTextSequence = DOTween.Sequence ();
			welcomeBackTextSequence.Append (this.welcomeBackText.DOFade (1, 0.3f));
			// Timeline for a returning player: fade in over 0.3 s, hold for 1.5 s, start the
			// fade-out at 1.8 s, and load the next scene at 2.1 s.
			welcomeBackTextSequence.AppendInterval (1.5f);
			welcomeBackTextSequence.AppendCallback (() => {
				this.welcomeBackText.DOFade(0, 0.3f);
			});
			welcomeBackTextSequence.AppendInterval (0.3f);
			welcomeBackTextSequence.AppendCallback (() => {
				this.GoToNextScene();
			});
			welcomeBackTextSequence.Play();
		} else {
			firstMusicAudioSource.Play ();
			numbersCanvasGroup.gameObject.SetActive(true);
			numbersCanvasGroup.alpha = 0;
			playButtonCanvasGroup.gameObject.SetActive(true);

			Sequence titleShowSequence = DOTween.Sequence ();
			titleShowSequence.Append (this.gameTitle.DOFade (1, 0.5f));
			titleShowSequence.Append (this.playButtonCanvasGroup.DOFade (1, 0.5f));
			titleShowSequence.Append (this.numbersCanvasGroup.DOFade (1, 0.3f));
			playButton.onClick.AddListener (() => {
				Sequence titleHideSequence = DOTween.Sequence ();
				titleHideSequence.Append (this.playButtonCanvasGroup.DOFade (0, 0.3f));
				titleHideSequence.Append (this.gameTitle.DOFade (0, 0.3f));
				titleHideSequence.Append (this.numbersCanvasGroup.DOFade (0, 0.3f));
				titleHideSequence.AppendCallback (() => {
          this.GoToNextScene();
        });
			});
		}
		// Disabling the component makes this Update run once, so the sequences are built and the
		// click listener is added a single time.
		this.enabled = false;
	}

	void GoToNextScene () {
		SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex + 1);
	}
}
