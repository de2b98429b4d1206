/*
 * Fades a child loading overlay in and out in response to the show-loading and hide-loading
 * events. The fades use unscaled time, so each takes about one second even when the time scale is
 * slowed or paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour {

	private CanvasGroup loadingPanel;

	void Awake () {
        // Requires a direct child named Loading that holds a CanvasGroup.
        loadingPanel = this.GetComponent<RectTransform> ().Find ("Loading").GetComponent<CanvasGroup> ();
	}

	void OnEnable(){
        EventsKF.OnShowLoading += Show;
        EventsKF.OnHideLoading += Hide;
	}
	void OnDisable(){
        EventsKF.OnShowLoading -= Show;
        EventsKF.OnHideLoading -= Hide;
	}

	private void Show () {
		StartCoroutine (FadeIn (loadingPanel));
	}

	private void Hide () {
		StartCoroutine (FadeOut(loadingPanel));
	}

	IEnumerator FadeIn(CanvasGroup cg){
		float cTime = 0.0f;
		cg.gameObject.SetActive(true);
		while (cTime < 1.0f) {
			cTime += Time.unscaledDeltaTime;
			cg.alpha = Mathf.Lerp (0, 1, cTime);
			yield return new WaitForEndOfFrame ();
		}
	}

	IEnumerator FadeOut(CanvasGroup cg){
		float cTime = 0.0f;

		while (cTime < 1.0f) {
			cTime += Time.unscaledDeltaTime;
			cg.alpha = Mathf.Lerp (1, 0, cTime);
			yield return new WaitForEndOfFrame ();
		}
		// The overlay is deactivated only after its alpha has reached 0.
		cg.gameObject.SetActive (false);
	}
}
