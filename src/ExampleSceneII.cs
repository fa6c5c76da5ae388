/*
 * Lets the user store typed text through PlayerPrefsSecure and, when a plain "Test" key exists,
 * shows the secure reading next to PlayerPrefs' raw reading of it.
 */
using UnityEngine;

public class ExampleSceneII : MonoBehaviour {

	public string inputText;

	void Awake ()
	{
		// Clears every saved preference on load, so each run starts with the placeholder labels.
		PlayerPrefs.DeleteAll();
	}

	void OnGUI()
	{
		GUI.Box(new Rect(Screen.width/2 - 210, Screen.height/2 - 230, 420, 400), "Current Key: " + PlayerPrefsSecure.Key);

		GUILayout.BeginArea(new Rect(Screen.width/2 - 200, Screen.height/2 - 200, 400, 400));

		inputText = GUILayout.TextField(inputText);

		if (GUILayout.Button("Crypt Text"))
		{
			PlayerPrefsSecure.SetString("Test", inputText);
		}

		if(PlayerPrefs.HasKey("Test"))
		{
			GUILayout.Label(PlayerPrefsSecure.GetString("Test"));
			GUILayout.Label(PlayerPrefs.GetString("Test"));
		}else
		{
			
			GUILayout.Label("Here will be your text!");
			GUILayout.Label("Here will be your text without decrypt!");
		}

		GUILayout.EndArea();
	}
}
