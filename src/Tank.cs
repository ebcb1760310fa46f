/*
 * Models a tank on wheel colliders. Controllers call Move and RotateTover each physics step and
 * Shoot at will, while Bullet calls Hit. Shots obey a cooldown, and Move also rights the hull when
 * it tips past 10 degrees.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Removable))]
public class Tank : MonoBehaviour 
{
	[SerializeField]
	private float _maxRPM = 300;

	[SerializeField]
	private float _maxTorque = 150;

	[SerializeField]
	private float _brake = 50;

	[SerializeField]
	private float _rotationSpeed = 10;

	[SerializeField]
	private float _shootTime = 4;

	[SerializeField]
	public int lives = 1;

	[SerializeField]
	private List<WheelCollider> _leftWhels;

	[SerializeField]
	private List<WheelCollider> _rightWhels;

	[SerializeField]
	private Transform _centerOfMass;

	[SerializeField]
	private GameObject _turret;

	[SerializeField]
	private Transform _turretEnd;

	[SerializeField]
	private GameObject _shell;
	private float _lastShootTime;
	private Transform _transform;
	private Removable _remover;

	public int fraction;

	void Start () 
	{
		rigidbody.centerOfMass = _centerOfMass.localPosition;
		// Backdating the last shot lets the first Shoot fire at once.
		_lastShootTime = -_shootTime;
		_transform = rigidbody.transform;
		_remover = GetComponent<Removable>();
	}

	public void Hit ()
	{
		--lives;
		if (fraction == 1)
			(FindObjectOfType(typeof(GameModel)) as GameModel).lives = lives;
		// Removal happens at -1, so a tank takes lives + 1 hits; with lives 1 it survives one hit.
		if (lives == -1) 
		{
			_remover.Remove();
		}
	}

	public void Shoot ()
	{
		if (Time.time - _lastShootTime > _shootTime) 
		{
			GameObject shell = Instantiate (_shell, _turretEnd.position, _turretEnd.rotation) as GameObject;
			shell.GetComponent<Bullet>().fraction = fraction;
			_lastShootTime = Time.time;
		}
	}
	
	public void RotateTover ( float angle, float dt )
	{
		Vector3 turretAngles = _turret.transform.rotation.eulerAngles;
		turretAngles.x = 90;
		turretAngles.z = 0;
		turretAngles.y = Mathf.MoveTowardsAngle (turretAngles.y, angle, dt * _rotationSpeed);
		_turret.transform.rotation = Quaternion.Euler (turretAngles);
	}

	public void Move (Vector2 dir, float dt)
	{
		// This is differential drive: with the default _maxRPM, full forward gives both sides 300
		// RPM and a full turn gives 600 and -600.
		float leftWheelRPM =  (dir.y + dir.x * 2)*_maxRPM;
		float rightWhellRPM = (dir.y - dir.x * 2)*_maxRPM;
		foreach ( var wheel in _leftWhels )
		{
			wheel.brakeTorque = _brake;
			// Torque is full forward when the wheel is 150 RPM or more below target, zero at
			// target and full reverse at 150 above. It is scaled by input length, so zero input
			// gives zero torque.
			wheel.motorTorque = Mathf.Lerp (-_maxTorque, _maxTorque, Mathf.Clamp((leftWheelRPM - wheel.rpm)/_maxRPM + 0.5f, 0, 1)) * dir.magnitude;
		}
		
		foreach ( var wheel in _rightWhels )
		{
			wheel.brakeTorque = _brake;
			wheel.motorTorque = Mathf.Lerp (-_maxTorque, _maxTorque, Mathf.Clamp((rightWhellRPM - wheel.rpm)/_maxRPM + 0.5f, 0, 1)) * dir.magnitude;
		}

		float eps = 10;
		float speed = 60*dt;
		// Euler angles lie in 0 to 360, so under 180 means a positive tilt. Each axis turns back
		// at 60 degrees per second until it is within 10 degrees.
		if (transform.eulerAngles.x >= eps && transform.eulerAngles.x < 180)
		{
			transform.Rotate(-speed,0,0);		
		}	
		if (transform.eulerAngles.x <= 360-eps && transform.eulerAngles.x >= 180)
		{
			transform.Rotate(speed,0,0);		
		}
		if (transform.eulerAngles.z >= eps && transform.eulerAngles.z < 180)
		{
			transform.Rotate(0,0,-speed);		
		}	
		if (transform.eulerAngles.z <= 360-eps && transform.eulerAngles.z >= 180)
		{
			transform.Rotate(0,0,speed);		
		}	
	}
}
