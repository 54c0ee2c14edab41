using UnityEngine;
using System.Collections;

/// <summary>
/// Player table keyed by IP string, with ConnectedPlayer values.
/// </summary>
public class Server_UserHandling : MonoBehaviour {
	public Hashtable userList;
	
	public void deletePlayer(string ip) {
		// Unknown IPs are ignored.
		if(userList.ContainsKey(ip)) {
			userList.Remove(ip);
			
		}
	}
	
	public void addPlayer(string ip, string nick, string avatar, string ready, string levelGeladen) {
		ConnectedPlayer connect = new ConnectedPlayer();
		connect.avatar = avatar;
		connect.nick = nick;
		connect.ready = ready;
		connect.ip = ip;
	    connect.levelGeladen = levelGeladen;
			
		// An IP already listed, for example a second client from the same address, gets the new entry.
		userList[ip] = connect;
	}
	
	public void updatePlayer(string ip, string nick, string avatar, string ready, string levelGeladen) {
		// The IP must already be listed.
		ConnectedPlayer connect = (ConnectedPlayer)userList[ip];
		
		connect.avatar = avatar;
		connect.nick = nick;
		connect.ready = ready;
	    connect.levelGeladen = levelGeladen;
			
		userList[ip] = connect;
	}

	void Awake () {
		userList = new Hashtable();
	}

}

/// <summary>
/// Connected player eigenschaften
/// </summary>
public class ConnectedPlayer {
	public string nick, ip, avatar, ready, amLeben, levelGeladen;
}
