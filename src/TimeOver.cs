/*
 * Runs the match clock and the falling block and bomb effects. doStart sets the time in seconds
 * and starts counter, which broadcasts the remaining time each second through aktualisiereZeit;
 * when time runs out, either erstelleBlocks fills the board or the named camera message is sent
 * instead. doSpielerWahl and doBombWeather start endless bomb drops. Every spawned object tweens
 * from this object's position to its target, and gobj and sequence1 hold only the latest one.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class TimeOver : MonoBehaviour {
	
	public float spielzeit;
	public GameObject DropObj;
	public GameObject DropBomb;
	public 	tk2dTextMesh zeitCounter;
	private GameObject gobj;
	public 	GFGrid grid;
	private Sequence sequence1;
	public string RufeCamFunktion = string.Empty;
	

	
	IEnumerator counter(){
		// The loop runs while spielzeit is at least zero, so a start of 60 sends 60 down to 0
		// (sixty-one updates) and leaves spielzeit at -1.
		while(spielzeit>=0){
			LocalServerClienInit.callFunction(gameObject,"aktualisiereZeit",RPCMode.All,spielzeit);
			spielzeit--;
			yield return new WaitForSeconds(1);
		}
		
		if(RufeCamFunktion==string.Empty){
			StartCoroutine("erstelleBlocks");	
		}else{
			Camera.main.SendMessage(RufeCamFunktion,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	
	
		
	IEnumerator erstelleBlocksZufall(){
		Vector3 pos = new Vector3(0,0.5f,0);
		while(true){
			pos.y= 0.5f;
			yield return new WaitForSeconds(0.1f);
			pos.x = Random.Range(-9.5f,9.5f);
			yield return new WaitForSeconds(0.1f);
			pos.z = Random.Range(-6.5f,6.5f);
			yield return new WaitForSeconds(0.3f);
			pos = grid.AlignVector3(pos);
			
				// A spot is used only if no collider lies within 0.3 units of the aligned point;
				// otherwise this round drops nothing.
				Collider[] hitColliders = Physics.OverlapSphere(pos,0.3f);
				if(hitColliders.Length<=0){
				 gobj = (GameObject)LocalServerClienInit.init(DropBomb,transform.position,Quaternion.identity,0);
							gobj.SendMessage("setzeBombe",grid,SendMessageOptions.DontRequireReceiver);
							sequence1 = new Sequence();
							sequence1.Append(HOTween.To(gobj.transform, 0.5f, new TweenParms().Prop("position", pos)));
							sequence1.Play();
				}
			
			yield return new WaitForSeconds(0.5f);
		}
	}
	IEnumerator erstelleBlocks(){
		int x=-10,y=-7;
		Vector3 grid_pos = new Vector3(0,0,0);
		Vector3 world_pos = new Vector3(0,0,0);
		Vector3 von_pos = new Vector3(0,0,0);
		von_pos = transform.position;
		int add=1;
		int count=0;
		// Fills 315 cells in a zigzag starting at grid (-10,-7): the first row holds 20 cells,
		// then each turn moves one row up and, because count restarts at -1, later rows hold 21
		// cells.
		for(int i=0;i<315;i++){
			grid_pos.x = x;
			grid_pos.y = 0;
			grid_pos.z = y;
			world_pos = grid.GridToWorld(grid_pos);
			von_pos.x = world_pos.x+0.5f;
			von_pos.z = world_pos.z+0.5f;
			von_pos.y = 0.5f;
			gobj = (GameObject)LocalServerClienInit.init(DropObj,transform.position,Quaternion.identity,0);
			sequence1 = new Sequence();
			sequence1.Append(HOTween.To(gobj.transform, 0.5f, new TweenParms().Prop("position", von_pos)));
			sequence1.Play();
			x+=add;
			count++;
			if(count >=20){
			
				count=-1;
				add=add*-1;
				y++;
			}
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	[RPC]
	public void aktualisiereZeit(float z){
		// The float is truncated, so 9.7 shows as 9.
		zeitCounter.text =""+(int)z;
	}
	/// <summary>
	/// Turns minutes into seconds: the server uses Client_UserHandling, and any other game with
	/// no connections uses SinglePlayerInit.
	/// </summary>
	void doStart(){
		// Only the server or an unconnected game starts the clock; a connected client receives the
		// time through the aktualisiereZeit RPC.
		if(Network.isServer){
			spielzeit = Client_UserHandling.SPIELZEIT*60;
			StartCoroutine("counter");
		}
	else if(Network.connections.Length==0){
		spielzeit = SinglePlayerInit.SPIEL_ZEIT*60;
			StartCoroutine("counter");
		}
	}
			/// <summary>
			/// Like erstelleBlocksZufall but over a wider area with no grid alignment or overlap
			/// check, and with a random pause of 0.2 to 1 second between drops.
			/// </summary>
			IEnumerator spielerWahl(){
		Vector3 pos = new Vector3(0,0.5f,0);
		while(true){
			yield return new WaitForSeconds(0.1f);
			pos.x = Random.Range(-11f,11f);
			yield return new WaitForSeconds(0.1f);
			pos.z = Random.Range(-4f,7f);
			yield return new WaitForSeconds(0.3f);
		
			gobj = (GameObject)LocalServerClienInit.init(DropBomb,transform.position,Quaternion.identity,0);
				gobj.SendMessage("setzeBombe",grid,SendMessageOptions.DontRequireReceiver);
				sequence1 = new Sequence();
				sequence1.Append(HOTween.To(gobj.transform, 0.5f, new TweenParms().Prop("position", pos)));
				sequence1.Play();
			
			yield return new WaitForSeconds(Random.Range(0.2f,1f));
		}
	}
	
	
	
	public void doSpielerWahl(){
		StartCoroutine("spielerWahl");
	}
	public void doBombWeather(){
		StartCoroutine("erstelleBlocksZufall");
	}
	
}
