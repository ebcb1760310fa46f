/*
 * Runs a tank round: on a fixed timer it takes the current level's enemy prefabs in list order and
 * spawns each at a random spawn point, while tanks are recorded through RegisterTank and
 * UnRegister by fraction. The round is won once the queue and enemy list are both empty, and lost
 * when lives is set to -1; both endings freeze time and free the cursor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameModel : MonoBehaviour {

	public int _lives;

	public int lives{
		set{
			_lives = value;
			// Only -1 ends the game; any other value, including 0, is just stored.
			if(value == -1){
				Time.timeScale = 0;
				Screen.lockCursor = false;
			}
		}
		get{
			return _lives;
		}
	}

	/// <summary>
	/// Static, so it is shared by every instance; it must index into _levels or Update throws.
	/// </summary>
	public static int level = 0;

	[Serializable]
	class Level{
		public GameObject map;
		public List<GameObject> enemies;
	}

	[SerializeField]
	private List<Level> _levels;
	[SerializeField]
	private List<GameObject> _spawns;

	public float spawnRate;
	public Tank player;
	public IGDCBase IGDCBase;
	public List<Tank> enemyList;

	private float _lastSpawn;

	void Start () {
		UnityEngine.Random.seed = DateTime.Now.Second;
		IGDCBase = FindObjectOfType(typeof(IGDCBase)) as IGDCBase;
		Time.timeScale = 1;
		InitLevel();
	}

	private void InitLevel(){
		// Lets the check Time.time - _lastSpawn > spawnRate pass as soon as Time.time exceeds 0,
		// so the first enemy spawns without a full wait.
		_lastSpawn = -spawnRate;
	}

	public void RegisterTank(Tank tank){
		// Fraction 0 is an enemy and 1 the player; other values are ignored.
		switch(tank.fraction){
		case 0:
			enemyList.Add(tank);
			break;
		case 1:
			player = tank;
			break;
		}
	}

	public void UnRegister(Tank tank){
		switch(tank.fraction){
		case 0:
			enemyList.Remove(tank);
			break;
		case 1:
			player = null;
			break;
		}
	}

	public bool isWin = false;

	void Update () {
		if(Time.time - _lastSpawn > spawnRate){
			if(_levels[level].enemies.Count > 0){
				// The front prefab is spawned and then removed, so the level's list acts as a
				// queue; an empty _spawns list would throw here.
				GameObject enemy = _levels[level].enemies[0];
				GameObject spawn = _spawns[UnityEngine.Random.Range(0, _spawns.Count)];
				Instantiate(enemy, spawn.transform.position, Quaternion.Euler(0, UnityEngine.Random.value * 360, 0));
				_levels[level].enemies.RemoveAt(0);
			}
			// The timer restarts even when the queue is empty.
			_lastSpawn = Time.time;
		}

		// Win needs the spawn queue drained and every registered enemy unregistered, and not a spawn
		// this frame, as a new tank registers only in its Start.
		if(_levels[level].enemies.Count == 0 && enemyList.Count == 0 && _lastSpawn < Time.time){
			isWin= true;
			Time.timeScale = 0;
			Screen.lockCursor = false;
		}

	}
}
