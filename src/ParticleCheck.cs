using UnityEngine;

/// <summary>
/// Logs every frame whether the assigned particle system is playing.
/// </summary>
public class ParticleCheck : MonoBehaviour
{
	public GameObject selfParticle;
	ParticleSystem selfParticleSystem;

	// Use this for initialization
	void Start ()
	{
		selfParticleSystem = selfParticle.GetComponent<ParticleSystem>();
	}

	// Update is called once per frame
	void Update ()
	{
		Debug.Log("selfParticleSystem.isPlaying is " + selfParticleSystem.isPlaying);
	}
}
