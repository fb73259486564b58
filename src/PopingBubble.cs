/*
 * Shows a pool of celebration bubbles one after another, 0.1 s apart, each at a random local
 * position with random drag. ActiveBubbleCount starts at the pool size, and ResetPopingBubbles
 * stops spawning, hides every bubble and zeroes the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopingBubble : MonoBehaviour {
	public List<GameObject> bubblespool;

	public static PopingBubble Instance;
	public static int ActiveBubbleCount;
	void Awake(){
		Instance = this;
	}

	public static void SpawnPopingBubbles(){
		Instance.StartCoroutine (Instance.SpawnBubbles ());
	}
	public IEnumerator SpawnBubbles(){
		float randomx = Random.Range (-370f, 370f);
		float randomy = Random.Range (320f, 500f);
		Vector3 spawnpos = new Vector3 (randomx, randomy, 0);
		// Set to the full pool size before any bubble appears, so pops and panel hits count down
		// from there.
		ActiveBubbleCount = bubblespool.Count;
		for (int i = 0; i < bubblespool.Count; i++) {
			randomx = Random.Range (-370f, 370f);
			randomy = Random.Range (320f, 500f);
			spawnpos = new Vector3 (randomx, randomy, 0);
			bubblespool [i].GetComponent<Rigidbody2D> ().drag = Random.Range (0.2f, 0.8f);
			bubblespool [i].transform.localPosition = spawnpos;
			// Child 0 is the unpopped marker that the tap and panel-collision handlers check
			// before decrementing the count.
			bubblespool [i].transform.GetChild (0).gameObject.SetActive (true);
			bubblespool [i].SetActive (true);
			yield return new WaitForSeconds (0.1f);
		}
	}
	public void ResetPopingBubbles(){
		StopAllCoroutines ();
		foreach (GameObject BubbleObj in bubblespool) {
			BubbleObj.SetActive (false);
		}
		ActiveBubbleCount = 0;
	}

}
