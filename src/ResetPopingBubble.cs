using UnityEngine;
using DG.Tweening;
public class ResetPopingBubble : MonoBehaviour {

	// Use this for initialization
	void Start () {



	}
	void OnMouseDown(){

		// Child 0 is the bubble image; when it is inactive the bubble is already popped, so a
		// second tap does nothing.
		if (transform.GetChild (0).gameObject.activeSelf) {
			gameObject.GetComponent<Rigidbody2D> ().angularVelocity = Random.Range (-150, 150);
			// Zero drag lets the popped bubble fall freely until it hits PanelCollider.
			gameObject.GetComponent<Rigidbody2D> ().drag = 0;
			transform.GetChild (0).gameObject.SetActive (false);
			SoundController.Instance.Play_onpopbubble ();
			transform.GetChild (1).GetComponent<ParticleSystem> ().Play ();
			PopingBubble.ActiveBubbleCount--;
			if (PopingBubble.ActiveBubbleCount == 0) {
				GameController.Instance.Btn_next.transform.DOPunchScale (Vector3.one * 0.5f, 0.3f, 3, 1);
			}
		}

	}


	/// <summary>
	/// A bubble reaching the panel leaves; it is counted down here only when it was not popped.
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.name == "PanelCollider") {
			gameObject.SetActive (false);
			if (transform.GetChild (0).gameObject.activeSelf) {
				PopingBubble.ActiveBubbleCount--;
				if (PopingBubble.ActiveBubbleCount == 0) {
					GameController.Instance.Btn_next.transform.DOPunchScale (Vector3.one * 0.5f, 0.3f, 3, 1);
				}
			}
		}
	}
}
