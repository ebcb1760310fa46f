/*
 * Drives the player's tank on fraction 1. It seeds GameModel.lives from the tank and maps mouse
 * and axis input to shooting, turret yaw and driving.
 */
using UnityEngine;

[RequireComponent(typeof(Tank))]
public class PlayerTankController : MonoBehaviour 
{
	private Tank _tank;

	void Start () 
	{
		_tank = GetComponent<Tank> ();
		_tank.fraction = 1;
		GameModel model = FindObjectOfType (typeof(GameModel)) as GameModel;
		model.RegisterTank (_tank);
		model.lives = _tank.lives;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButton (0))
			_tank.Shoot ();
	}

	void FixedUpdate ()
	{
		_tank.RotateTover (Camera.mainCamera.transform.eulerAngles.y - 90.0f, Time.fixedDeltaTime);
		// Normalizing gives every non-zero input full length, so diagonals are no faster than
		// straight moves.
		_tank.Move (new Vector2 (Input.GetAxis ("Horizontal"), Input.GetAxis ("Vertical")).normalized, Time.fixedDeltaTime);
	}

	void OnDestroy ()
	{
		GameModel model = FindObjectOfType (typeof(GameModel)) as GameModel;
		if (model)
			model.UnRegister (_tank);

	}
}
