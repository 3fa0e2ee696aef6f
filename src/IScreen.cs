/*
 * Base for the screens GameManager switches between; each hook does nothing unless overridden.
 */
using UnityEngine;

public abstract class IScreen
{

	protected IScreen()
	{
	}

	public virtual void OnGUI()
	{
		
	}

	public virtual void OnStart()
	{

	}

	public virtual void OnStop()
	{

	}

	public virtual void paint(Graphics g)
	{

	}

	public virtual void processKeyEvent(KeyEvent e)
	{

	}
}
