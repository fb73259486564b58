// Stand-ins for the mobile plugin's ads, share sheet and native dialogs, which need a phone: each prints what it would
// show. A dialog stays open until the host answers it.
using System;
using UnityEngine;

public static class UM_AdManager {
	public static void Init() {
		Debug.Log("ads: initialised");
	}

	public static void ShowInterstitialAd() {
		Debug.Log("ads: interstitial shown");
	}
}

public static class UM_ShareUtility {
	public static void ShareMedia(string caption, string message) {
		Debug.Log("share: " + caption + ": " + message);
	}
}

public enum AndroidDialogResult { YES, NO, RATED, REMIND, DECLINED }

public class AndroidDialog {
	public static AndroidDialog Shown;
	public event Action<AndroidDialogResult> ActionComplete;

	public static AndroidDialog Create(string title, string message) {
		return Show(new AndroidDialog(), title + ": " + message);
	}

	protected static T Show<T>(T dialog, string text) where T : AndroidDialog {
		Debug.Log("dialog: " + text);
		Shown = dialog;
		return dialog;
	}

	public void Answer(AndroidDialogResult result) {
		Shown = null;
		ActionComplete?.Invoke(result);
	}
}

public class AndroidRateUsPopUp : AndroidDialog {
	public static AndroidRateUsPopUp Create(string title, string message, string url) {
		return Show(new AndroidRateUsPopUp(), title + ": " + message + " " + url);
	}
}
