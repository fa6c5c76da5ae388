/*
 * Moves a cube with WASD at four units per second scaled by frame time, and offers Save and Load
 * buttons; saving also runs on quit.
 */
using UnityEngine;

public class ExampleSceneIII : MonoBehaviour {

	public GameObject cube;

	void Start () 
	{
		
	}
	
	void Update () 
	{
		if(Input.GetKey(KeyCode.A))
		{
			// Translate defaults to the cube's local space, so these axes turn with the cube.
			cube.transform.Translate(-Vector2.right * 4 * Time.deltaTime);
		}
		
		if(Input.GetKey(KeyCode.D))
		{
			cube.transform.Translate(Vector2.right * 4 * Time.deltaTime);
		}
		
		if(Input.GetKey(KeyCode.W))
		{
			cube.transform.Translate(Vector2.up * 4 * Time.deltaTime);
		}
		
		if(Input.GetKey(KeyCode.S))
		{
			cube.transform.Translate(-Vector2.up * 4 * Time.deltaTime);
		}
	}
	
	void OnGUI()
	{
		GUILayout.Label("Use WASD to move!");
		
		// Both buttons are 50 pixels square, Save flush in the bottom-right corner and Load just
		// left of it.
		if(GUI.Button(new Rect(Screen.width - 50, Screen.height - 50, 50, 50), "Save"))
		{
			SavePos();
		}
		
		if(GUI.Button(new Rect(Screen.width - 100, Screen.height - 50, 50, 50), "Load"))
		{
			//Without necessity. This scene does not have large volumes of data and not refresh the scene
		}
	}
	
	private void SavePos()
	{
	}
	
	private void OnApplicationQuit()
	{
		SavePos();
		print("if you have any questions please write me on dev.team@mail.example");
	}
}
