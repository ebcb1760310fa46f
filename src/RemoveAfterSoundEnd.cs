/*
 * Destroys its game object on the first frame the attached audio source has stopped playing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class RemoveAfterSoundEnd : MonoBehaviour 
{
	private AudioSource _audioSource;
	
	void Start ()
	{
		_audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!_audioSource.isPlaying)
			Destroy (gameObject);
	}
}
