/*
 * Plays the attached animation at once and then every 15 seconds, and can switch on either of two
 * assigned objects.
 */
using UnityEngine;
 
public class Wahl : MonoBehaviour {
public GameObject manim;
public GameObject manim2;
    void tauchen () {
        animation.Play();
    }
    
    public void eintauchen() {
        manim2.SetActive(true);
    }
    public void doPlay() {
        manim.SetActive(true);
    }
    void Start () {
        InvokeRepeating("tauchen",0f,15f);
    }
    
    // Update is called once per frame
    void Update () {
    }
}
