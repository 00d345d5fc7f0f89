using UnityEngine;

/// <summary>
/// Plays the clip ZombieControl chose (targetClip) on the zombie's Animator when it starts moving.
/// </summary>
public class AnimatorControl : MonoBehaviour {

	public Animator animator;
	public string targetClip;

	public void PlayNextClip () {
		if (animator == null)
			animator = GetComponent<Animator> ();
		if (animator != null && !string.IsNullOrEmpty (targetClip))
			animator.Play (targetClip);
	}
}
