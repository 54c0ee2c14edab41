using UnityEngine;

/// <summary>
/// Turns the first touch into button messages for sendeGobj, where value 0 to 3 picks up, down,
/// left or right. Each frame it sends the press method while the touch ray hits this object's box
/// collider, and the release method otherwise.
/// </summary>
public class VirtualControllerMove : MonoBehaviour {
	public GameObject sendeGobj;
	public int value;
	private BoxCollider bcoll;
	private RaycastHit hit;
	public Camera mycam;
	
	void Start () {
		bcoll = GetComponent<BoxCollider>();
	}
	
	
	void Update () {
		if(Input.touchCount>0){
			Touch touch = Input.GetTouch(0);
			Ray ray = mycam.ScreenPointToRay(touch.position);
			if(Physics.Raycast(ray, out hit) && (hit.collider) ==bcoll){
					if(value==0){sendeGobj.SendMessage("input_up");}
					if(value==1){sendeGobj.SendMessage("input_down");}
					if(value==2){sendeGobj.SendMessage("input_left");}
					if(value==3){sendeGobj.SendMessage("input_right");}
			}else{
					if(value==0){sendeGobj.SendMessage("input_up_");}
					if(value==1){sendeGobj.SendMessage("input_down_");}
					if(value==2){sendeGobj.SendMessage("input_left_");}
					if(value==3){sendeGobj.SendMessage("input_right_");}
			}
				// A touch that ends on the button has already sent a press earlier in this frame,
				// so the release here follows it and clears the flag.
				if(touch.phase == TouchPhase.Ended){
					if(value==0){sendeGobj.SendMessage("input_up_");}
					if(value==1){sendeGobj.SendMessage("input_down_");}
					if(value==2){sendeGobj.SendMessage("input_left_");}
					if(value==3){sendeGobj.SendMessage("input_right_");}
				}
		}
	}
}
