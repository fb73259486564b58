/*
 * Runs a drag-and-drop puzzle for the currently selected object. LoadSelectedObject clones each
 * child of that object into a draggable copy, tweens the copy to a point from RandomPoints, and
 * makes the original slot transparent as its drop target. Each time PlacePartDoneAction is invoked
 * with a placed count, OnPlacedPartSuccess compares that count with the number of copies. When
 * they match, HighlightParts plays the completion sequence. Instance must be set in Awake before
 * other scripts call it, and SelectedObject must be set before LoadSelectedObject runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class GameController : MonoBehaviour {

	public static GameController Instance;

	public List<Transform> RandomPoints;

	public static int PlacedPartCount;             //How many parts are placed 
	/// <summary>
	/// Start subscribes OnPlacedPartSuccess. The int passed in is compared against Dragparts.Count,
	/// so it must be the running total rather than a single step.
	/// </summary>
	public static Action<int> PlacePartDoneAction; //return total no of objects placed

	public GameObject Btn_next;
	[Serializable]
	public class ObjectsData{
		public List<GameObject> Object = new List<GameObject>();
		public List<AudioClip> ClipObject = new List<AudioClip>();
	}

	public enum Categories{
		Animals,
		Food,
	}
	/// <summary>
	/// Indexed first by (int)SelectedCategory and then by SelectedObject. Object[n] and
	/// ClipObject[n] must describe the same item.
	/// </summary>
	public List<ObjectsData> objectdata = new List<ObjectsData>();

	static public int SelectedObject;
	public bool isAllObjectPlaced;

	private List<Transform> Oreginalparts = new List<Transform>();
	private List<Transform> Dragparts = new List<Transform>();

	public Categories SelectedCategory;
	public Text txt_ObjectWrod;

	public ParticleSystem PS_OnObjectComplete,PS_OnPlacepartSucess;
	public Gradient HighlightGradian;

	private int AdsFrequency;
	private bool pingpong;

	void Awake(){
		Instance = this;
		SelectedCategory = Categories.Animals;
		Input.multiTouchEnabled = false;
		AdsFrequency = 0;
	}
	// Use this for initialization
	void Start () {
		PlacePartDoneAction += OnPlacedPartSuccess;
	}
	//Initialize all parts of objects
	void InitObject(Transform ParentObject){

		// Destroys the previous copies and restores the old slots first; without this the lists
		// would keep growing across objects.
		ResetCurrentObject ();

		for (int i = 0; i < ParentObject.childCount; i++) {
			Oreginalparts.Add (ParentObject.GetChild (i));
		}
		for (int i = 0; i < Oreginalparts.Count; i++) {
			
			// Passing true for worldPositionStays puts each copy exactly over its original before
			// it is tweened away.
			Transform objDragParts = Instantiate (Oreginalparts [i],Oreginalparts [i].parent,true);

			//set original object transparent
			Oreginalparts [i].GetComponent<Image> ().color = new Color (0, 0, 0, 0);
			objDragParts.name = "Part_" + (i + 1);
			objDragParts.gameObject.AddComponent<DragHandler> ();
			objDragParts.gameObject.AddComponent<CanvasGroup> ();
			Dragparts.Add (objDragParts);

		}
		//set initial position of drag parts
		for (int i = 0; i < Dragparts.Count; i++) {
			// RandomPoints must hold at least as many entries as the object has children, or this
			// index throws.
			Dragparts [i].DOMove (RandomPoints[i].position, 0.5f);
			Dragparts [i].GetComponent<DragHandler> ().setStartPosition = RandomPoints[i].position;
			Dragparts [i].GetComponent<DragHandler> ().Target = Oreginalparts [i];
		}
		SoundController.Instance.Play_BreakObject ();
		PlacedPartCount = 0;
		isAllObjectPlaced = false;
	}
	IEnumerator HighlightParts(){

		string word = GetSelectedObj.name;
		// Resets the word to anchored x 600, then slides it to world x 0 while the letters type in
		// over 0.5 s.
		txt_ObjectWrod.rectTransform.anchoredPosition3D = new Vector3 (600, txt_ObjectWrod.rectTransform.anchoredPosition3D.y, txt_ObjectWrod.rectTransform.anchoredPosition3D.z);
		txt_ObjectWrod.transform.DOMoveX (0, 0.5f);
		txt_ObjectWrod.DOText (word, 0.5f);
	
		//for Highlight parts of Objects
		foreach (Transform _dragparts in Dragparts) {
			
			_dragparts.DOPunchScale (Vector3.one * 0.3f, 0.7f, 1);
			SoundController.Instance.Play_onobjectHighlight ();
			_dragparts.GetComponent<Image> ().DOGradientColor (HighlightGradian,0.5f);
			
			// Each part takes 0.6 s in total, so a 5-part object reaches the completion effects
			// after about 3 s.
			yield return new WaitForSeconds (0.5f);
			_dragparts.GetComponent<Image> ().DOColor (Color.white, 0.2f);

			yield return new WaitForSeconds (0.1f);
		}

		PS_OnObjectComplete.Play ();                                  //play only when all objects placed successfully
		SoundController.Instance.Play_onObjectsPlacedCompleted ();
		Btn_next.transform.DOPunchScale (Vector3.one * 0.5f, 0.3f, 3, 1);
		Btn_next.SetActive (true);
		// Set before Btn_PlayObjectVoice below, whose guard needs it to be true.
		isAllObjectPlaced = true;
		PopingBubble.SpawnPopingBubbles ();
		pingpong = false;
		Btn_PlayObjectVoice ();
	}

	void ResetCurrentObject(){

		foreach (Transform DragObj in Dragparts) {
			Destroy (DragObj.gameObject);
		}
		Dragparts.Clear ();

		foreach (Transform OreginalObj in Oreginalparts) {
			OreginalObj.GetComponent<Image> ().color = Color.white; //set color back to normal object
		}
		Oreginalparts.Clear ();

		Btn_next.SetActive (false);
	}

	public void LoadSelectedObject(){

		GetSelectedObj.gameObject.SetActive (true);

		InitObject (GetSelectedObj);
	}
	//Buttons
	public void BtnNext(){
		SoundController.Instance.Play_ButtonSound ();
		GetSelectedObj.gameObject.SetActive (false);
		txt_ObjectWrod.transform.DOLocalMoveX (-700, 1);
		PopingBubble.Instance.ResetPopingBubbles ();
		// Wraps around: with 5 objects, index 4 goes back to 0.
		if (SelectedObject < objectdata [(int)SelectedCategory].Object.Count - 1) {
			SelectedObject++;
		} else {
			SelectedObject = 0;
		}
		LoadSelectedObject ();
		//Show interstrittial ads per 4 Action
		AdsFrequency++;
		// The ad shows on every 4th press; counts 1 to 3 only increment.
		if (AdsFrequency == 4) {
			AdsFrequency = 0;
			UM_AdManager.ShowInterstitialAd ();
		}

	}
	public void Btn_backPlayScreen(){
		SoundController.Instance.Play_ButtonSound ();
		GetSelectedObj.gameObject.SetActive (false);
		ResetCurrentObject ();
		// Stops a highlight sequence that is still running, so it cannot reveal the next button
		// after leaving the screen.
		StopAllCoroutines ();
		Btn_next.SetActive (false);
		txt_ObjectWrod.rectTransform.anchoredPosition3D = new Vector3 (600, txt_ObjectWrod.rectTransform.anchoredPosition3D.y, txt_ObjectWrod.rectTransform.anchoredPosition3D.z);
		UIController.Instance.ChangeScreen (UIController.GAMESCREEN.LEVELSCREEN);
		PopingBubble.Instance.ResetPopingBubbles ();
		UM_AdManager.ShowInterstitialAd ();
	}

	public Transform GetSelectedObj{
		// Throws if SelectedObject is outside the current category's object list.
		get{return objectdata[(int)SelectedCategory].Object[SelectedObject].transform;}
	}
	//Play Objects vocal by click on object
	public void Btn_PlayObjectVoice(){
		if (isAllObjectPlaced) {
			
			// Skips the punch while one is still running, so rapid taps don't stack scale tweens.
			if (!DOTween.IsTweening (GetSelectedObj)) {
				GetSelectedObj.DOPunchScale (Vector3.one * 0.2f, 0.3f, 2, 1f);
			}
			pingpong = false;
			SoundController.Instance.PlayObjectSound (objectdata[(int)SelectedCategory].ClipObject[SelectedObject]);
	}
	}

	void OnPlacedPartSuccess (int count){

		SoundController.Instance.Play_onobjectplacesuccess ();

		//when all part of objects is placed
		if (count == Dragparts.Count) {
			Debug.Log ("Successfully Completed Objects.");
			StartCoroutine (HighlightParts ());

		}


	}
}
