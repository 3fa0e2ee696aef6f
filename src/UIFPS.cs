/*
 * Debug overlay with a frame counter and a console that a click toggles. Awake sets the static s
 * so other code can call Log. Update counts frames and refreshes the label about once per second;
 * it also focuses the input on Enter. OnSubmit hands non-empty text to Command, which runs slash
 * commands and echoes them; any other text is added to the list unchanged.
 */
using UnityEngine;

public class UIFPS : UI {
	public GameObject _consoleWindow;
	public GameObject _fpsWindow;

	public UITextList	textList;
	public UIInput		_Input;
	public bool			fillWithDummyData = false;

	bool				mIgnoreNextEnter = false;
	public UILabel		_labelFPS;
	
	static public UIFPS s;
	
	string	_txtHelp	= "<Commands>\n" +
		"/clear";

	float	timeA;
	int		fps	= 0;
	int		lastFPS	= 0;
	
	void Awake()
	{
		s = this;
	}
	
	void Start()
	{
		_consoleWindow.SetActiveRecursively(false);
		_fpsWindow.SetActiveRecursively(true);

		if (fillWithDummyData && textList != null)
		{
			for (int i = 0; i < 30; ++i)
			{
				textList.Add((i % 2 == 0 ? "[FFFFFF]" : "[AAAAAA]") +
				             "This is an example paragraph for the text list, testing line " + i + "[-]");
			}
		}

		timeA	= Time.timeSinceLevelLoad;
	}

	void Update ()
	{
		if (Input.GetKeyUp(KeyCode.Return))
		{
			// Enter focuses the input unless it already has focus.
			if (!mIgnoreNextEnter && !_Input.selected)
			{
				_Input.selected = true;
	        }
	        mIgnoreNextEnter = false;
	    }
		
		if( Time.timeSinceLevelLoad - timeA > 1f )
		{
			// Adds 1 because the frame that crosses the second is not counted by the else branch;
			// 59 counted frames show as 60.
			lastFPS	= fps + 1;
			
			timeA	= Time.timeSinceLevelLoad;
			fps		= 0;

			_labelFPS.text = "fps:" + lastFPS;
		}
		else
			++fps;
	}
	
	void OnSubmit()
	{
		if(textList != null)
		{
			string entered = _Input.text;
			
			// Empty input is ignored and left in the field.
			if (string.IsNullOrEmpty(entered))
			{
			}
			else
			{
				_Input.text = string.Empty;
				
				if (!Command(entered))
					textList.Add(entered);
			}
		}
	}

	void OnClick()
	{
		_consoleWindow.SetActiveRecursively(!_consoleWindow.active);
	}
	
	public bool Command( string command )
	{
		string parameter0	= null;
		string parameter1	= null;

		// Words are split on single spaces, so "/scene Menu" gives parameter0 "Menu". Commands
		// match by prefix, so "/stats" also runs /stat.
		string[] words	= command.Split(' ');
		if( words.Length > 1 )
			parameter0	= words[1];

		if( words.Length > 2 )
			parameter1	= words[2];
		

		if( command.StartsWith( "/?" ) )	textList.Add(_txtHelp);
		else if( command.StartsWith( "/clear" ))
		{
			textList.Clear();
		}
		else if( command.StartsWith( "/scene" ))
		{
			Application.LoadLevel( parameter0 );		
		}
		else if( command.StartsWith( "/exit" ))
		{
			Application.Quit();
		}
		else if( command.StartsWith( "/stat" ))
		{
			int objCnt			= 0;
			int rootObjCnt		= 0;
			int renderingCnt	= 0;

			// FindObjectsOfType returns active objects only; each is counted in total, as a root
			// if it has no parent, and as a mesh if it has a MeshRenderer.
			foreach(GameObject go in FindObjectsOfType(typeof(GameObject)))
			{
				objCnt	+= 1;
				if( go.transform.parent == null )
					rootObjCnt	+= 1;

				if( go.GetComponent<MeshRenderer>() != null )
					renderingCnt	+= 1;
			}
			
			textList.Add("---------------------------");
			textList.Add("objects: "			+ objCnt);
			textList.Add("root objects: "		+ rootObjCnt);
			textList.Add("meshes: "				+ renderingCnt);
			textList.Add("---------------------------");
		}	
		else
		{
			return false;
		}
		
		// A recognised command is echoed after its output; returning false makes OnSubmit add the
		// text as a normal line.
		textList.Add(command);
		return true;
	}

	public void Log( string log )
	{
		textList.Add(log);
	}
}
