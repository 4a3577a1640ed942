/*
 * Keeps a UI Text showing the current language's string for localizedKey. On Start it subscribes
 * to the language manager's change event and fills the text at once. On destroy it unsubscribes,
 * but only if a manager instance still exists.
 */
using UnityEngine;
using UnityEngine.UI;

	namespace SmartLocalization.Editor
	{
	    [RequireComponent(typeof(UnityEngine.UI.Text))]
	    public class LocalizedText : MonoBehaviour 
	    {
		    Text		textObject;   
		    public string localizedKey = "INSERT_KEY_HERE";
		
		    void Start ()
		    {
			    textObject = GetComponent<UnityEngine.UI.Text>();
			
			    LanguageManager languageManager = LanguageManager.Instance;
			
			    languageManager.OnChangeLanguage += OnChangeLanguage;		
			    OnChangeLanguage(languageManager);
			
			
		    }
		
		    void OnDestroy()
		    {
			    if (LanguageManager.HasInstance)
			    {
				    LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
			    }
			
		    }
		
		    void OnChangeLanguage(LanguageManager languageManager)
		    {
			    textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		    }
	    }	
		
	}
