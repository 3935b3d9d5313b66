/*
 * Parses delimited text into a string-keyed Hashtable.
 */
using UnityEngine;
using System.Collections;

public class HashtableHelper : ScriptableObject {

	public HashtableHelper()
	{
	}

	public static Hashtable ParseStrToTable (string text, char delimline = '}', char delimval = '{')
	{
		Hashtable retTable = new Hashtable ();
		// Line breaks and tabs are stripped first, so entries can span lines. A segment is kept
		// only if it splits into exactly two parts, so empty and malformed segments are dropped,
		// and a repeated key keeps its last value.
		text = text.Replace ("\r", string.Empty).Replace ("\n", string.Empty).Replace ("\t", string.Empty);
		string[] masterLines = text.Split (new char[]{ delimline });
		if (masterLines.Length == 0) {
			return retTable;
		}
		foreach (string masterline in masterLines) {
			string[] masterVal = masterline.Split (new char[]{ delimval });
			if (masterVal.Length == 2) {
				retTable [masterVal [0]] = masterVal [1];
			} 
		}

		return retTable;
	}

}
