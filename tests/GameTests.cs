/*
 * Runs the example's scenes through the stub engine and checks the menu flow, the HUD, spawning,
 * tank control and AI, shells, effects, the base and the camera. All engine state is static, so
 * parallel test runs are turned off. Before each test the constructor clears input and quitting
 * and calls Program.Start to reload the menu. Helpers either load Game and step frames directly,
 * or feed command lines to Program.Main and capture its console output.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	public GameTests ()
	{
		Input.axes.Clear ();
		Input.mouseButton = Application.quitting = false;
		Program.Start ();
	}

	static string Play (string input)
	{
		Console.SetIn (new StringReader (input));
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		Program.Main ();
		// Main returns once the input runs out or a command makes the game quit.
		return output.ToString ();
	}

	static void Run (int frames)
	{
		for (int i = 0; i < frames; i++)
			Application.Frame ();
	}

	/// <summary>
	/// The first frame replaces the menu with the Game level, and later frames give its components
	/// Start and updates. That is why three frames are run by default before the model is looked
	/// up.
	/// </summary>
	static GameModel Game (int frames = 3)
	{
		Application.LoadLevel ("Game");
		Run (frames);
		return (GameModel)UnityEngine.Object.FindObjectOfType (typeof (GameModel));
	}

	static GameObject Shell (GameModel model, int fraction, float x, float z, float yaw)
	{
		// Copies the shell template held by the player tank, so the copy is a scene object whose
		// Bullet gets the given fraction.
		GameObject shell = (GameObject)UnityEngine.Object.Instantiate ((GameObject)Program.Get (model.player, "_shell"), new Vector3 (x, 0, z), Quaternion.Euler (0, yaw, 0));
		shell.GetComponent<Bullet> ().fraction = fraction;
		return shell;
	}

	[Fact]
	public void MenuAsksForFullScreenStartsAGameAndExits ()
	{
		// Each run prints one status line. The first click clears the full-screen notice from the
		// next line, and the second click starts the game.
		string[] lines = Play ("run 1\nclick 400 400\nrun 1\nclick 640 510\nrun 1\n").Split ('\n');
		Assert.Contains ("Please go to full screen mode.", lines [0]);
		Assert.DoesNotContain ("Please", lines [1]);
		Assert.StartsWith ("Game", lines [2]);
		// A fresh Main on the menu: the click makes the game quit, so the run command is never
		// read and nothing is printed.
		Assert.Equal ("", Play ("click 400 520\nrun 1\n"));
	}

	[Fact]
	public void HudShowsLivesGameOverAndWinAndRelocksTheCursorWhileAlive ()
	{
		GameModel model = Game ();
		Assert.Contains ("x5", GUI.drawn);
		model.lives = 0;
		Screen.lockCursor = false;
		Program.Click (0, 0);
		Assert.True (Screen.lockCursor);
		Assert.Contains ("x0", GUI.drawn);
		model.lives = -1;
		// At 0 lives a click relocks the cursor, but at -1 the game is over and the cursor stays
		// unlocked.
		Program.Click (0, 0);
		Assert.False (Screen.lockCursor);
		Assert.Contains ("Game over", GUI.drawn);
		model.isWin = true;
		Run (1);
		Assert.Contains ("\u0421ongratulations", GUI.drawn);
		Program.Click (400, 450);
		Assert.Equal ("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void EnemiesSpawnEachSpawnRateAndTheGameIsWonWhenNoneIsLeft ()
	{
		GameModel model = Game ();
		Assert.Equal (new Vector3 (0, 0, 40), model.enemyList [0].transform.position);
		// The three setup frames and these 45 cover 0.96 s at 0.02 s per frame, still under the
		// spawnRate of 1 set in Program.Game.
		Run (45);
		Assert.Single (model.enemyList);
		model.enemyList [0].GetComponent<Removable> ().Remove ();
		Run (10);
		Assert.False (model.isWin);
		Assert.Single (model.enemyList);
		model.enemyList [0].GetComponent<Removable> ().Remove ();
		Run (2);
		Assert.True (model.isWin);
		Assert.Equal (0, Time.timeScale);
		Assert.False (Screen.lockCursor);
	}

	[Fact]
	public void PlayerTankFiresWhileHeldTurnsWithTheCameraAndSteers ()
	{
		GameModel model = Game ();
		Tank enemy = model.enemyList [0];
		Run (25);
		Assert.Equal (1, enemy.lives);
		Input.mouseButton = true;
		// Holding the button for 45 frames, 0.9 s, lets the player's fire take the enemy's single
		// life, which survived the 25 frames without firing.
		Run (45);
		Assert.Equal (0, enemy.lives);
		Input.axes ["Mouse X"] = 1;
		Run (30);
		Input.axes ["Mouse X"] = 0;
		Run (2);
		// Precision 1 compares the values to one decimal place.
		Assert.Equal (Camera.mainCamera.transform.eulerAngles.y + 270, Program.Turret (model.player), 1);
		Input.axes ["Horizontal"] = 1;
		Run (1);
		Assert.Equal (150, Program.Torque (model.player, "_leftWhels"));
		Assert.Equal (-150, Program.Torque (model.player, "_rightWhels"));
	}

	[Fact]
	public void ComputerTankAimsAtTheNearerOfPlayerAndBaseFiresAndUnregisters ()
	{
		GameModel model = Game (2);
		model.player.transform.position = new Vector3 (10, 0, 0);
		Run (1);
		model.player.transform.position = new Vector3 (30, 0, -100);
		Run (60);
		Tank first = model.enemyList [0];
		// Precision 0 rounds to whole degrees.
		Assert.Equal (76, Program.Turret (first), 0);
		Run (50);
		Assert.Equal (90, Program.Turret (model.enemyList [1]), 0);
		first.transform.rotation = Quaternion.Euler (0, (float)Program.Get (first.GetComponent<AITankController> (), "_targetBaseAngle") + 180, 0);
		Run (1);
		// Torque must stay within ±213 both when the tank faces away from its base angle and when
		// it is 3 degrees off a -90 target.
		Assert.InRange (Program.Torque (first, "_leftWhels"), -213, 213);
		Program.Set (first.GetComponent<AITankController> (), "_targetBaseAngle", -90f);
		first.transform.rotation = Quaternion.Euler (0, -87, 0);
		Run (1);
		Assert.InRange (Program.Torque (first, "_leftWhels"), -213, 213);
		first.GetComponent<Removable> ().Remove ();
		Run (1);
		Assert.DoesNotContain (first, model.enemyList);
		Run (250);
		// After 250 more frames, 5 s, the remaining enemy has destroyed the base.
		Assert.False (model.IGDCBase);
	}

	[Fact]
	public void TankSurvivesAtZeroLivesAndIsRemovedWithEffectsBelow ()
	{
		GameModel model = Game ();
		Tank enemy = model.enemyList [0];
		// With one life, the first hit leaves the enemy alive at zero lives. The second hit
		// removes it and creates the explosion and sound copies.
		enemy.Hit ();
		Run (1);
		Assert.True (enemy);
		enemy.Hit ();
		Run (1);
		Assert.False (enemy);
		Assert.NotNull (Program.Get (enemy.GetComponent<Removable> (), "_particels"));
		Assert.NotNull (Program.Get (enemy.GetComponent<Removable> (), "_audioSource"));
		model.player.Hit ();
		// The hit lowers the model's lives from 5 to 4 at once, without a frame.
		Assert.Equal (4, model.lives);
	}

	[Fact]
	public void ShellDamagesOnlyAnotherFractionRemovesWhatItHitsAndExpires ()
	{
		GameModel model = Game ();
		// Both shells at z = 30 reach the enemy at z = 40 within 10 frames and are removed there,
		// while the enemy's one life drops to 0.
		GameObject same = Shell (model, 0, 0, 30, 0), other = Shell (model, 1, 0, 30, 0), far = Shell (model, 1, 0, 100, 0);
		Run (10);
		Assert.Equal (0, model.enemyList [0].lives);
		Assert.False (same || other);
		Run (230);
		// The far shell still exists after 240 frames, 4.8 s, but is gone after 260, 5.2 s.
		Assert.True (far);
		Run (20);
		Assert.False (far);
		// A shell at (5, 0, -5) facing yaw -90 travels along -x toward the base at (0, 0, -5) and
		// destroys it within 5 frames.
		Shell (model, 0, 5, -5, -90);
		Run (5);
		Assert.False (model.IGDCBase);
	}

	[Fact]
	public void EffectsRemoveThemselvesWhenTheyStopPlaying ()
	{
		Removable shell = Shell (Game (), 0, 0, -100, 0).GetComponent<Removable> ();
		shell.Remove ();
		// After 40 frames, 0.8 s, both effects still play, and 20 more frames take them past the
		// stub's one-second playback.
		Run (40);
		ParticleSystem explosion = (ParticleSystem)Program.Get (shell, "_particels");
		AudioSource sound = (AudioSource)Program.Get (shell, "_audioSource");
		Assert.True (explosion && sound);
		Run (20);
		Assert.False (explosion || sound);
	}

	[Fact]
	public void BaseSpinsAndItsDestructionEndsTheGame ()
	{
		GameModel model = Game ();
		float yaw = model.IGDCBase.transform.eulerAngles.y;
		Run (1);
		// One frame turns the base 2 degrees, compared to one decimal place.
		Assert.Equal (yaw + 2, model.IGDCBase.transform.eulerAngles.y, 1);
		model.IGDCBase.GetComponent<Removable> ().Remove ();
		Run (2);
		Assert.Equal (-1, model.lives);
		Assert.Equal (0, Time.timeScale);
		Assert.Contains ("Game over", GUI.drawn);
	}

	[Fact]
	public void CameraFollowsAtItsDistanceTurnsWithTheMouseAndKeepsItsPitch ()
	{
		Transform player = Game ().player.transform, camera = Camera.mainCamera.transform;
		float distance = (camera.position - player.position).magnitude, yaw = camera.eulerAngles.y;
		player.position = new Vector3 (5, 0, 5);
		Input.axes ["Mouse X"] = 3;
		Input.axes ["Mouse Y"] = -100;
		Run (1);
		// The distance is kept to three decimals after the player moves to (5, 0, 5).
		Assert.Equal (distance, (camera.position - player.position).magnitude, 3);
		Assert.Equal (yaw + 3, camera.eulerAngles.y, 1);
		// A Mouse Y of -100 and then 100 drives the camera angle to 50 and then to 10, so the
		// pitch stays between those bounds.
		Assert.Equal (50, camera.eulerAngles.x, 1);
		Assert.Equal (50f, Program.Get (camera.GetComponent<ThirdPersonCamera> (), "_angle"));
		Input.axes ["Mouse Y"] = 100;
		Run (1);
		Assert.Equal (10f, Program.Get (camera.GetComponent<ThirdPersonCamera> (), "_angle"));
	}
}
