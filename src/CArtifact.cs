/*
 * Holds one owned artifact: its data-table id and its level, which starts at 1.
 */
using UnityEngine;

public class CArtifact {
	public int id;
	public int level = 1;
}
