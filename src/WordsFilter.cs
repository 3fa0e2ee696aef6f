/*
 * Checks for and masks banned words listed one per line in a filter text resource, which is loaded
 * into a shared array on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

public class WordsFilter {

	private static string[] filterList;

	private static void LoadFilter()
	{
		List <string> list = new List<string>();

		TextAsset textAsset = (TextAsset) ResourceManager.Load( "local/lang/filter"  , typeof(TextAsset));
		StringReader reader = new StringReader( textAsset.text);
		string strLine = reader.ReadLine ();
		// Reading stops at the first blank line, so entries after it are never loaded.
		while( !string.IsNullOrEmpty(strLine) )
		{
			list.Add( strLine.Trim() );
			strLine = reader.ReadLine ();
		}
		
		filterList = list.ToArray();
	}

	public static bool hasBadword( string texts ) 
	{
		// Empty or null input counts as containing a bad word.
		if( string.IsNullOrEmpty(texts) )
		{
			return true;
		}

		texts = texts.ToLower();

		if(filterList==null) {
			LoadFilter();
		}

		for( int i=0; i<filterList.Length; ++i ) {
			// The input is lowered but entries are only trimmed, so an entry with capitals never
			// matches here.
			if( texts.Contains( filterList[i] ) ){
				return true;
			}
		}

		return false;
	}

	public static string replaceBadword( string texts, string replace ) 
	{
		if(filterList==null) {
			LoadFilter();
		}
		for( int i=0; i<filterList.Length; ++i ) {
			// Matching ignores case, as hasBadword's does.
			if( texts.ToLower().Contains( filterList[i] ) ){
				// The entry is regex-escaped and any $ in the replacement is doubled, so both are
				// taken literally.
				texts = Regex.Replace( texts, Regex.Escape( filterList[i] ), replace.Replace( "$", "$$" ), RegexOptions.IgnoreCase );
			}
		}
		
		return texts;
	}

}
