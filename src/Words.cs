/*
 * Returns the loaded text for a key, or the key itself if missing.
 */
using System.Collections.Generic;

public class Words
{
	public static Dictionary<string,string> words = new Dictionary<string,string>();

	public static string GetWords(string key)
	{
		string word;
		return words.TryGetValue(key, out word) ? word : key;
	}
}
