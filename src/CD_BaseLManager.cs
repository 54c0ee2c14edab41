/*
 * Holds one language's translations in a static table. Init falls back to defaultlang when no
 * language is set and loads it. loadLanguage replaces the table from Resources/languages/<name>,
 * read as key=value lines, and getWord gives an empty string for unknown keys.
 */
using UnityEngine;
using System.Collections;

public class CD_BaseLManager {
	public static string currentLanguage = string.Empty;
	public static Hashtable translation = new Hashtable ();
	public static string defaultlang = "english";
	public static bool loaded = false;

	public static void Init() {
		
		loaded = false;

		if (currentLanguage == string.Empty)
			currentLanguage = defaultlang;

		loadLanguage (currentLanguage);		// Def Sprache Laden
		
	}
	public static string getWord(string key) {
		string result = string.Empty;
		if (translation.ContainsKey (key)) {
			result = (string)translation[key];	
		}
		return result;
	}
	public static void loadLanguage(string language) {
		currentLanguage = language;
		string[] splitter;
		TextAsset myTestText = (TextAsset) Resources.Load("languages/"+language, typeof(TextAsset));
		string[] allWords = myTestText.text.Split(new char[] {'\n'});
		
		int size = allWords.Length;
		
		translation.Clear();	
		for(int i=0;i<size;i++) {
			// Blank lines and lines starting with # are skipped. For "title = Start" the key is
			// "title" and the value "Start"; text after a second '=' is dropped, and a repeated
			// key makes Hashtable.Add throw.
			if(!allWords[i].StartsWith("#") && allWords[i].Trim().Length > 0) {
				splitter = allWords[i].Split (new char[] {'='});
				translation.Add (splitter[0].Trim(),splitter[1].Trim());
			}
		}
		loaded = true;
	}
}
