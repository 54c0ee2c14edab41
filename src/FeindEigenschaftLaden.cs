using UnityEngine;
using System.Collections;

public class FeindEigenschaftLaden : MonoBehaviour {
	
	public ArrayList liste = new ArrayList(5); //Hält die Feindstypen
	
	void  Start () {
		// Reads Resources/enemySettings as a text asset.
		TextAsset file = (TextAsset) Resources.Load("enemySettings", typeof(TextAsset));
			
		int j = 0;
		// Splits on '\n' only. A trailing '\r' is removed by Trim in myEnemySettings.
		string[] line = file.text.Split("\n"[0]);
		for (int i=0;i<line.Length ;i++) {// Zeilen mit # werden hier übersprungen, da wir Column- und Zeilennamen rausfiltern wollen
			// A '#' anywhere in a line skips it, and so does a blank line. Every other line must
			// have at least three ';' fields.
			if(!line[i].Contains("#") && line[i].Trim() != string.Empty) {			
					liste.Add(new myEnemySettings(line[i])); //Füge enemy ein
			}
		}
		
	}
}

public class myEnemySettings {
	public string name;
	public int punkte = 0;
	public int leben = 0;
	public bool feigling, geist, held, teleportieren, erwachen, kamikaze;
	
	/// <summary>
	/// Format "name;points;lives;flags". For example "X;100;2;g;t" gives 100 points, 2 lives, geist
	/// and teleportieren. Flag letters count only from the fourth field on, and int.Parse throws on
	/// non-numbers.
	/// </summary>
	public myEnemySettings(string s) {
		s = s.Trim();
		
		string[] values = s.Split(';');
		name = values[0].Trim();
		punkte = int.Parse(values[1]);
		leben = int.Parse(values[2]);
		string extra = string.Empty;
		for(int i=3;i<values.Length;i++) {
			extra += values[i];
		}
		
		feigling = extra.Contains("f");
		geist = extra.Contains("g");
		held = extra.Contains("h");
		teleportieren = extra.Contains("t");
		erwachen = extra.Contains("e");
		kamikaze = extra.Contains("k");
		
	}
}
