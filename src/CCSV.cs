/*
 * Loads a text resource into one flat list of cells. Commas and newlines both split, so row
 * boundaries are lost and callers index cells by position.
 */
using UnityEngine;
using System.Collections.Generic;

class CCSV  {
	private List<string> DataBlock = new List<string>();
	public CCSV()
	{
	}

	public void Clear()
	{
		DataBlock.Clear ();
	}

	public int Size()
	{
		return DataBlock.Count;
	}

	public string GetString(int idx)
	{
		return DataBlock[idx];
	}


	public void Load( string filename )
	{
		Clear ();
		TextAsset data = Resources.Load (filename) as TextAsset;
		// When the resource is missing, the list stays empty after Clear.
		if (data == null)
		{
			Debug.Log ("file not found! : " + filename);
			return;
		}
		string text = data.text;
		// Carriage returns are removed so CRLF files give the same cells. Empty cells are kept,
		// and a trailing newline adds one empty final cell.
		text = text.Replace("\r", string.Empty);
		string [] splitString = {",", "\n"};
		string [] data2 = text.Split( splitString, System.StringSplitOptions.None);

		foreach (string token in data2)
		{
			DataBlock.Add(token);
		}
	}
};
