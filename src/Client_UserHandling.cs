/*
 * Holds game-wide settings as static fields that outlast scene loads; the server menu writes them
 * and RPCs copy them to the clients.
 */
using UnityEngine;

public class Client_UserHandling : MonoBehaviour {

	public static int PLAY_MODE_NORMAL = 0;
	public static int PLAY_MODE_BOMBROULETTE = 1;
	
	public static string SPIEL_LEVEL = "main_dorf";
	
	public static string NICK = "None";
	public static string SERVER_IP = "192.168.178.2";
	
	public static string AVATAR = string.Empty;
	
	/// <summary>
	/// Ready flag as text: "J" counts as ready, the default "N" does not.
	/// </summary>
	public static string READY = "N";
	public static int LEVELPRORUNDE = 3;
	public static string MITSPIELER = string.Empty;
	
	/// <summary>
	/// The server sets this from its scrollbar as 100 minus the value times 100, so it stays within
	/// 0 to 100.
	/// </summary>
	public static int WAHRSCHEINLICHKEIT_DROP = 75;
	public static float SPIELZEIT = 5;
	

	public static bool kannBewegtWerden  = false;
	public static bool PLAYMODE_DROP_BOMB_AFTER_DEATH = false;
	public static bool PLAYMODE_BOMBWEATHER = false;
	
	public static int CURRENT_PLAYER = 0;
	public static int PLAY_MODE = PLAY_MODE_NORMAL;
	public static string CURRENT_LEVEL = string.Empty;
	public static int PLAY_MODE_BOMBROULETTE_TIME = 5;
}
