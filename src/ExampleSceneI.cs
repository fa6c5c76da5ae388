/*
 * Counts button presses as money, loaded once at start and written back through PlayerPrefsSecure
 * after each press.
 */
using UnityEngine;

public class ExampleSceneI : MonoBehaviour {

	private int money;
	
	void Start ()
	{
		money = PlayerPrefsSecure.GetInt("Money");
	}
	
	private void OnGUI()
	{
		GUI.Label(new Rect(Screen.width / 2 - 50, 10, 100, 20), "Example Scene 01");
		
		if(GUI.Button(new Rect(Screen.width/2 - 100, Screen.height/2 - 50, 200, 100), "Money +1"))
		{
			money++;
			SaveMoney();
		}
		
		// Reads the stored value on each GUI pass, not the field, so it shows what was saved.
		GUI.Label(new Rect(Screen.width / 2 - 60, Screen.height - 50, 120, 30), "Current money: " + PlayerPrefsSecure.GetInt("Money"));
	}
	
	private void SaveMoney()
	{
		//Save secure value
		PlayerPrefsSecure.SetInt("Money", money);
	}
}
