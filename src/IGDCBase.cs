/*
 * Spins its object about the Y axis at 100 degrees per second, and its destruction ends the game
 * by setting lives to -1.
 */
using UnityEngine;

public class IGDCBase : MonoBehaviour {

	private Transform _transform;

	void Start () {
		_transform = transform;
	}
	
	void Update () {
		_transform.rotation = Quaternion.Euler(_transform.rotation.eulerAngles + new Vector3(0, 100 * Time.deltaTime, 0));
	}

	void OnDestroy(){
		GameModel gm = FindObjectOfType(typeof(GameModel)) as GameModel;
		if(gm) gm.lives = -1;
	}
}
