/*
 * Switches between screen objects that are ordered in ObjGameScreens to match the GAMESCREEN
 * values. Lastscreen keeps at most 5 recent screens, newest first. The class also handles the main
 * buttons, the sound toggle and sharing. Escape on the home screen opens an exit dialog, and every
 * 5th return to home may open a rate prompt until the player rates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour {

	public static UIController Instance;
	public GameObject[] ObjGameScreens;
	public GAMESCREEN CurrentScreen;
	public List<Button> testEditor;

	public Image ImgSound;
	public Sprite[] sp_sound;

	AndroidDialog dialog;

	AndroidRateUsPopUp ratepopup;

	public string AndroidAppID;
	public string IosAppID;

	public string AppName;

	public enum GAMESCREEN{
		HOMESCREEN ,
		LEVELSCREEN,
		PLAYSCREEN	
	}
	public List<GAMESCREEN> Lastscreen = new List<GAMESCREEN>();
	void Awake(){
		Instance = this;
	}
	// Use this for initialization
	void Start () {
		UM_AdManager.Init();
	}

	#region Button Functions
	/// <summary>
	/// Hides the screen at the front of the history, shows the new one and pushes it to the front.
	/// Example: from HOME, going to LEVEL hides HOME and leaves [LEVEL, HOME]. Passing false keeps
	/// the previous screen visible underneath.
	/// </summary>
	public void ChangeScreen(GAMESCREEN _Screen,bool isDisableLastScreen = true){
		int i = (int)_Screen;
		CurrentScreen = _Screen;
	if (isDisableLastScreen) {
			if (Lastscreen.Count > 0) { 
				ObjGameScreens[(int)Lastscreen[0]].SetActive(false);
			}
		}
		ObjGameScreens [i].SetActive (true);
		Lastscreen.Insert (0, CurrentScreen);
		// A 6th entry drops the oldest.
		if (Lastscreen.Count > 5) {
			Lastscreen.RemoveAt (Lastscreen.Count-1);
		}
	}

	public void DisableLastScreen(){
		if (Lastscreen.Count > 0) {
			ObjGameScreens [(int)Lastscreen.FirstOrDefault ()].SetActive (false);
			Lastscreen.RemoveAt (0);
			// Once the history is empty, FirstOrDefault yields HOMESCREEN, the enum's zero value.
			CurrentScreen = Lastscreen.FirstOrDefault();
		}
	}
	public void Btn_Play(){
		ChangeScreen (GAMESCREEN.LEVELSCREEN);
		SoundController.Instance.Play_ButtonSound ();
	}
	public void Btn_Rate(){
		SoundController.Instance.Play_ButtonSound ();
		Application.OpenURL (RateURI);
	}

	public void Btn_Sound(){
		SoundController.Instance.Play_ButtonSound ();
		// Only an exact volume of 1 mutes; any other value switches to 1. sp_sound[0] is the muted
		// icon.
		if (AudioListener.volume == 1) {
			AudioListener.volume = 0;
			ImgSound.sprite = sp_sound [0];
		} else {
			AudioListener.volume = 1;
			ImgSound.sprite = sp_sound [1];
		}
	}
	public void Btn_Setting(){
		SoundController.Instance.Play_ButtonSound ();
	}
	public void Btn_Share(){
		SoundController.Instance.Play_ButtonSound ();
		UM_ShareUtility.ShareMedia (AppName, "build your child`s logic skills and help them recognize shapes and patterns with " + AppName+"\n Download Now:"+RateURI);

	}
	public void Btn_SelectAnimal(int objId){
		SoundController.Instance.Play_ButtonSound ();
		// Must be set before LoadSelectedObject, because GetSelectedObj reads it.
		GameController.SelectedObject = objId;
		GameController.Instance.LoadSelectedObject ();
		ChangeScreen (GAMESCREEN.PLAYSCREEN, true);
	}
	public void Btn_BackLevelScreen(){
		SoundController.Instance.Play_ButtonSound ();
		ChangeScreen (GAMESCREEN.HOMESCREEN, true);
		showRatepopup ();
	}
	#endregion

	#region Android Backbutton
	/// <summary>
	/// Builds the store page address from the trimmed app ID for Android or iOS. On any other
	/// platform, including the editor, it returns an empty string.
	/// </summary>
	public string RateURI{
		get{
			string value = string.Empty;
			switch(Application.platform){
			case RuntimePlatform.Android:
				value = "https://play.google.com/store/apps/details?id="+AndroidAppID.Trim();
				break;
			case RuntimePlatform.IPhonePlayer:
				value = "http://itunes.apple.com/app/id"+IosAppID.Trim();
				break;
			}
			return value;
		}
	}
	// Update is called once per frame
	public void Update () {
		// Only the home screen reacts to Escape; other screens ignore it.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			switch (CurrentScreen) {
			case GAMESCREEN.HOMESCREEN:
				ShowExitPopup ();
				break;
			}
		}
		
	}

	void ShowExitPopup(){
		dialog = AndroidDialog.Create("Exit "+AppName, "you want to exit?");
		dialog.ActionComplete += OnDialogClose;

	}
	private void OnDialogClose(AndroidDialogResult result) {
		switch(result) {
		case AndroidDialogResult.YES:
			Debug.Log ("Yes button pressed");
			Application.Quit ();
			break;
		case AndroidDialogResult.NO:
			Debug.Log ("No button pressed");
			break;
		}
		// Unsubscribes after the result so this handler runs once per dialog.
		dialog.ActionComplete -= OnDialogClose;
	}

	#endregion


	public void showRatepopup(){
		if (PlayerPrefs.GetInt ("israted", 0) == 1) {
			return;
		}
		int counter = PlayerPrefs.GetInt ("ratecounter", 0);
		counter++;
		PlayerPrefs.SetInt ("ratecounter", counter);
		// Returns 1 to 4 only store the count; the 5th shows the prompt and resets it to 0.
		if (counter % 5 == 0) {
			counter = 0;
			PlayerPrefs.SetInt ("ratecounter", counter);
			ratepopup = AndroidRateUsPopUp.Create (AppName, "If you Love our Game,Please take a Moment to Rate us..!", RateURI);
			ratepopup.ActionComplete += OnRateDialogClose;
		}

	}
	private void OnRateDialogClose(AndroidDialogResult result) {
		switch(result) {
		case AndroidDialogResult.RATED:
			Debug.Log ("RATED button pressed");
			// Only RATED sets the flag that stops all later prompts; REMIND and DECLINED leave the
			// counter cycling.
			PlayerPrefs.SetInt ("israted", 1);
			break;
		case AndroidDialogResult.REMIND:
			Debug.Log ("REMIND button pressed");
			break;
		case AndroidDialogResult.DECLINED:
			Debug.Log ("DECLINED button pressed");
			break;
		}
		ratepopup.ActionComplete -= OnRateDialogClose;
	}
		
	
}
