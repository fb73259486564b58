// The start: builds the scene, then turns each typed command into what a player does, runs a second of frames and
// prints the state line. The commands are listed in README.md.
using System;
using UnityEngine;
using static UIController.GAMESCREEN;

// Application.Quit raises quitting, so answering YES to the exit dialog clears running. The checks
// at the loop head and before Run then end the program without another frame.
PuzzleScene scene = new PuzzleScene();
bool running = true;
Application.quitting += () => running = false;
Console.WriteLine(scene.State());
string line;
while (running && (line = Console.ReadLine()) != null) {
	string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// Every command but wait runs one second, which Run turns into 30 frames.
	float seconds = 1;
	try {
		switch (word.Length == 0 ? "" : word[0]) {
		case "play": Press(HOMESCREEN, scene.UI.Btn_Play); break;
		case "pick":
			int picture = int.Parse(word[1]);
			// The third argument hides picture numbers outside the first object list. With the
			// scene's two pictures, "pick 2" prints that the button is not shown instead of
			// throwing.
			Press(LEVELSCREEN, () => scene.UI.Btn_SelectAnimal(picture), picture >= 0 && picture < scene.Game.objectdata[0].Object.Count);
			break;
		case "drag":
			if (!scene.Drag(int.Parse(word[1]), float.Parse(word[2]), float.Parse(word[3]))) {
				Console.WriteLine("no part Part_" + word[1] + " to drag");
			}
			break;
		case "tap": Press(PLAYSCREEN, scene.Game.Btn_PlayObjectVoice); break;
		case "spell": Press(PLAYSCREEN, scene.Sound.Play_ObjectSpellVocal); break;
		// A bubble number past the pool of three throws ArgumentOutOfRangeException, an
		// ArgumentException, so the catch below prints the command list.
		case "pop": Bubble(int.Parse(word[1])).SendMessage("OnMouseDown"); break;
		case "land": Bubble(int.Parse(word[1])).SendMessage("OnCollisionEnter2D", new Collision2D(scene.PanelCollider)); break;
		case "next": Press(PLAYSCREEN, scene.Game.BtnNext, scene.Game.Btn_next.activeSelf); break;
		case "back":
			if (scene.UI.CurrentScreen == PLAYSCREEN) {
				Press(PLAYSCREEN, scene.Game.Btn_backPlayScreen);
			} else {
				Press(LEVELSCREEN, scene.UI.Btn_BackLevelScreen, scene.UI.CurrentScreen == LEVELSCREEN);
			}
			break;
		case "close": scene.UI.DisableLastScreen(); break;
		// The key counts as released only during the next frame; Time.Step clears it afterwards.
		case "escape": Input.keyUp = KeyCode.Escape; break;
		case "sound": Press(HOMESCREEN, scene.UI.Btn_Sound); break;
		case "rate": Press(HOMESCREEN, scene.UI.Btn_Rate); break;
		case "share": Press(HOMESCREEN, scene.UI.Btn_Share); break;
		case "settings": Press(HOMESCREEN, scene.UI.Btn_Setting); break;
		case "answer":
			AndroidDialogResult result = Enum.Parse<AndroidDialogResult>(word[1]);
			if (AndroidDialog.Shown == null) {
				Console.WriteLine("no dialog is open");
			} else {
				AndroidDialog.Shown.Answer(result);
			}
			break;
		case "wait": seconds = float.Parse(word[1]); break;
		case "quit": return;
		default: throw new FormatException();
		}
	} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
		Console.WriteLine("commands: play, pick N, drag P X Y, tap, spell, pop B, land B, next, back, close, escape, sound, rate, share, settings, answer YES|NO|RATED|REMIND|DECLINED, wait S, quit");
		continue;
	}
	if (running) {
		scene.Run(seconds);
		Console.WriteLine(scene.State());
	}
}

void Press(UIController.GAMESCREEN screen, Action button, bool shown = true) {
	// A button works only while its screen is active and the extra condition holds, so a hidden
	// button cannot be pressed.
	if (shown && scene.UI.ObjGameScreens[(int)screen].activeSelf) {
		button();
	} else {
		Console.WriteLine("that button is not shown");
	}
}

GameObject Bubble(int index) {
	return scene.Bubbles.bubblespool[index];
}
