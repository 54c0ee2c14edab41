/*
 * Sets Animator parameters for the object's animations: on Start it can run (Speed 1, object moved
 * to local y -0.5) or walk (Speed 0.2), and doJump plays the Fall state directly.
 */
using UnityEngine;

public class AnimTriggers : MonoBehaviour
{
	Animator animator; 
	Transform trans;
	public bool runOnStart;
	public bool walkOnStart;
	Vector3 vec = new Vector3 (0, -0.5F, 0); 
	void Start () {
		animator = gameObject.GetComponent<Animator>();
		trans = transform; 
		if (runOnStart)
			doAnimation(1F);// run animation
		if (walkOnStart)
			doWalk (0.2F);// walk animation
	}
	void doSome(float v)
	{
		if (animator) {
			animator.SetFloat ("Speed", v);
			animator.speed = 1F;
		}
	}
	// start jump animation
	void doJump(float v) {
		animator.Play ("Fall");
		animator.speed = 1F;
	}
	// start walk animation
	void doWalk(float v) {
		animator.SetFloat ("Speed", v);
		animator.speed = 1F;
	}

	// start run animation
	void doAnimation(float v)
	{
		animator.SetFloat ("Speed", v);
		animator.speed = 1F;
		// Of all these methods, only the run path moves the object down.
		trans.localPosition = vec; 

	}
}
