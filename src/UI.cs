/*
 * Base panel whose open and close toggle its GameObject; subclasses can override them.
 */
using UnityEngine;

public class UI : MonoBehaviour {
	
	public virtual void open()
	{
		gameObject.SetActive(true);
	}
	public virtual void close()
	{
		gameObject.SetActive(false);
	}
}
