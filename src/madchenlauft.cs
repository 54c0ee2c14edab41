/*
 * Drives the first child's Animator "Speed" between 1 and 0, and spawns a Bombe copy here with ttl
 * 2 before sending it externStartBomb.
 */
using UnityEngine;

public class madchenlauft : MonoBehaviour {

    public GameObject Bombe;

	public void rennt () {
		// Requires at least one child holding an Animator; GetChild(0) throws if none.
		Animator animator = transform.GetChild (0).GetComponent<Animator> ();
		animator.SetFloat ("Speed", 1f);
    }

    public void stop()
    {
        Animator animator = transform.GetChild(0).GetComponent<Animator>();
        animator.SetFloat("Speed", 0f);
    }

    public void setzeBombe()
    {
        GameObject bombe = (GameObject)Instantiate(Bombe, transform.position, Quaternion.identity);
        bombe.GetComponent<BombScript>().ttl = 2f;
        // DontRequireReceiver avoids an error when nothing on the copy handles externStartBomb.
        bombe.SendMessage("externStartBomb", SendMessageOptions.DontRequireReceiver);
    }
}
