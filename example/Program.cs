// The start: plays Unity's part for the scripts, then turns typed commands, one a line, into taps and button calls:
// tap X Y, wait S, call NAME [ARG ...], button X Y, quit (see README.md).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Before the scene, whose game reads saved values as it starts.
PlayerPrefs.Load("PlayerPrefs.txt");
Scene scene = new Scene();
PrintState();
string line;
// Application.Quit is checked before each read, so a quitting game ends the loop without more
// input.
while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	try
	{
		switch (words.FirstOrDefault())
		{
		case "tap": scene.Tap(Number(words[1]), Number(words[2])); break;
		case "wait": scene.Wait(Number(words[1])); break;
		case "button": Console.WriteLine("SoundButton fired: " + scene.Button(Number(words[1]), Number(words[2]))); break;
		case "call": Call(words[1], words.Skip(2).ToArray()); break;
		default: Console.WriteLine("commands: tap X Y, wait S, call NAME [ARG ...], button X Y, quit"); break;
		}
	}
	catch (Exception e)
	{
		// as Unity does, what a script throws is logged and the game goes on
		Console.WriteLine(e.GetBaseException());
	}
	PrintState();
}
scene.Quit();

// Invariant culture: 0.5 reads the same in any locale.
float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

// what a scene's button does: calls a public method of Game, or else of SoundManager, by name
void Call(string name, string[] args)
{
	// Game is searched first, so a name that both have runs Game's.
	foreach (MonoBehaviour target in new MonoBehaviour[] { scene.game, scene.soundManager })
	{
		MethodInfo method = target.GetType().GetMethod(name);
		if (method == null)
			continue;
		// One word per parameter, converted to its type; spare words are ignored, and too few
		// throw.
		object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		object result = method.Invoke(target, values);
		if (result is IEnumerator routine)
			scene.Run(routine);
		else if (result != null)
			Console.WriteLine(name + " returns " + result);
		return;
	}
	Console.WriteLine("no method " + name);
}

void PrintState()
{
	Game game = scene.game;
	Console.WriteLine("state " + game.gameState + (game.gamePaused ? " (paused)" : "") + " | " + game.ezLabelMove.Text + " | " + game.ezLabelTime.Text);
	for (int row = 0; row < 4; row++)
		Console.WriteLine(string.Join(" ", game.slots.Skip(row * 4).Take(4).Select(s => s == 15 ? " ." : s.ToString().PadLeft(2))));
	Console.WriteLine("free slot " + game.freeSlot.x + "," + game.freeSlot.y + " | card set " + game.currentMaterial + " " + game.cardMaterial.mainTexture.name
		+ " | panel " + game.uiPanelManager.current + " | volume " + scene.soundManager.GetSoundVolume());
}
