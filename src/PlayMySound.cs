/*
 * Plays a named child's audio source, either as an overlapping shot or a normal play; playSound
 * needs Start to have cached the transform first.
 */
using UnityEngine;

public class PlayMySound : MonoBehaviour {
    private Transform trans; // link to our gameobject
    void Start () {
        this.trans = this.transform;

    }

    [RPC]
    public void playSound(string name, bool isShot, bool doStop)
    {
        AudioSource audio = this.trans.FindChild(name).audio;

        if (doStop)
        {
            audio.Stop();
        }

        if (isShot)
        {
            // PlayOneShot layers the clip over anything already playing on this source.
            audio.PlayOneShot(audio.clip);
        }
        else
        {
            audio.Play();
        }
    }

}
