/*
 * Moves a shell straight forward each frame and removes it after _lifeTime seconds or on its first
 * hit. On a hit, a tank of another fraction takes a Hit, and any other Removable object struck is
 * removed.
 */
using UnityEngine;

[RequireComponent(typeof(Removable))]
public class Bullet : MonoBehaviour
{
	[SerializeField]
	private float _lifeTime = 5f;

	[SerializeField]
	private float _speed = 100.0f;

	private Removable _remover;
	private Transform _transform;
	private float _startTime;
	private Vector3 _lastPosition;
	public int fraction;

	void Start ()
	{
		_startTime = Time.time;
		_transform = transform;
		_lastPosition = _transform.position;
		_remover = GetComponent<Removable> ();
	}

	void Update ()
	{
		_transform.position += _transform.rotation * Vector3.forward * Time.deltaTime * _speed;
		if (Time.time - _startTime > _lifeTime) 
		{
			_remover.Remove ();
			return;
		}

		RaycastHit hit;
		Vector3 dir = _transform.position - _lastPosition;
		// Casting from the previous position across this frame's travel catches targets the shell
		// would otherwise pass through. A same-fraction tank still stops the shell without taking
		// a hit.
		if (Physics.Raycast (_lastPosition, dir.normalized, out hit, dir.magnitude)) 
		{
			Tank tank = hit.rigidbody ? hit.rigidbody.gameObject.GetComponent<Tank> () : null;
			if (tank) 
			{
				if (tank.fraction != fraction)
					tank.Hit ();
			} 
			else 
			{
				Removable remover = hit.collider.gameObject.GetComponent<Removable> ();
				if (remover != null)
					remover.Remove ();
			}
			_remover.Remove ();
		}

		_lastPosition = _transform.position;
	}
}
