/*
 * Restarts every particle system and legacy Animation under this object, inactive ones included,
 * either looping or playing once. The two methods differ only in the loop flag and wrap mode they
 * set before calling Play.
 */
using UnityEngine;

public class ParticleAndAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	[ContextMenu("Play Loop")]
	public void PlayLoop()
	{
		var particleSystems = GetComponentsInChildren<ParticleSystem> (true);
		foreach (var particleSystem in particleSystems) {
			particleSystem.loop = true;
			particleSystem.Play ();
		}

		var animations = GetComponentsInChildren<Animation> (true);
		foreach (var animation in animations) {
			animation.wrapMode = WrapMode.Loop;
			animation.Play ();
		}
	}

	[ContextMenu("Play Once")]
	public void PlayOnce()
	{
		var particleSystems = GetComponentsInChildren<ParticleSystem> (true);
		foreach (var particleSystem in particleSystems) {
			particleSystem.loop = false;
			particleSystem.Play ();
		}
	
		var animations = GetComponentsInChildren<Animation> (true);
		foreach (var animation in animations) {
			animation.wrapMode = WrapMode.Once;
			animation.Play ();
		}
	}


}
