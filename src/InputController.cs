/*
 * Keeps the IP and nick text fields and a ready toggle in step with Client_UserHandling's static
 * fields, then hands off to ServerInit or ClientInit on this object.
 */
using UnityEngine;

public class InputController : MonoBehaviour {
	
	public tk2dUITextInput ip;
	public tk2dUITextInput nick;
	
	public void clientBereit(tk2dUIToggleButton btn) {
		Client_UserHandling.READY = (btn.IsOn ? "J" : "N");
		// Stores the typed IP and nick before updateClient runs.
		setzeBasic();
		GetComponent<ClientInit>().updateClient();
    }
	
	// Use this for initialization
	void Start () {
	    ip.Text = Client_UserHandling.SERVER_IP ;
		nick.Text = Client_UserHandling.NICK;
		
		
		GameObject ch = GameObject.Find("CheckboxControl");
		tk2dUIToggleButton tb = ch.GetComponent<tk2dUIToggleButton>();
		// Ready is stored as "J" or "N"; any other value leaves the toggle off.
		tb.IsOn = (Client_UserHandling.READY == "J") ;
	}
	
	public void setzeBasic() {
		Client_UserHandling.SERVER_IP = ip.Text;
		Client_UserHandling.NICK = nick.Text;
		
	}
	
	public void starteServer() {
		setzeBasic();
		GetComponent<ServerInit>().StartServer();
	}
	
	public void verbindeZuServer() {
		setzeBasic();
		GetComponent<ClientInit>().JoinServer();
	}
	
}
