/*
 * Runs the game under xUnit with a fresh PuzzleScene per test, and redirects Console to a buffer
 * so assertions can read the printed lines for sounds, particles, ads, dialogs and URLs. Pick and
 * PlaceAll act as the player, Run steps frames, and Printed drains the buffer so each check sees
 * only output since the last call. The console, the frame clock, AudioListener.volume,
 * PopingBubble.ActiveBubbleCount and AndroidDialog.Shown are static and shared, so tests run one
 * at a time. Dispose destroys the scene root so its behaviours stop receiving frames.
 */
using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UIController.GAMESCREEN;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable {
	PuzzleScene scene;
	StringWriter output = new StringWriter();
	TextWriter console = Console.Out;

	public GameTests() {
		// Cleared so that the check in StartShowsHomeWithAdsAndPlacementHandler can pass only if
		// this scene's start sets it again.
		GameController.PlacePartDoneAction = null;
		Console.SetOut(output);
		scene = new PuzzleScene();
	}

	public void Dispose() {
		Console.SetOut(console);
		// Destroy detaches the root and unregisters its behaviours and their coroutines, so a
		// later test's frames do not drive this scene.
		UnityEngine.Object.Destroy(scene.Root);
	}

	string Printed() {
		string printed = output.ToString();
		output.GetStringBuilder().Clear();
		return printed;
	}

	int Count(string printed, string line) {
		// Trim drops the \r of Windows line ends, so only whole matching lines count.
		return printed.Split('\n').Count(printedLine => printedLine.Trim() == line);
	}

	void Pick(int picture) {
		scene.UI.Btn_Play();
		scene.UI.Btn_SelectAnimal(picture);
		// A second of frames lets the picture break onto its points before the test looks.
		scene.Run(1);
	}

	void PlaceAll(float seconds) {
		for (int part = 1; scene.Part(part) != null; part++) {
			// Dropping a part on its own outline puts it at distance 0, within reach.
			Vector3 outline = scene.Part(part).GetComponent<DragHandler>().Target.position;
			scene.Drag(part, outline.x, outline.y);
		}
		scene.Run(seconds);
	}

	bool Shown(UIController.GAMESCREEN screen) {
		return scene.UI.ObjGameScreens[(int)screen].activeSelf;
	}

	[Fact]
	public void StartShowsHomeWithAdsAndPlacementHandler() {
		Assert.Contains("ads: initialised", Printed());
		Assert.True(Shown(HOMESCREEN) && !Shown(LEVELSCREEN) && !Shown(PLAYSCREEN));
		Assert.NotNull(GameController.PlacePartDoneAction);
	}

	[Fact]
	public void PlayShowsLevelScreenWithClick() {
		// Drains what construction printed, so the click counted is the play button's.
		Printed();
		scene.UI.Btn_Play();
		Assert.True(Shown(LEVELSCREEN) && !Shown(HOMESCREEN));
		Assert.Equal(1, Count(Printed(), "sound: click"));
	}

	[Fact]
	public void PickingBreaksThePictureOntoRandomPoints() {
		Pick(1);
		Assert.True(Shown(PLAYSCREEN) && scene.Game.GetSelectedObj.gameObject.activeSelf);
		Assert.Equal("Dog", scene.Game.GetSelectedObj.name);
		for (int part = 1; part <= 3; part++) {
			// The test expects part N on random point N-1 and every outline to start fully
			// transparent; the Dog has no part 4.
			Assert.Equal(scene.Game.RandomPoints[part - 1].position, scene.Part(part).position);
			Assert.Equal(0, scene.Part(part).GetComponent<DragHandler>().Target.GetComponent<Image>().color.a);
		}
		Assert.Null(scene.Part(4));
		Assert.Contains("sound: break", Printed());
	}

	[Fact]
	public void PartSnapsWithinReachAndSpringsBackOtherwise() {
		Pick(0);
		Transform part = scene.Part(1), outline = part.GetComponent<DragHandler>().Target;
		Printed();
		// 0.71 units off misses and springs back over the next second, while 0.69 snaps at once
		// with no frame run, so the reach lies between the two.
		scene.Drag(1, outline.position.x + 0.71f, outline.position.y);
		scene.Run(1);
		Assert.Equal(scene.Game.RandomPoints[0].position, part.position);
		Assert.Equal(1, Count(Printed(), "sound: place_fail"));

		scene.Drag(1, outline.position.x + 0.69f, outline.position.y);
		Assert.Same(outline, part.parent);
		Assert.Equal(outline.position, part.position);
		Assert.Contains("particles: PS_OnPlacepartSucess\nsound: place_success", Printed().Replace("\r", ""));
		// A placed part refuses further drags.
		Assert.False(scene.Drag(1, 0, 0));
	}

	[Fact]
	public void FinishingHighlightsShowsWordNextBubblesAndVoice() {
		Pick(1);
		PlaceAll(0.1f);
		// 0.1 s after the last drop, next is not yet shown. Three seconds more bring one highlight
		// sound per Dog part, the voice, the word sliding to x 0, next and all three bubbles, with
		// part scale and colour back at rest.
		Assert.False(scene.Game.Btn_next.activeSelf);
		scene.Run(3);
		string printed = Printed();
		Assert.Equal(3, Count(printed, "sound: highlight"));
		Assert.Contains("particles: PS_OnObjectComplete", printed);
		Assert.Contains("sound: complete", printed);
		Assert.Contains("sound: Dog_voice", printed);
		Assert.Equal("Dog", scene.Game.txt_ObjectWrod.text);
		Assert.Equal(0, scene.Game.txt_ObjectWrod.transform.position.x);
		Assert.True(scene.Game.Btn_next.activeSelf);
		Assert.Equal(3, PopingBubble.ActiveBubbleCount);
		Assert.True(scene.Bubbles.bubblespool.All(bubble => bubble.activeSelf));
		Assert.Equal(Vector3.one, scene.Part(1).localScale);
		Assert.Equal(Color.white, scene.Part(3).GetComponent<Image>().color);
	}

	[Fact]
	public void TapPlaysVoiceOnlyWhenFinishedAndNotOverItself() {
		Pick(0);
		Printed();
		// Before the picture is finished a tap plays nothing. During the 1.5 s voice a tap adds
		// nothing, and two seconds later a tap plays it again.
		scene.Game.Btn_PlayObjectVoice();
		Assert.DoesNotContain("sound: Cat_voice", Printed());
		PlaceAll(1.3f);
		Assert.Equal(1, Count(Printed(), "sound: Cat_voice"));
		scene.Game.Btn_PlayObjectVoice();
		Assert.DoesNotContain("sound: Cat_voice", Printed());
		scene.Run(2);
		scene.Game.Btn_PlayObjectVoice();
		Assert.Equal(1, Count(Printed(), "sound: Cat_voice"));
	}

	[Fact]
	public void SpellPlaysTheSpellingOfThePictureShown() {
		Pick(1);
		scene.Sound.Play_ObjectSpellVocal();
		Assert.Contains("sound: Dog_spelling", Printed());
	}

	[Fact]
	public void BubblesCountDownOnceEachAndNextPunchesAtTheLast() {
		Pick(0);
		PlaceAll(0);
		// Steps single frames until the first bubble appears, so it is popped as soon as it
		// exists.
		while (!scene.Bubbles.bubblespool[0].activeSelf) {
			scene.Run(1 / 30f);
		}
		scene.Bubbles.bubblespool[0].SendMessage("OnMouseDown");
		Assert.Equal(2, PopingBubble.ActiveBubbleCount);
		scene.Run(1);
		Assert.Contains("sound: pop", Printed());
		// A popped bubble counts once: a second click and a landing on the panel leave the count
		// at 2 and play no pop.
		scene.Bubbles.bubblespool[0].SendMessage("OnMouseDown");
		scene.Bubbles.bubblespool[0].SendMessage("OnCollisionEnter2D", new Collision2D(scene.PanelCollider));
		Assert.False(scene.Bubbles.bubblespool[0].activeSelf);
		Assert.Equal(2, PopingBubble.ActiveBubbleCount);
		Assert.DoesNotContain("sound: pop", Printed());
		// A landing counts a bubble down like a pop does. Only the last one, reaching 0, starts a
		// tween on the next button.
		scene.Bubbles.bubblespool[1].SendMessage("OnCollisionEnter2D", new Collision2D(scene.PanelCollider));
		Assert.False(DOTween.IsTweening(scene.Game.Btn_next.transform));
		scene.Bubbles.bubblespool[2].SendMessage("OnMouseDown");
		Assert.Equal(0, PopingBubble.ActiveBubbleCount);
		Assert.True(DOTween.IsTweening(scene.Game.Btn_next.transform));
	}

	[Fact]
	public void NextWrapsAndShowsInterstitialOnEveryFourth() {
		Pick(1);
		Printed();
		// With two pictures, next from the Dog wraps to the Cat and hides the Dog. The fourth
		// press shows one interstitial and brings the Dog back with its parts rebuilt.
		scene.Game.BtnNext();
		Assert.Equal("Cat", scene.Game.GetSelectedObj.name);
		Assert.False(scene.Game.objectdata[0].Object[1].activeSelf);
		scene.Game.BtnNext();
		scene.Game.BtnNext();
		Assert.DoesNotContain("ads: interstitial shown", Printed());
		scene.Game.BtnNext();
		Assert.Equal(1, Count(Printed(), "ads: interstitial shown"));
		Assert.Equal("Dog", scene.Game.GetSelectedObj.name);
		Assert.NotNull(scene.Part(3));
	}

	[Fact]
	public void BackFromPlayClearsPictureAndStopsHighlight() {
		Pick(1);
		PlaceAll(0.2f);
		Transform outline = scene.Part(1).parent;
		// Leaving 0.2 s after the last drop, then running three seconds, checks that the finish
		// never arrives. There is no complete sound, the outline is empty and white again, next is
		// hidden and there are no bubbles, while an interstitial is shown.
		scene.Game.Btn_backPlayScreen();
		scene.Run(3);
		Assert.True(Shown(LEVELSCREEN) && !Shown(PLAYSCREEN));
		Assert.Equal(0, outline.childCount);
		Assert.Equal(Color.white, outline.GetComponent<Image>().color);
		Assert.False(scene.Game.Btn_next.activeSelf);
		Assert.Equal(0, PopingBubble.ActiveBubbleCount);
		Assert.DoesNotContain(scene.Bubbles.bubblespool, bubble => bubble.activeSelf);
		string printed = Printed();
		Assert.Contains("ads: interstitial shown", printed);
		Assert.DoesNotContain("sound: complete", printed);
	}

	[Fact]
	public void BackFromLevelPromptsRateOnEveryFifthUntilRated() {
		scene.UI.Btn_Play();
		// The rate popup appears only on the fifth back, and once answered RATED, ten more backs
		// show none.
		for (int back = 1; back <= 5; back++) {
			Assert.Null(AndroidDialog.Shown);
			scene.UI.Btn_BackLevelScreen();
		}
		Assert.True(Shown(HOMESCREEN) && !Shown(LEVELSCREEN));
		Assert.IsType<AndroidRateUsPopUp>(AndroidDialog.Shown);
		AndroidDialog.Shown.Answer(AndroidDialogResult.RATED);
		for (int back = 1; back <= 10; back++) {
			scene.UI.Btn_BackLevelScreen();
		}
		Assert.Null(AndroidDialog.Shown);
	}

	[Fact]
	public void SoundMutesAndUnmutesWithIcon() {
		scene.UI.Btn_Sound();
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("sound_off", scene.UI.ImgSound.sprite.name);
		scene.UI.Btn_Sound();
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("sound_on", scene.UI.ImgSound.sprite.name);
	}

	[Fact]
	public void RateAndShareUseTheStoreLinkOfThePlatform() {
		scene.UI.Btn_Rate();
		scene.UI.Btn_Share();
		string printed = Printed();
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.example.animalpuzzle", printed);
		Assert.Contains("share: Animal Puzzle: build your child`s logic skills and help them recognize shapes and patterns with Animal Puzzle\n Download Now:https://play.google.com/store/apps/details?id=com.example.animalpuzzle", printed.Replace("\r", ""));
		Application.platform = RuntimePlatform.IPhonePlayer;
		// RateURI follows the platform at the moment it is read, and a platform other than Android
		// or iPhone gives an empty string. The platform is set back at the end because it is
		// static.
		Assert.Equal("http://itunes.apple.com/app/id1234567890", scene.UI.RateURI);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.Equal("", scene.UI.RateURI);
		Application.platform = RuntimePlatform.Android;
	}

	[Fact]
	public void BackKeyOnHomeAsksToExitAndIsIgnoredElsewhere() {
		// The key lasts one frame. On home it opens the exit dialog and NO does not quit; on the
		// level screen no dialog opens; back on home, YES quits.
		Input.keyUp = KeyCode.Escape;
		scene.Run(1);
		AndroidDialog.Shown.Answer(AndroidDialogResult.NO);
		Assert.DoesNotContain("quit", Printed());
		scene.UI.Btn_Play();
		Input.keyUp = KeyCode.Escape;
		scene.Run(1);
		Assert.Null(AndroidDialog.Shown);
		scene.UI.Btn_BackLevelScreen();
		Input.keyUp = KeyCode.Escape;
		scene.Run(1);
		AndroidDialog.Shown.Answer(AndroidDialogResult.YES);
		Assert.Contains("quit", Printed());
	}

	[Fact]
	public void SettingsClicksAndCloseStepsBackInAHistoryOfFive() {
		scene.UI.Btn_Setting();
		Assert.Contains("sound: click", Printed());
		// Six changes cycle home, level and play twice. The history keeps the five newest, newest
		// first, and closing the last hides play and leaves level current.
		for (int screen = 0; screen < 6; screen++) {
			scene.UI.ChangeScreen((UIController.GAMESCREEN)(screen % 3));
		}
		Assert.Equal(new[] { PLAYSCREEN, LEVELSCREEN, HOMESCREEN, PLAYSCREEN, LEVELSCREEN }, scene.UI.Lastscreen);
		scene.UI.DisableLastScreen();
		Assert.False(Shown(PLAYSCREEN));
		Assert.Equal(LEVELSCREEN, scene.UI.CurrentScreen);
	}
}
