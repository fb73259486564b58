/*
 * Plays audio through two sources. as_sfx fires one-shot effects that may overlap. as_vocal holds
 * a single clip and is started only when idle, so a new request during playback does not restart
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour {

	public static SoundController Instance;


	[System.Serializable]
	public class ObjectsVocals{

		public List<AudioClip> SpellVocals;

	}
	/// <summary>
	/// Play_ObjectSpellVocal reads only entry 0 and indexes it by SelectedObject, so that list must
	/// be at least as long as any category's objects.
	/// </summary>
	public List<ObjectsVocals> objectvocals;

	public AudioSource as_sfx,as_vocal;
	public AudioClip clip_BtnClick,
	clipBreakObject,
	cliponplaceobjectsuccess,cliponplaceobjectfail,cliponhighlightParts,
	clip_onobjectPlaceComplete,clip_onPopBubble;
	void Awake(){
		
		Instance = this;
	}
	// Use this for initialization
	void Start () {
		
	}
	//Voices
	public void Play_ButtonSound(){
		as_sfx.PlayOneShot (clip_BtnClick);
	}
	public void PlayObjectSound(AudioClip clip){
		as_vocal.clip = clip;
		// A tap during playback changes the assigned clip but does not call Play again.
		if (!as_vocal.isPlaying) {
			as_vocal.Play ();
		}
	}
	public void Play_ObjectSpellVocal(){
		as_vocal.clip = objectvocals[0].SpellVocals[GameController.SelectedObject];
		if (!as_vocal.isPlaying) {
			as_vocal.Play ();
		}
	}
	public void Play_BreakObject(){
		as_sfx.PlayOneShot (clipBreakObject);
	}
	public void Play_onobjectplacesuccess(){
		as_sfx.PlayOneShot (cliponplaceobjectsuccess);
	}
	public void Play_onobjectplacefail(){
		as_sfx.PlayOneShot (cliponplaceobjectfail);
	}
	public void Play_onobjectHighlight(){
		as_sfx.PlayOneShot (cliponhighlightParts);
	}
	public void Play_onObjectsPlacedCompleted(){
		as_sfx.PlayOneShot (clip_onobjectPlaceComplete);
	}
	public void Play_onpopbubble(){
		as_sfx.PlayOneShot (clip_onPopBubble);
	}

}
