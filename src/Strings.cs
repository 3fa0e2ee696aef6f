/*
 * Loads localized text for the chosen language and serves it by key. The s getter lazily runs
 * Init, which picks a language from the saved setting or the system language and hands it to
 * ChangeLanguage. ChangeLanguage maps the language to a file code, calls loadTxt and saves the
 * choice. loadTxt fills both the shared dicText dictionary, which getByName reads, and a
 * StringsData instance by field name. The JSON helpers swallow any exception and return default(T)
 * in its place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using JsonFx.Json;


public class Strings {
	static StringsData _s = null;
	public static StringsData s { 
		get {
			// The first read of s triggers Init, which normally replaces _s through loadTxt.
			if( _s == null )
			{
				Init();
			}
			return _s;
		} 
		set
		{
			_s = value;
		}
	}

	static Dictionary<string,string> dicText = new Dictionary<string, string>();

	public static string languageName;
	public static string languageCode;

	public static void Init () {
		// Outside play mode the text is read straight from the project folder, so no resource
		// check is needed. In play mode with ResourceManager not ready, s becomes an empty
		// StringsData, and the getter will not call Init again because _s is no longer null.
		if(Application.isPlaying==false || ResourceManager.isReady)
		{
			string stringCurLanguage = MyGlobal.s.ENGLISH;
			if(SaveData.language!=string.Empty)
			{
				stringCurLanguage = SaveData.language;
			}
			else
			{
				switch (Application.systemLanguage)
				{
					case SystemLanguage.German:
						stringCurLanguage = MyGlobal.s.GERMAN;
					break;
					case SystemLanguage.Korean:
						stringCurLanguage = MyGlobal.s.KOREAN;
					break;
					case SystemLanguage.Japanese:
						stringCurLanguage = MyGlobal.s.JAPANEASE;
					break;

					case SystemLanguage.Chinese:
						// Chinese is split by the platform's language string: zh_tw, tw or zh-hant
						// in any case select CHINEASE2 and anything else selects CHINEASE1. System
						// languages not listed keep English.
						string systemLang = MySystemManager.s.getCurrentLanguage().ToLower();

						if(systemLang=="zh_tw"
							||systemLang=="tw"
							||systemLang=="zh-hant")
						{
							stringCurLanguage = MyGlobal.s.CHINEASE2;
						}
						else
						{
							stringCurLanguage = MyGlobal.s.CHINEASE1;
						}
					break;
				}
			}

			ChangeLanguage( stringCurLanguage );
		}
		else
		{
			_s = new StringsData();
		}
	}

	public static bool ChangeLanguage( string lang )
	{
		lang = lang.Trim();
		// Asking for the current language again returns false, and nothing is reloaded or saved.
		if(lang==languageName) return false;

		languageName = lang;

		//language
		languageCode = "english";

		if(languageName==MyGlobal.s.KOREAN)
		{
			languageCode = "korean";
		}
		else if(languageName==MyGlobal.s.GERMAN)
		{
			languageCode = "german";
		}
		else if(languageName==MyGlobal.s.JAPANEASE)
		{
			languageCode = "japanease";
		}
		else  if( languageName==MyGlobal.s.CHINEASE1 )
		{
			languageCode = "chinease1";
		}
		else if( languageName==MyGlobal.s.CHINEASE2 )
		{
			languageCode = "chinease2";
		}
		loadTxt(languageCode);
		SaveData.language = languageName;
		SaveData.saveSetting();
		return true;
	}

	public static void loadJson( string countryCode )
	{
		StringsData data = null;
		if(Application.isPlaying)
		{
			string path = "local/lang/" + countryCode + ".json"; 
			data = LoadJsonObject<StringsData>( path );
		}
		else
		{
			data = LoadJsonObjectFromFile<StringsData>( @"Assets/Resources_bundle/pani_data/Resources/local/lang", countryCode + ".json.txt");
		}

		s = data;
		if( s == null )
		{
			s = new StringsData();
		}
	}

	public static void loadTxt( string countryCode )
	{
		StringsData data = new StringsData();
		Type type = data.GetType();

		string text;

		//load text
		if(Application.isPlaying)
		{
			string path = "local/lang/" + countryCode; 
			TextAsset textAsset = (TextAsset) ResourceManager.Load( path , typeof(TextAsset));
			StringReader reader = new StringReader( textAsset.text);
			text = reader.ReadToEnd();
			Resources.UnloadAsset( textAsset );
		}
		else
		{
			byte[] bytes = MyFile.ReadAllbytes(@"Assets/Resources/local/lang", countryCode + ".txt");
			StreamReader reader = new StreamReader( new MemoryStream(bytes) ,Encoding.UTF8);
			text = reader.ReadToEnd();
			reader.Close();
			bytes = null;
		}

		dicText.Clear();

		//parse
		string[] tokens = text.Split('\t');
		text = null;

		for( int i=0; i<tokens.Length; ++i )
		{
			// Keys and values alternate, so a trailing key with no value is dropped; for
			// "title\tTitle\tstart" the only pair is (title, Title).
			if( i >= tokens.Length-1 )
			{
				break;
			}
			string name = tokens[i];
			string value = tokens[ i = i+1 ];
			// A repeated key makes Dictionary.Add throw, which ends the load.
			dicText.Add( name, value );

			// A key that matches a public StringsData field name exactly is also copied into that
			// field; any other key lives only in dicText.
			FieldInfo field = type.GetField(name);
			if( field != null )
			{
				field.SetValue( data, value);
			}

		}

		s = data;
		if( s == null )
		{
			s = new StringsData();
		}
	}


	public static T LoadJsonObjectFromFile<T>( string folder, string filename )
	{
		T dataClass = default(T);

		try
		{
			byte[] bytes = MyFile.ReadAllbytes( folder, filename);
			StreamReader sr = new StreamReader( new MemoryStream(bytes) ,Encoding.UTF8);
			string fileContents = sr.ReadToEnd();
			sr.Close();
			
			dataClass = LoadJsonObjectFromString<T>(fileContents);
		}
		catch(System.Exception)
		{
		}

		return dataClass;
	}

	public static T LoadJsonObject<T>( string path )
	{
		T t = default(T);		
		try
		{
			TextAsset loadedFile = (TextAsset)ResourceManager.Load(path, typeof(TextAsset));
			StringReader sr = new StringReader(loadedFile.text);
			string fileContents = sr.ReadToEnd();
			sr.Close();
			
			t = LoadJsonObjectFromString<T>(fileContents);
			Resources.UnloadAsset(loadedFile);
		}
		catch(System.Exception)
		{
		}		
		return t;
	}

	public static T LoadJsonObjectFromString<T>( string json )
	{
		T st = default(T);	
		try
		{
			st = JsonFx.Json.JsonReader.Deserialize<T>(json);
		}
		catch(System.Exception)
		{
		}
		return st;
	}

	public static string WriteJsonObjectToString( object json )
	{
		try
		{
			return JsonFx.Json.JsonWriter.Serialize(json);
		}
		catch(System.Exception)
		{
		}
		return string.Empty;
	}


	public static string getByName( string textname ) 
	{
		// Reading s forces the lazy load so that dicText is filled; a missing key comes back as
		// "??" followed by the key.
		s.ToString();

		if (dicText.ContainsKey (textname))
			return dicText [textname];
		return "??" + textname;
	}
}
