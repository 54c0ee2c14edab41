using System;
using System.IO;
using System.Text;

/// <summary>
/// Line numbers are 1-based; lines are joined with CRLF when written.
/// </summary>
class TextDatei
{
	//returns entire file
	public string ReadFile(string sFilename)
	{
		string sContainer = string.Empty;
	
		// A missing file yields an empty string, not an exception.
		if (File.Exists(sFilename)==true)
		{
			StreamReader file = new StreamReader(sFilename,System.Text.Encoding.Default);
			sContainer = file.ReadToEnd();
			file.Close();
	  	}
	  	return sContainer;
	}
	public void WriteFile(string sFilename, string sLines)
	{
		//write entire new file
		StreamWriter file = new StreamWriter(sFilename);
		file.Write(sLines);
		file.Close();
	}	

	public void Append(string sFilename, string sLines)
	{
		// true appends to an existing file or creates it.
		StreamWriter file = new StreamWriter(sFilename,true);
		file.Write(sLines);
		file.Close();
	}	
	
	//read lines in file
	public string ReadLine(string sFilename, int iLine)
	{
		string sContainer = string.Empty;
		float fCount = 0;
	
		if (File.Exists(sFilename)==true)
		{
			StreamReader file = new StreamReader(sFilename,System.Text.Encoding.Default);
			// Reads iLine lines and keeps the last, e.g. iLine 3 returns the third line. Fewer
			// lines, or iLine 0 or less, give an empty string.
			while ((file.EndOfStream == false) && (fCount < iLine))
			{
				fCount++;
				sContainer = file.ReadLine();
			}
			file.Close();
			if (fCount < iLine) sContainer = string.Empty;
	  	}
		return sContainer; 
	}
	
	//write to lines in file
	
	public void WriteLine(string sFilename, int iLine, string sLines, bool bReplace)
	{
		string[] Separators = new string[]{"\r\n"};
		string sContainer = string.Empty;

		if (File.Exists(sFilename)==true)
		{
			StreamReader reader = new StreamReader(sFilename,System.Text.Encoding.Default);
			sContainer = reader.ReadToEnd();
			reader.Close();	
		}
		// An absent or empty file still splits into one empty line, so Lines.Length is at least 1.
		string[] Lines = sContainer.Split(Separators,StringSplitOptions.None);
		
		if (Lines.Length >= iLine)
		{
			//some lines exist, you need to insert to the place you want
			//to goal here is to out the old line and insert the new one
			if (bReplace== false)
					Lines[iLine-1] = sLines +"\r\n"+Lines[iLine-1];
			else
					Lines[iLine-1] = sLines;		
																
			//insert new lines
			sContainer = string.Empty;
			// Rejoin with CRLF, with no separator after the last line.
			for (int i = 0 ; i < Lines.Length-1 ; i++)
			{
				sContainer = sContainer + Lines[i]+"\r\n";
			}
			sContainer = sContainer + Lines[Lines.Length-1];
		}
		else
		{
			//there are less lines than iLine, you need to add "\r\n" till you have enough
			for (int i = 0 ; i < iLine-Lines.Length ; i++)
			{
				// Pads so the new text lands on line iLine, e.g. 2 existing lines and iLine 5 add
				// 3 CRLFs.
				sContainer = sContainer + "\r\n";
			}
			//now add your new line
			sContainer = sContainer +sLines;
		}
		//now write your new file out:
		StreamWriter file = new StreamWriter(sFilename);
		file.Write(sContainer);
		file.Close();
	}
}	
