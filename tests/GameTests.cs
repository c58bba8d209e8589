// The jobs of shared/JOBS.md, one test each, then the rules that they rest on, driven through the example's scene and frames.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : IDisposable
{
	StringWriter output = new StringWriter();
	Scene scene;
	Game game;

	public GameTests()
	{
		// Every Console line from the stubs and the host lands in output, which the asserts search
		// as one growing text.
		Console.SetOut(output);
		// A null path keeps prefs in memory only: Load clears what an earlier test left, and Save
		// writes no file, so Restart reads the values set in a test as the saved ones.
		PlayerPrefs.Load(null);
		scene = new Scene();
		game = scene.game;
	}

	/// <summary>
	/// Each test ends by running the quit path, so the quit hooks and the save run too; with no
	/// prefs file, nothing reaches the disk.
	/// </summary>
	public void Dispose() { scene.Quit(); }

	// closes the program and starts it again
	void Restart()
	{
		scene.Quit();
		scene = new Scene();
		game = scene.game;
	}

	/// <summary>
	/// i is the card's number, its index in game.cards, not the field it lies on; game.slots[field]
	/// gives that number.
	/// </summary>
	Card CardAt(int i) { return (Card)game.cards[i].GetComponent(typeof(Card)); }

	// taps the field's cell, then lets the card glide
	void TapCell(int field)
	{
		// Cells are 72 pixels apart and the camera maps a pixel to 1/24 of a unit, so field f's
		// centre lands at world x 3*(f%4), z -3*(f/4). For example, field 6 is screen 196,236,
		// which is world 6,-3, or positions[6].
		scene.Tap(52 + 72 * (field % 4), 308 - 72 * (field / 4));
		scene.Wait(1);
	}

	// a running game on the solved board with the blank switched to the given field
	void RunningBoard(int blank)
	{
		game.StartGame();
		game.Setup();
		game.SwitchFields(blank, 15);
		game.PlaceCards();
		// Thirty frames let the cards reach their places before the test taps.
		scene.Wait(1);
	}

	[Fact]
	public void LaunchStartsTheServicesLaysOutTheBoardAndPlaysSound3()
	{
		Assert.Contains("Flurry: onStartSession", output.ToString());
		Assert.Contains("AdColony: Configure 1.2", output.ToString());
		Assert.Contains("ChartBoost: cacheMoreApps", output.ToString());
		Assert.Equal(new Vector3(6, 0, -3), game.positions[6]);
		Assert.All(game.cards.Take(15), card => Assert.Equal(new Vector3(-10, 0, -4.5f), card.transform.position));
		Assert.Same(game.cardTextures[0], game.cardMaterial.mainTexture);
		Assert.DoesNotContain("Sound3", output.ToString());
		// Sound3 is expected only once three seconds of frames have passed.
		scene.Wait(3);
		Assert.Contains("Sound3 plays", output.ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("VERYFIRSTSTART", 0));
		Assert.DoesNotContain("Bootup", output.ToString());
	}

	[Fact]
	public void ALaterStartShowsBootupAndClampsTheSavedCardSet()
	{
		scene.Frame();
		// Index 7 is past the three card sets, so the restart is expected to fall back to the last
		// one, 2.
		PlayerPrefs.SetInt("Cardset", 7);
		Restart();
		Assert.Equal(2, game.currentMaterial);
		Assert.Same(game.cardTextures[2], game.cardMaterial.mainTexture);
		// Wait(2) is 60 frames and Wait(0.1f) three more, so the Bootup ad is expected after frame
		// 60 and by frame 63.
		scene.Wait(2);
		Assert.DoesNotContain("Bootup", output.ToString());
		scene.Wait(0.1f);
		Assert.Contains("showInterstitial Bootup", output.ToString());
	}

	[Fact]
	public void NewGameShufflesBySlidesAndGlidesTheCardsToTheirCells()
	{
		game.StartGame();
		Assert.Contains("showInterstitial Start Game", output.ToString());
		Assert.Contains("Sound3 plays", output.ToString());
		Assert.Equal(0, game.moves);
		Assert.Equal(GameState.RUNNING, game.gameState);
		Assert.Equal(Enumerable.Range(0, 16), game.slots.OrderBy(s => s));
		int blank = Array.IndexOf(game.slots, 15);
		Assert.Equal(new Vector2(blank % 4, blank / 4), game.freeSlot);
		// every slide swaps the blank with a neighbour: the permutation's parity follows the blank's distance from its home
		int inversions = 0;
		for (int i = 0; i < 16; i++)
			inversions += game.slots.Skip(i + 1).Count(s => s < game.slots[i]);
		// For example, a blank at field 10 (column 2, row 2) is two steps from home, so the
		// inversion count, with 15 counted as the largest value, must be even.
		Assert.Equal((6 - blank % 4 - blank / 4) % 2, inversions % 2);
		scene.Wait(2);
		for (int f = 0; f < 16; f++)
			if (f != blank)
			{
				Card card = CardAt(game.slots[f]);
				Assert.Equal(game.positions[f], card.destPos);
				// Only x and z are compared, to two decimals, so the glide need not land exactly.
				Assert.Equal(card.destPos.x, card.transform.position.x, 2);
				Assert.Equal(card.destPos.z, card.transform.position.z, 2);
			}

		AdColony.videoAvailable = true;
		game.StartGame();
		// The flag is static and would outlive this test, so it goes back to false at once.
		AdColony.videoAvailable = false;
		Assert.Contains("AdColony: ShowVideoAd", output.ToString());
	}

	[Fact]
	public void TappingACardBesideTheGapSlidesIt()
	{
		game.StartGame();
		scene.Wait(1);
		int blank = Array.IndexOf(game.slots, 15);
		// This picks a neighbour in the same row: left of the blank, or right when the blank is in
		// column 0 (blank 8 gives field 9).
		int field = blank % 4 > 0 ? blank - 1 : blank + 1;
		int card = game.slots[field];
		TapCell(field);
		Assert.Equal(card, game.slots[blank]);
		Assert.Equal(15, game.slots[field]);
		Assert.Equal(1, game.moves);
		Assert.Contains("Checkpoint plays", output.ToString());
		Assert.Equal("Moves: 1", game.ezLabelMove.Text);
		// By now 61 frames have run since StartGame: 30, then the tap's frame, then 30 more.
		Assert.Equal("Time: 2", game.ezLabelTime.Text);
	}

	[Fact]
	public void CheckMoveSlidesDownRightUpAndLeft()
	{
		RunningBoard(10);
		TapCell(6);
		TapCell(5);
		TapCell(9);
		TapCell(10);
		// From the blank at 10, card 6 slides down to 10, card 5 right to 6, card 9 up to 5, and
		// card 6 left from 10 to 9, which leaves the blank at 10 again.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 9, 5, 7, 8, 6, 15, 11, 12, 13, 14, 10 }, game.slots);
		Assert.Equal(new Vector2(2, 2), game.freeSlot);
		Assert.Equal(4, game.moves);
		// Splitting on the text gives one piece more than its occurrences, so this counts four
		// sounds for four slides.
		Assert.Equal(4, output.ToString().Split("Checkpoint plays").Length - 1);
		Assert.Equal(game.positions[9], CardAt(6).destPos);
	}

	[Fact]
	public void CheckMoveLeavesAFarCardATapOffTheBoardAndTheStopStateAlone()
	{
		RunningBoard(10);
		int[] slots = (int[])game.slots.Clone();
		// Field 0 is not beside the blank at 10. Screen 160,420 lands at world z of about 4.7,
		// beyond the top row at z 0. Screen 196,236 is field 6, beside the blank, but it is sent
		// while the game is stopped.
		TapCell(0);
		scene.Tap(160, 420);
		game.gameState = GameState.STOP;
		game.CheckMove(new Vector2(196, 236));
		Assert.Equal(slots, game.slots);
		Assert.Equal(new Vector2(2, 2), game.freeSlot);
		Assert.Equal(0, game.moves);
	}

	[Fact]
	public void TheWinningSlideFinishesAndTheNextTapGoesBackToTheMenu()
	{
		// Card 14 lies on field 15 and the blank on 14, so one tap on field 15 restores the solved
		// board.
		RunningBoard(14);
		TapCell(15);
		Assert.Equal(GameState.FINISHED, game.gameState);
		Assert.Contains("Sound2 plays", output.ToString());
		scene.Tap(160, 420);
		Assert.Equal(GameState.MENU, game.gameState);
		Assert.Equal("Main", game.uiPanelManager.current);
		Assert.All(Enumerable.Range(0, 15), i => Assert.Equal(new Vector3(-10, 0, -4.5f), CardAt(i).destPos));
	}

	[Fact]
	public void OnlySlots0To14InOrderWin()
	{
		game.gameState = GameState.RUNNING;
		// Cards 13 and 14 are swapped, so every field but two is right, and that must not count as
		// a win.
		game.slots = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 14, 13, 15 };
		game.CheckWinCondition();
		Assert.Equal(GameState.RUNNING, game.gameState);
	}

	[Fact]
	public void PauseShowsThePictureIgnoresTapsAndStopsTheClockUntilUnpause()
	{
		RunningBoard(10);
		// By now 90 frames have run since StartGame, which the label is expected to show as 3
		// through the paused two seconds.
		scene.Wait(2);
		Vector3 place = CardAt(10).destPos;
		game.Pause();
		// In this board card 10 lies on field 15; pausing sends it to its own cell and Unpause
		// puts it back.
		Assert.Equal(game.positions[10], CardAt(10).destPos);
		TapCell(6);
		scene.Wait(2);
		Assert.Equal(0, game.moves);
		Assert.Equal("Time: 3", game.ezLabelTime.Text);
		game.Unpause();
		Assert.Equal(place, CardAt(10).destPos);
		scene.Wait(1);
		Assert.Equal("Time: 4", game.ezLabelTime.Text);
	}

	[Fact]
	public void CardSetsGoRoundAndTheNextStartTakesTheSavedOne()
	{
		game.SetMaterial(2, true);
		Assert.Contains("Sound3 plays", output.ToString());
		// From set 2 the next is 0, wrapping round, and then 1, which the restart reads back.
		game.ChangeMaterial();
		Assert.Same(game.cardTextures[0], game.cardMaterial.mainTexture);
		game.ChangeMaterial();
		Restart();
		Assert.Equal(1, game.currentMaterial);
		Assert.Same(game.cardTextures[1], game.cardMaterial.mainTexture);
	}

	[Fact]
	public void TheStorePageOpensOnlyAfterMoreGames()
	{
		game.CallRalnorelWWW();
		Assert.DoesNotContain("OpenURL", output.ToString());
		game.MoreGames();
		Assert.Contains("ChartBoost: showMoreApps", output.ToString());
		game.CallRalnorelWWW();
		Assert.Contains("OpenURL: http://store.example/apps/vendor", output.ToString());
	}

	[Fact]
	public void TheAutoSolverStopsAfter5000Moves()
	{
		game.StartGame();
		scene.Run(game.AutoSolver());
		// The frame cap ends a solver that never stops, so the test fails rather than hangs.
		for (int frame = 0; frame < 100000 && game.gameState == GameState.RUNNING; frame++)
			scene.Frame();
		Assert.Equal(GameState.STOP, game.gameState);
		Assert.Equal(5001, game.moves);
	}

	[Fact]
	public void TheVolumeIsKeptToTheNextStartAndSoundsPlayStopAndWait()
	{
		scene.soundManager.SetSoundVolume(40);
		Assert.Equal(0.4, AudioListener.volume, 3);
		// The volume is reset here so that a 0.4 after the restart can only come from the saved
		// value.
		AudioListener.volume = 1;
		Restart();
		Assert.Equal(40, scene.soundManager.GetSoundVolume());
		Assert.Equal(0.4, AudioListener.volume, 3);
		scene.soundManager.PlaySound(6);
		scene.soundManager.StopSound(6);
		Assert.Contains("Race_won plays" + Environment.NewLine + "sound: Race_won stops", output.ToString());
		scene.Run(scene.soundManager.PlayDelayedSound(7, 1));
		// 0.9 seconds is 27 frames and 0.1 more makes 30, the one-second delay.
		scene.Wait(0.9f);
		Assert.DoesNotContain("Button_Hover", output.ToString());
		scene.Wait(0.1f);
		Assert.Contains("Button_Hover plays", output.ToString());
	}

	[Fact]
	public void TheSoundButtonPlaysOnlyInsideItsRectAndItsObjectGoesWhenTheClipHasEnded()
	{
		// GUI y counts from the top: 60,450 becomes 60,30, inside the rect's 10..110 by 10..50,
		// while 200,200 has x past 110.
		Assert.False(scene.Button(200, 200));
		Assert.DoesNotContain("Button plays", output.ToString());
		Assert.True(scene.Button(60, 450));
		Assert.Contains("Button plays", output.ToString());
		// The clip is 0.5 seconds long; the temporary object is expected to outlast 15 frames and
		// be gone by 21.
		scene.Wait(0.5f);
		Assert.Contains(GameObject.live, go => go.name == "SoundButton temporary GameObject");
		scene.Wait(0.2f);
		Assert.DoesNotContain(GameObject.live, go => go.name == "SoundButton temporary GameObject");
	}

	[Fact]
	public void EachCardShowsItsTileAndLiesFlat()
	{
		for (int i = 0; i < 16; i++)
		{
			// Columns step 128 pixels, and rows 0 to 2 take y 128, 256 and 384 while row 3 takes
			// 0, so card 6 sits at 256,256.
			Assert.Equal(new Vector2(128 * (i % 4), new[] { 128, 256, 384, 0 }[i / 4]), CardAt(i).sprite.lowerLeftPixel);
			Assert.Equal(-90, CardAt(i).transform.localEulerAngles.x);
		}
	}

	[Fact]
	public void QuitEndsTheSessionAndLetsGoOfTheSoundManager()
	{
		scene.Frame();
		game.Quit();
		Assert.True(Application.quitRequested);
		// The flag is static, and while it is set the host's command loop ends, so it is reset at
		// once.
		Application.quitRequested = false;
		Restart();
		Assert.Contains("Flurry: onEndSession", output.ToString());
		// GetInstance must give the new scene's SoundManager, not the one from before the restart.
		Assert.Same(scene.soundManager, SoundManager.GetInstance());
	}
}
