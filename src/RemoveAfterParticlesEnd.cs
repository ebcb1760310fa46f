/*
 * Destroys its game object on the first frame the attached particle system is no longer playing.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class RemoveAfterParticlesEnd : MonoBehaviour 
{
	private ParticleSystem _particleSystem;
	
	void Start ()
	{
		_particleSystem = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!_particleSystem.isPlaying)
			Destroy (gameObject);
	}
}
