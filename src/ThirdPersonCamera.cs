using UnityEngine;

public class ThirdPersonCamera : MonoBehaviour 
{
	[SerializeField]
	private GameObject _target;

	[SerializeField]
	private float _damping = 1;

	[SerializeField]
	private float _rotateSpeed = 1;

	[SerializeField]
	private float _angle = 40;

	private Vector3 _offset;

	void Start () 
	{
		// Only the follow distance comes from the scene setup; pitch and yaw come from _angle and
		// the mouse.
		_offset = new Vector3 (0, 0, (_target.transform.position - transform.position).magnitude);	
	}
	
	void LateUpdate () 
	{
		float angleY = transform.eulerAngles.y + Input.GetAxis ("Mouse X") * _rotateSpeed;
		_angle -= Input.GetAxis ("Mouse Y") * _rotateSpeed;
		// Pitch is kept between 10° and 50°.
		_angle = Mathf.Clamp (_angle, 10, 50);
		Quaternion rotation = Quaternion.Euler (_angle, angleY, 0);
		transform.position = _target.transform.position - rotation * _offset;
		transform.LookAt (_target.transform);
	}
}
