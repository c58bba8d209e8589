// Unity's part: builds the scene that the scripts expect and runs it as Unity does:
// Awake, Start, then frames of Update, coroutines and the objects whose Destroy time has come.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Scene
{
	public Game game;
	public SoundManager soundManager;
	Dictionary<IEnumerator, int> coroutines = new Dictionary<IEnumerator, int>();
	int frame;

	public Scene()
	{
		// The list is static, so without clearing it the last scene's objects would still be found
		// and hit by rays.
		GameObject.live.Clear();
		Time.time = 0;
		Time.deltaTime = 1 / 30f;
		Screen.width = 320;
		Screen.height = 480;
		// 24 pixels a unit over the board: the cells' centres at x 52..268, y 308..92
		Camera.main = Add<Camera>("Main Camera");
		Camera.main.orthographicSize = 10;
		// Screen (52, 308) gives world x 4.5 + (52 - 160) / 24 = 0 and z (-68 + 308 - 240) / 24 =
		// 0, the first cell; 72 pixels make one 3-unit step.
		Camera.main.transform.position = new Vector3(4.5f, 20, -68 / 24f);
		game = Add<Game>("Game");
		game.slots = new int[16];
		game.positions = new Vector3[16];
		game.pausePositions = new Vector3[16];
		game.cards = new GameObject[16];
		for (int i = 0; i < 16; i++)
		{
			Card card = Add<Card>("Card " + i);
			card.sprite = (Sprite)card.gameObject.AddComponent(typeof(Sprite));
			// Card 15 is the gap and gets no collider; boxes of 2.9 in 3-unit cells leave a strip
			// where a tap hits nothing.
			if (i < 15)
				((BoxCollider)card.gameObject.AddComponent(typeof(BoxCollider))).size = new Vector3(2.9f, 0.2f, 2.9f);
			card.SetupSprite(i);
			game.cards[i] = card.gameObject;
		}
		game.cardMaterial = new Material();
		game.cardTextures = new Texture2D[3];
		for (int i = 0; i < 3; i++)
			game.cardTextures[i] = new Texture2D { name = "Cardset" + i };
		game.buttonSound = new AudioClip { name = "Button", length = 0.5f };
		game.ezLabelMove = Add<SpriteText>("Moves label");
		game.ezLabelTime = Add<SpriteText>("Time label");
		game.uiPanelManager = Add<UIPanelManager>("UIPanelManager");
		soundManager = Add<SoundManager>("SoundManager");
		for (int i = 0; i < 15; i++)
		{
			AudioSource sound = Add<AudioSource>("Sound " + i);
			sound.transform.parent = soundManager.transform;
			sound.clip = new AudioClip { name = Enum.IsDefined(typeof(Sounds), i) ? ((Sounds)i).ToString() : "Sound" + i };
		}
		game.Awake();
		Run(game.Start());
		soundManager.Start();
	}

	T Add<T>(string name) where T : Component
	{
		return (T)new GameObject(name).AddComponent(typeof(T));
	}

	// runs a coroutine to its next yield: null goes on next frame, WaitForSeconds once that much game time has passed
	public void Run(IEnumerator routine)
	{
		if (routine.MoveNext())
			coroutines[routine] = frame + (routine.Current is WaitForSeconds wait ? (int)Math.Round(wait.seconds * 30) : 1);
		else
			coroutines.Remove(routine);
	}

	public void Frame()
	{
		Time.time = ++frame / 30f;
		game.Update();
		// Keys are copied because Run changes the dictionary while it is walked.
		foreach (IEnumerator routine in coroutines.Keys.ToList())
			if (coroutines[routine] <= frame)
				Run(routine);
		UnityEngine.Object.DestroyDue();
		// Cleared last, so a tap is a press for this one frame only.
		Input.fire1Down = false;
	}

	public void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds * 30); i > 0; i--)
			Frame();
	}

	// a Fire1 press at screen point x, y (from the bottom left) for one frame
	public void Tap(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Input.fire1Down = true;
		Frame();
	}

	// one GUI pass of a sound button over a fixed rect, pressed at x, y
	public bool Button(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Input.fire1Down = true;
		bool fired = CompoundControls.SoundButton(new Rect(10, 10, 100, 40), "Sound", game.buttonSound);
		Input.fire1Down = false;
		return fired;
	}

	// what closing the program does
	public void Quit()
	{
		game.OnApplicationQuit();
		soundManager.OnApplicationQuit();
		PlayerPrefs.Save();
	}
}
