// The objects that the game's missing scene would hold, wired as the inspector would. The start and the tests build
// the game with it, and play the host's part through it: frames, drags and the state line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PuzzleScene {
	public GameObject Root, PanelCollider;
	public UIController UI;
	public SoundController Sound;
	public GameController Game;
	public PopingBubble Bubbles;

	public PuzzleScene() {
		Root = new GameObject("Canvas", typeof(RectTransform));
		// All three screens are children of the canvas; only the home screen stays active, and
		// State lists whichever are active.
		GameObject home = Make("HOMESCREEN", Root, 0, 0), level = Make("LEVELSCREEN", Root, 0, 0), play = Make("PLAYSCREEN", Root, 0, 0);
		level.SetActive(false);
		play.SetActive(false);
		// The four controllers share one object. AddComponent runs each Awake at once, before any
		// field below is wired, while Start waits for the frame stepped at the end of this
		// constructor.
		GameObject main = Make("Main", Root, 0, 0, typeof(UIController), typeof(SoundController), typeof(GameController), typeof(PopingBubble));
		UI = main.GetComponent<UIController>();
		Sound = main.GetComponent<SoundController>();
		Game = main.GetComponent<GameController>();
		Bubbles = main.GetComponent<PopingBubble>();

		UI.ObjGameScreens = new[] { home, level, play };
		// The screen history starts with the home screen.
		UI.Lastscreen.Add(UIController.GAMESCREEN.HOMESCREEN);
		// Index 0 is the muted icon and 1 the unmuted one, so the icon starts out matching a
		// volume of 1.
		UI.sp_sound = new[] { new Sprite { name = "sound_off" }, new Sprite { name = "sound_on" } };
		UI.ImgSound = Make("ImgSound", home, 300, 500, typeof(Image)).GetComponent<Image>();
		UI.ImgSound.sprite = UI.sp_sound[1];
		UI.AndroidAppID = "com.example.animalpuzzle";
		UI.IosAppID = "1234567890";
		UI.AppName = "Animal Puzzle";

		Sound.as_sfx = main.AddComponent<AudioSource>();
		Sound.as_vocal = main.AddComponent<AudioSource>();
		Sound.clip_BtnClick = Clip("click", 0.2f);
		Sound.clipBreakObject = Clip("break", 0.5f);
		Sound.cliponplaceobjectsuccess = Clip("place_success", 0.5f);
		Sound.cliponplaceobjectfail = Clip("place_fail", 0.5f);
		Sound.cliponhighlightParts = Clip("highlight", 0.3f);
		Sound.clip_onobjectPlaceComplete = Clip("complete", 1);
		Sound.clip_onPopBubble = Clip("pop", 0.2f);
		Sound.objectvocals = new List<SoundController.ObjectsVocals> { new SoundController.ObjectsVocals { SpellVocals = new List<AudioClip>() } };

		GameController.ObjectsData animals = new GameController.ObjectsData();
		Game.objectdata.Add(animals);
		var pictures = new Dictionary<string, Vector3[]> {
			{ "Cat", new[] { new Vector3(-100, 50), new Vector3(100, 50) } },
			{ "Dog", new[] { new Vector3(-150, 0), new Vector3(0, 100), new Vector3(150, 0) } },
		};
		// Each picture becomes an inactive child of the play screen with one Image outline per
		// point, named like "Dog outline 2". Its voice clip and spelling are added at the same
		// index, so picture, voice and spelling stay aligned.
		foreach (var picture in pictures) {
			GameObject shown = Make(picture.Key, play, 0, 0);
			for (int i = 0; i < picture.Value.Length; i++) {
				Make(picture.Key + " outline " + (i + 1), shown, picture.Value[i].x, picture.Value[i].y, typeof(Image));
			}
			shown.SetActive(false);
			animals.Object.Add(shown);
			animals.ClipObject.Add(Clip(picture.Key + "_voice", 1.5f));
			Sound.objectvocals[0].SpellVocals.Add(Clip(picture.Key + "_spelling", 2));
		}
		// Three points at x -300, 0 and 300, y -300; the tests expect part N of the Dog to end up
		// on point N-1.
		Game.RandomPoints = new[] { -300, 0, 300 }.Select(x => Make("RandomPoint", play, x, -300).transform).ToList();
		Game.Btn_next = Make("Btn_next", play, 400, -400, typeof(Button));
		Game.Btn_next.SetActive(false);
		Game.txt_ObjectWrod = Make("txt_ObjectWrod", play, 600, 300, typeof(Text)).GetComponent<Text>();
		Game.PS_OnObjectComplete = Make("PS_OnObjectComplete", play, 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		Game.PS_OnPlacepartSucess = Make("PS_OnPlacepartSucess", play, 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		Game.HighlightGradian = new Gradient { colors = new[] { Color.white, new Color(1, 0.9f, 0.2f, 1), Color.white } };

		Bubbles.bubblespool = new List<GameObject>();
		for (int i = 0; i < 3; i++) {
			// Each pooled bubble carries a body, its reset script, an image child and a PS_Pop
			// particle child, and starts hidden.
			GameObject bubble = Make("Bubble " + i, play, 0, 0, typeof(Rigidbody2D), typeof(ResetPopingBubble));
			Make("Image", bubble, 0, 0, typeof(Image));
			Make("PS_Pop", bubble, 0, 0, typeof(ParticleSystem));
			bubble.SetActive(false);
			Bubbles.bubblespool.Add(bubble);
		}
		// A bare object used only as the other side of a "land" collision.
		PanelCollider = Make("PanelCollider", play, 0, -500);
		// One frame runs Start on every active behaviour after all the wiring above, so the game
		// starts on a complete scene.
		Time.Step(1 / 30f);
	}

	static GameObject Make(string name, GameObject parent, float x, float y, params Type[] components) {
		// RectTransform goes first so the constructor attaches it as components[0], which is what
		// the object's transform returns.
		GameObject made = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
		made.transform.SetParent(parent.transform, false);
		made.transform.localPosition = new Vector3(x, y);
		return made;
	}

	static AudioClip Clip(string name, float length) {
		return new AudioClip { name = name, length = length };
	}

	public void Run(float seconds) {
		// Frames are 1/30 s each, so 1 second gives 30 frames, 0.1 gives 3 and 0 gives none;
		// Math.Round(1/30f * 30) is 1.
		for (int frame = 0; frame < Math.Round(seconds * 30); frame++) {
			Time.Step(1 / 30f);
		}
	}

	/// <summary>
	/// The part's copy on the picture shown, where it lies now: on the picture, or on its outline once placed.
	/// </summary>
	public Transform Part(int part) {
		// An inactive picture has no parts to find, so after leaving the play screen every part is
		// null. Find searches depth first, so a part is found whether it still hangs under the
		// picture or under its outline.
		return Game.GetSelectedObj.gameObject.activeInHierarchy ? Find(Game.GetSelectedObj, "Part_" + part) : null;
	}

	static Transform Find(Transform root, string name) {
		for (int i = 0; i < root.childCount; i++) {
			Transform found = root.GetChild(i).name == name ? root.GetChild(i) : Find(root.GetChild(i), name);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Drags the part to the screen point as the event system would; false when no part there takes a drag.
	/// </summary>
	public bool Drag(int part, float x, float y) {
		Transform dragged = Part(part);
		// Without a CanvasGroup that blocks raycasts no drag would be delivered, so false is
		// returned and the handler is not called.
		if (dragged == null || !dragged.GetComponent<CanvasGroup>().blocksRaycasts) {
			return false;
		}
		DragHandler handler = dragged.GetComponent<DragHandler>();
		PointerEventData eventData = new PointerEventData();
		handler.OnBeginDrag(eventData);
		// The pointer moves between begin and drag, so OnDrag and OnEndDrag see the target point.
		// Camera.ScreenToWorldPoint returns that point unchanged here.
		Input.mousePosition = new Vector3(x, y);
		handler.OnDrag(eventData);
		handler.OnEndDrag(eventData);
		return true;
	}

	public string State() {
		string[] shown = UI.ObjGameScreens.Where(screen => screen.activeSelf).Select(screen => screen.name).ToArray();
		string state = "screen " + UI.CurrentScreen + " (shown: " + string.Join(", ", shown) + ")";
		if (Game.GetSelectedObj.gameObject.activeInHierarchy) {
			state += " | picture " + Game.GetSelectedObj.name;
			Transform part;
			// Parts are numbered from 1, and the listing stops at the first number with no part.
			for (int i = 1; (part = Part(i)) != null; i++) {
				DragHandler handler = part.GetComponent<DragHandler>();
				state += " | " + part.name + " " + part.position + " outline " + handler.Target.position + (handler.isDropped ? " placed" : "");
			}
			state += " | word \"" + Game.txt_ObjectWrod.text + "\" at x " + Game.txt_ObjectWrod.transform.position.x + " | next " + (Game.Btn_next.activeSelf ? "shown" : "hidden") + " | bubbles " + PopingBubble.ActiveBubbleCount;
		}
		// Sound reads as on only at a volume of exactly 1.
		return state + " | sound " + (AudioListener.volume == 1 ? "on" : "off") + ", icon " + UI.ImgSound.sprite.name;
	}
}
