using UnityEngine;

public class GameGUI :MonoBehaviour
{
	private GameModel _model;
	public Texture icon;

	void Start ()
	{
		_model = FindObjectOfType (typeof(GameModel)) as GameModel;
		Screen.lockCursor = true;
	}

	// Update is called once per frame
	void Update ()
	{
		// The cursor is locked for aiming. A left click re-locks it only while the player has
		// lives left.
		if (Input.GetMouseButton (0) && _model.lives >= 0) 
		{
			Screen.lockCursor = true;
		}
	}

	void OnGUI ()
	{
		GUI.skin.box.fontSize = 40;
		GUI.skin.button.fontSize = 20;
		GUI.skin.box.normal.textColor = Color.white;
		// The win screen takes priority. Otherwise, lives of zero or more show the counter, and below
		// zero shows game over.
		if (_model.isWin) 
		{
			GUI.Box (new Rect (Screen.width / 2f - 250, Screen.height / 2f - 75, 500, 150), "Сongratulations");
			if (GUI.Button (new Rect (Screen.width/2f - 80, Screen.height/2f - 20 + 150, 160, 40), "Menu"))
			{
				Application.LoadLevel("Menu");
			}
		} 
		else 
		{
			if (_model.lives >= 0)
			{
				GUI.skin.box.alignment = TextAnchor.MiddleCenter;
				GUI.Box (new Rect (10, 10, 150, 80), new GUIContent("x"+_model.lives, icon));
				GUI.Label (new Rect (10, 40, 100, 20), GUI.tooltip);
			}
			else
			{
				GUI.Box (new Rect (Screen.width / 2f - 250, Screen.height / 2f - 75, 500, 150), "Game over");
				if (GUI.Button (new Rect (Screen.width/2f - 80, Screen.height/2f - 20 + 150, 160, 40), "Menu"))
				{
					Application.LoadLevel("Menu");
				}
			}
		}
	}
}
