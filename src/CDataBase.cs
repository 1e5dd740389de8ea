/*
 * Loads artifact definitions from the DataBase/artifact CSV resource into a static list and finds
 * them by id. Init reads the flat cell list as rows of 13 cells and skips the first row as a
 * header.
 */
using UnityEngine;
using System.Collections.Generic;


public static class CDataBase {
	private static CCSV csv = new CCSV();

	public static List<CArtifactData> artifact = new List<CArtifactData>();

	public static void Init()
	{
		csv.Load ("DataBase/artifact");

		// Rows start at cells 13, 26 and so on, and an incomplete last row is dropped; with 40
		// cells, rows at 13 and 26 load and 39 stops the loop. Cell i+1 is never read.
		for (int i=13;i<csv.Size ();i+=13)
		{
			if (csv.Size() < i+13) break;

			CArtifactData buffer = new CArtifactData();
			buffer.id = System.Convert.ToInt32( csv.GetString(i) );
			buffer.iconIdx = System.Convert.ToInt32( csv.GetString(i+2) );
			// The name and description each fill three parallel columns, stored in indices 0 to 2.
			buffer.name[0] = csv.GetString(i+3);
			buffer.name[1] = csv.GetString(i+4);
			buffer.name[2] = csv.GetString(i+5);
			buffer.desc[0] = csv.GetString(i+6);
			buffer.desc[1] = csv.GetString(i+7);
			buffer.desc[2] = csv.GetString(i+8);
			buffer.effect = csv.GetString(i+9);
			buffer.value = System.Convert.ToSingle (csv.GetString(i+10));
			buffer.maxLevel = System.Convert.ToInt32 (csv.GetString(i+11));
			buffer.unit = csv.GetString(i+12);
			artifact.Add(buffer);
		}

	}

	/// <summary>
	/// A linear search that returns the first entry with this id, or null when none matches.
	/// </summary>
	public static CArtifactData GetArtifactDataByID(int id)
	{
		for (int i=0;i<artifact.Count;i++)
		{
			if (artifact[i].id == id) return artifact[i];
		}
		return null;
	}
};

public class CArtifactData
{
	public int id;
	public string [] name = new string[3];
	public string [] desc = new string[3];
	public int iconIdx;
	public string effect;
	public float value;
	public int maxLevel;
	public string unit;
}
