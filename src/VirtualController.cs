/*
 * Holds on-screen button state as five flags ordered up, down, left, right, bomb. Pressing a
 * button clears all flags and sets its own to 1, so only one is held at a time; the underscore
 * methods release a single flag.
 */
using UnityEngine;

public class VirtualController : MonoBehaviour {
    public byte[] aktionArray = new byte[5];
	void clearAll(){
		for(int i =0;i<5;i++){
			aktionArray[i]=0;
		}
	}
	public void input_up(){
		clearAll();
		aktionArray[0]=1;
	}
	public void input_down(){
		clearAll();
		aktionArray[1]=1;
	}
	public void input_left(){
		clearAll();
		aktionArray[2]=1;
	}
	public void input_right(){
		clearAll();
		aktionArray[3]=1;
	}
	public void input_bomb(){
		clearAll();
		aktionArray[4]=1;
	}
	public void input_up_(){
		aktionArray[0]=0;
	}
	public void input_down_(){
		aktionArray[1]=0;
	}
	public void input_left_(){
		aktionArray[2]=0;
	}
	public void input_right_(){
		aktionArray[3]=0;
	}
	public void input_bomb_(){
		aktionArray[4]=0;
	}
}
