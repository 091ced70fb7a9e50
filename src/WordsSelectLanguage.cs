using System;
using UnityEngine;

/// <summary>
/// Selects the first of the given languages that Resources/Words.txt has a column for.
/// </summary>
public class WordsSelectLanguage : MonoBehaviour
{
	public static void SetWords(string[] languages)
	{
		string[] lines = Resources.Load<TextAsset>("Words").text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		int column = -1;
		foreach(string language in languages)
		{
			column = Array.IndexOf(lines[0].Split('\t'), language);
			if(column > 0)
			{
				break;
			}
		}
		Words.words.Clear();
		for(int i=1;i<lines.Length && column > 0;i++)
		{
			string[] cells = lines[i].Split('\t');
			Words.words[cells[0]] = cells[column];
		}
	}
}
