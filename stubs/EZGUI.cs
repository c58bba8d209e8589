// Stand-in for EZ GUI (a Unity plug-in): the label and the panel manager that the scripts use.
using System;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text { get; set; }
}

public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION { Forwards }

	// the panel brought in last, which the host reads
	public string current;

	public void BringIn(string panel, MENU_DIRECTION direction)
	{
		current = panel;
		Console.WriteLine("panel: " + panel + " brought in");
	}
}
