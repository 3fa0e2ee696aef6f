/*
 * Singleton tutorial panel that shows an operator portrait and text, saves the tutorial step on
 * open and on close, and while open lets input through to one object only. open stores the close
 * callback and the exempt object and attaches a highlight particle to that object. close moves the
 * particle back, hides the panel, saves the step and then runs the callback.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour {
	
	public delegate void      CBTutorial();
	
	public Texture operator_normal;
	public Texture operator_smile;

	public UITexture photo;
    public UILabel _label;

    internal bool isOpen = false;
    public ParticleSystem fx;
    public GameObject _exceptObj = null;//해당 이벤트는 닫기 기능을 가지고 있지 않고, 이 이벤트가 진행되어야만 이 패널이 닫히도록 함.

    private CBTutorial          _cbClose;
    private Vector3 localPosFx = new Vector3(0,0,-100);
    public static UITutorial s = null;

    /// <summary>
    /// s points at the latest instance; Awake also hides the panel so it starts closed.
    /// </summary>
    public UITutorial()
    {
        s = this;
    }

    private void Awake()
    {
        s = this;
        gameObject.SetActive(false);
    }

	public void open(int tutorialIndex,  string text, GameObject exceptObj, CBTutorial cbClose = null, int face = 0)
    {
		Debug.LogWarning(text);
		// A face value other than 0 or 1 keeps the texture from the previous open.
		if(face == 0)
			photo.mainTexture = operator_normal;
		else if(face == 1)
			photo.mainTexture = operator_smile;

		SaveData.tutorial = tutorialIndex;
		SaveData.save();

        _cbClose = cbClose;
        _exceptObj = exceptObj;

        _label.text = text;


        gameObject.SetActive(true);
        isOpen = true;

        if (_exceptObj == null)
        {
            fx.gameObject.SetActive(false);
        }
        else 
        {
            // The highlight is parented under the exempt object at a local offset of (0,0,-100),
            // so it follows that object until close moves it back.
            fx.transform.parent = exceptObj.transform;
            fx.transform.localPosition = localPosFx;
            fx.gameObject.SetActive(true);
        }

    }

    public void close(int nextTutorialIndex = -1)
    {
        if (isOpen)
        {
            fx.transform.parent = gameObject.transform;

            gameObject.SetActive(false);
            isOpen = false;

            // Closing saves the given next tutorial, else advances it by one, and the callback
            // runs only after saving.
            SaveData.tutorial = nextTutorialIndex < 0 ? SaveData.tutorial + 1 : nextTutorialIndex;
            SaveData.save();

            if (_cbClose != null)
                _cbClose();

        }

    }

    public bool isAvailableObject(GameObject go)
    {
        // While closed, every object is allowed; while open, only _exceptObj passes, so with no
        // exempt object no non-null object passes.
        return isOpen == false || _exceptObj == go;
    }

}
