// Stand-in for the iTween visual editor's event component (only the member this game calls): Play is kept,
// like Animation.Play; no motion is produced.
using UnityEngine;

public class iTweenEvent : MonoBehaviour {
	internal bool played;
	public void Play() { played = true; }
}
