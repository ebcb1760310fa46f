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
		// The offset from the scene setup is rotated each frame, so the follow distance stays
		// fixed.
		_offset = _target.transform.position - transform.position;	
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
