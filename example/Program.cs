/*
 * Runs the game without a real engine. Start registers a builder for each of the two level names,
 * Menu and Game, queues Menu, and runs one frame so the menu object exists. Main then reads
 * commands from standard input: it presses the mouse, sets input axes, or advances frames and
 * prints a status line. The Game builder creates every object by hand and marks templates as
 * prefabs so the scene skips them. It wires private fields through the reflection helpers Set and
 * Get, which are public so tests can read and write the same fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Plays the Unity editor and player: builds the two scenes and feeds input from standard input.
public static class Program
{
	/// <summary>
	/// These are templates for the explosion and the sound effect. Game fills them before any call
	/// to Remover, which reads their components; Remover would throw on a null template if it ran
	/// earlier.
	/// </summary>
	static GameObject _explosion, _sound;

	public static void Start ()
	{
		Screen.width = 800;
		Screen.height = 600;
		Screen.currentResolution = new Resolution { width = 1280, height = 720 };
		Application.levels ["Menu"] = delegate { new GameObject ().AddComponent<MenuGUI> (); };
		Application.levels ["Game"] = Game;
		Application.LoadLevel ("Menu");
		// LoadLevel only queues the name. This frame ends by clearing the scene and running the
		// Menu builder, so the menu component gets Start on the next frame.
		Application.Frame ();
	}

	static void Game ()
	{
		// The effect and shell templates are prefabs, so they receive no frame messages and serve
		// only as originals for copies.
		_explosion = Part (null, new Vector3 (), true);
		_explosion.AddComponent<ParticleSystem> ();
		_explosion.AddComponent<RemoveAfterParticlesEnd> ();
		_sound = Part (null, new Vector3 (), true);
		_sound.AddComponent<AudioSource> ();
		_sound.AddComponent<RemoveAfterSoundEnd> ();
		GameObject shell = Part (null, new Vector3 (), true);
		shell.AddComponent<Bullet> ();
		// Remover reads _explosion and _sound, so this call has to come after both are built.
		Remover (shell);
		GameObject enemy = Tank<AITankController> (shell, 1, 4);
		// The enemy becomes a prefab only after Tank returns. Its turret, barrel end, centre of
		// mass and wheels count as prefab through their root, so none of them run either.
		enemy.prefab = true;

		GameModel model = Part (null, new Vector3 ()).AddComponent<GameModel> ();
		model.spawnRate = 1;
		model.enemyList = new List<Tank> ();
		// Level is a non-public type nested in GameModel, so the list and its single entry are
		// built through reflection. The entry names the same enemy template twice, and there is
		// one spawn point at z = 40.
		Type level = typeof (GameModel).GetNestedType ("Level", BindingFlags.NonPublic);
		IList levels = (IList)Activator.CreateInstance (typeof (List<>).MakeGenericType (level));
		levels.Add (Set (Activator.CreateInstance (level), "enemies", new List<GameObject> { enemy, enemy }));
		Set (model, "_levels", levels, "_spawns", new List<GameObject> { Part (null, new Vector3 (0, 0, 40)) });
		model.gameObject.AddComponent<GameGUI> ().icon = new Texture ();

		// The player gets 5 lives and a shoot time of 1, against 1 life and 4 for the enemy
		// template.
		GameObject player = Tank<PlayerTankController> (shell, 5, 1);
		GameObject camera = Part (null, new Vector3 (0, 3, -10));
		camera.AddComponent<Camera> ();
		Set (camera.AddComponent<ThirdPersonCamera> (), "_target", player);
		GameObject home = Part (null, new Vector3 (0, 0, -5));
		home.AddComponent<IGDCBase> ();
		home.AddComponent<Collider> ().radius = 2;
		Remover (home);
	}

	static GameObject Tank<T> (GameObject shell, int lives, float shootTime) where T : Component
	{
		GameObject g = Part (null, new Vector3 ());
		g.AddComponent<Rigidbody> ();
		g.AddComponent<Collider> ().radius = 2;
		Tank tank = g.AddComponent<Tank> ();
		g.AddComponent<T> ();
		Remover (g);
		tank.lives = lives;
		GameObject turret = Part (g, new Vector3 ());
		turret.transform.localRotation = Quaternion.Euler (90, -90, 0);
		Transform end = Part (turret, new Vector3 (3, 0, 0)).transform;
		end.localRotation = Quaternion.Euler (0, 90, -90);
		// Arguments alternate between field name and value. The left and right wheel lists hold
		// one WheelCollider each, the one Torque reads.
		Set (tank, "_turret", turret, "_turretEnd", end, "_shell", shell, "_shootTime", shootTime, "_rotationSpeed", 180f,
			"_centerOfMass", Part (g, new Vector3 (0, -1, 0)).transform,
			"_leftWhels", new List<WheelCollider> { Part (g, new Vector3 (-1, 0, 0)).AddComponent<WheelCollider> () },
			"_rightWhels", new List<WheelCollider> { Part (g, new Vector3 (1, 0, 0)).AddComponent<WheelCollider> () });
		return g;
	}

	static GameObject Part (GameObject parent, Vector3 position, bool prefab = false)
	{
		GameObject g = new GameObject ();
		// With no parent the position is in world space; otherwise it is relative to the parent.
		// It is set after parenting because the stub parent setter leaves localPosition unchanged.
		if (parent)
			g.transform.parent = parent.transform;
		g.transform.localPosition = position;
		g.prefab = prefab;
		return g;
	}

	static void Remover (GameObject g)
	{
		Set (g.AddComponent<Removable> (), "_particelsPrefab", _explosion.GetComponent<ParticleSystem> (), "_audioSourcePrefab", _sound.GetComponent<AudioSource> ());
	}

	/// <summary>
	/// Takes name and value pairs and writes each value into the named field of o. It returns o so
	/// one call can nest inside another, as for the level entry above. An odd number of arguments
	/// throws on the missing value, and an unknown name gives a null FieldInfo and throws.
	/// </summary>
	public static object Set (object o, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			Field (o, (string)fields [i]).SetValue (o, fields [i + 1]);
		return o;
	}

	public static object Get (object o, string name)
	{
		return Field (o, name).GetValue (o);
	}

	public static float Turret (Tank tank)
	{
		return ((GameObject)Get (tank, "_turret")).transform.eulerAngles.y;
	}

	public static float Torque (Tank tank, string side)
	{
		return ((List<WheelCollider>)Get (tank, side)) [0].motorTorque;
	}

	static FieldInfo Field (object o, string name)
	{
		// With these flags GetField finds private fields declared on the runtime type itself, but
		// not private fields inherited from a base class.
		return o.GetType ().GetField (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}

	static void Print ()
	{
		// Prints the level name, the game time to two decimals, and every GUI string drawn in the
		// last frame, joined by " | ". A second line follows only when a GameModel exists: lives,
		// the player's turret yaw and wheel torques, and each enemy.
		Console.WriteLine ("{0} {1:F2}s: {2}", Application.loadedLevelName, Time.time, string.Join (" | ", GUI.drawn));
		GameModel model = UnityEngine.Object.FindObjectOfType (typeof (GameModel)) as GameModel;
		if (!model)
			return;
		Console.Write ("lives {0}", model.lives);
		if (model.player)
			Console.Write (", turret {0:F1}, wheels {1:F1} {2:F1}", Turret (model.player), Torque (model.player, "_leftWhels"), Torque (model.player, "_rightWhels"));
		foreach (Tank enemy in model.enemyList)
			Console.Write ("; enemy at {0}, lives {1}", enemy.transform.position, enemy.lives);
		Console.WriteLine ();
	}

	/// <summary>
	/// Holds the button down for exactly one frame, which is enough for a stub GUI.Button to report
	/// a press.
	/// </summary>
	public static void Click (float x, float y)
	{
		Input.mousePosition = new Vector3 (x, y, 0);
		Input.mouseButton = true;
		Application.Frame ();
		Input.mouseButton = false;
	}

	public static void Main ()
	{
		Start ();
		string line;
		// The loop stops at the end of input, or once quitting is set; the flag is checked before
		// each line is read.
		while (!Application.quitting && (line = Console.ReadLine ()) != null)
		{
			string[] words = line.Split (' ');
			// The last word is always parsed as a number. So "click 400 520" takes x 400 from the
			// second word and 520 as the value, and "run 3" runs three frames. A last word that is
			// not a number throws.
			float value = float.Parse (words [words.Length - 1]);
			// Any other command is an axis: all text before the last space is its name, so "Mouse
			// X 3" sets the axis Mouse X to 3.
			if (words [0] == "click")
				Click (float.Parse (words [1]), value);
			else if (words [0] == "button")
				Input.mouseButton = value == 1;
			else if (words [0] == "run")
			{
				// The run stops early if a frame asks to quit, and the status line is printed even
				// then.
				for (int i = 0; i < value && !Application.quitting; i++)
					Application.Frame ();
				Print ();
			}
			else
				Input.axes [line.Substring (0, line.LastIndexOf (' '))] = value;
		}
	}
}
