/*
 * Drives a faction-0 tank. It registers with the GameModel, tries to fire every frame, and every
 * _thinkTime seconds may aim at whichever of the player or the IGDCBase is nearer. Between
 * decisions it keeps steering toward the last chosen angles and speed.
 */
using UnityEngine;

[RequireComponent(typeof(Tank))]
public class AITankController : MonoBehaviour
{
	private Tank _tank;
	private float _targetTurrelAngle = 0;
	private float _targetBaseAngle = 0;
	private float _speed = 0.7f;
	private float _lastThinkTime;
	private bool _firstUpdate = true;

	[SerializeField]
	private float _thinkTime = 2f;
	[SerializeField]
	private float _thinkFactor = 0.6f;
	[SerializeField]
	private float _rotateFactor = 0.3f;

	private GameModel _model;
	private Transform _transform;

	void Start ()
	{
		_tank = GetComponent<Tank> ();
		_tank.fraction = 0;
		_model = FindObjectOfType (typeof(GameModel)) as GameModel;
		_model.RegisterTank (_tank);
		_transform = transform;
	}
	
	void Update ()
	{
		_tank.Shoot ();
	}

	void FixedUpdate ()
	{
		// The timer resets even when the roll below skips a decision, but the first step always
		// decides.
		if (Time.time - _lastThinkTime > _thinkTime || _firstUpdate) 
		{
			if (Random.value > _thinkFactor || _firstUpdate) 
			{
				Vector3 botPos = _transform.position;
				Vector3 targetPos = _model.player.transform.position;
				if ((_model.player.transform.position - botPos).magnitude < (_model.IGDCBase.transform.position - botPos).magnitude) 
				{
					targetPos = _model.player.transform.position;
				} 
				else 
				{
					targetPos = _model.IGDCBase.transform.position;
				}
				_targetTurrelAngle = -90.0f + Mathf.Atan2 (targetPos.x - botPos.x, targetPos.z - botPos.z) * Mathf.Rad2Deg;
				// The hull heading lands within 90 degrees either side of the target bearing.
				if (Random.value > _rotateFactor || _firstUpdate)
					_targetBaseAngle = _targetTurrelAngle + Random.value * 180.0f - 90.0f;
				_speed = 0.7f + Random.value*0.3f;
				_firstUpdate = false;
			}
			_lastThinkTime = Time.time;
		}
		_tank.RotateTover (_targetTurrelAngle, Time.fixedDeltaTime);
		// Steering is the signed angle toward the hull heading, capped at 10 degrees and divided
		// by 10. For example, 45 degrees off gives 1 and 4 degrees off gives 0.4.
		_tank.Move (new Vector2 (Mathf.DeltaAngle (_transform.rotation.eulerAngles.y, Mathf.MoveTowardsAngle (_transform.rotation.eulerAngles.y, _targetBaseAngle, 10))/10, _speed), Time.fixedDeltaTime);
	}

	void OnDestroy ()
	{
		GameModel model = FindObjectOfType (typeof(GameModel)) as GameModel;
		if (model)
			model.UnRegister (_tank);
	}
}
