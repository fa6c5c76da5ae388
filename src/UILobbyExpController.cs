/*
 * Exposes the lobby experience bar to other code through the command system. While the component
 * exists, executing the command registered under expControllerActivate returns this GameObject.
 * Start adds the command and OnDestroy removes it, so the key resolves only between those two
 * calls.
 */
using UnityEngine;


public class UILobbyExpController : MonoBehaviour
{
	public static string expControllerActivate = "expControllerActivate";

	// Use this for initialization
	void Start ()
	{
		Singleton<CommandManager>.instance.Add (expControllerActivate, new UILobbyExpControllerActivateCommand (this));
	}

	void OnDestroy ()
	{
		Singleton<CommandManager>.instance.Remove (expControllerActivate);
	}

	public GameObject GetExpProgressBar ()
	{
		if (this.gameObject != null) {
			return gameObject;
		}
		return null;
	}
}

public class UILobbyExpControllerActivateCommand : Command
{
	private UILobbyExpController uiLobbyExpController;

	public UILobbyExpControllerActivateCommand (UILobbyExpController lobbyExpController)
	{
		this.uiLobbyExpController = lobbyExpController;
	}

	public override object Excute<T> ()
	{
		// Returns the controller's GameObject as the command result.
		return this.uiLobbyExpController.GetExpProgressBar ();
	}
}
