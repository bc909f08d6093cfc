using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	/// <summary>
	/// Guarantees that the GetComponent&lt;Text&gt; call in Start finds a Text component.
	/// </summary>
	[RequireComponent( typeof( Text ) )]
	public class LocalizedText : MonoBehaviour
	{
		Text textObject;

		public string localizedKey = "INSERT_KEY_HERE";

		// Use this for initialization
		void Start () 
		{
			textObject = GetComponent<Text>();
			// Add listener for whenever the language changes
			LanguageManager localizationManager = LanguageManager.Instance;
			// Subscribing before the first manual update means later language changes also reach
			// this text.
			localizationManager.OnChangeLanguage += new ChangeLanguageEventHandler( OnChangeLanguage );
			
			// Initialize language
			OnChangeLanguage( localizationManager );
		}
		
		// Clean up listeners at destruction
		void OnDestroy()
		{
			// Checked so teardown does not go through LanguageManager.Instance when no manager
			// exists.
			if ( LanguageManager.HasInstance )
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}

		// Change the language whenever it is changed (includes startup!)
		void OnChangeLanguage( LanguageManager languageManager )
		{
			textObject.text = LanguageManager.Instance.GetTextValue( localizedKey );
		}
	}
}
