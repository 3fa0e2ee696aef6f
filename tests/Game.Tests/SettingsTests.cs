using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class SettingsTests
{
	readonly ITestOutputHelper o;
	public SettingsTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Dbg()
	{
		Play.Boot();
		UIManager.s.uiMainMenu.SendMessage("OnBtnInfo");
		UIManager.s.uiInfo.SendMessage("OnBtnStore");
		Play.Frames(1);
		foreach(var g in GameObject.FindGameObjectsWithTag("Button close")) {
			o.WriteLine(g.name + " " + g.transform.position.z + " " + g.transform.localPosition.z + " " + g.transform.parent.name+ " " + g.transform.parent.position.z);
		}
	}
}
