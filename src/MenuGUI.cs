/*
 * Shows the main menu with buttons to switch to full screen, load the Game scene or quit. While
 * the window size differs from the resolution read at start, it also shows a full-screen prompt.
 */
using UnityEngine;

public class MenuGUI :MonoBehaviour 
{
	private int _windowHeight = 0;
	private int _windowWidth = 0;

	void Start ()
	{
		// Captured once at start, this size is used both as the full-screen target and for the
		// mismatch check.
		_windowWidth = Screen.currentResolution.width;
		_windowHeight = Screen.currentResolution.height;
	}

	void OnGUI ()
	{
		GUI.skin.box.fontSize = 25;
		GUI.skin.button.fontSize = 20;
		GUI.skin.box.alignment = TextAnchor.MiddleCenter;
		if (Screen.width != _windowWidth || Screen.height != _windowHeight)
			GUI.Box (new Rect (Screen.width / 2f - 250, Screen.height / 2f - 75, 500, 150), "Please go to full screen mode.");
		if (GUI.Button (new Rect (Screen.width/2f - 80, Screen.height/2f - 20 + 100, 160, 40), "Full screen"))
		{
			Screen.SetResolution(_windowWidth, _windowHeight, true);
		}

		if (GUI.Button (new Rect (Screen.width/2f - 80, Screen.height/2f - 20 + 150, 160, 40), "New game"))
		{
			Application.LoadLevel("Game");
		}

		if (GUI.Button (new Rect (Screen.width/2f - 80, Screen.height/2f - 20 + 220, 160, 40), "Exit"))
		{
			Application.Quit();
		}
	}
}
