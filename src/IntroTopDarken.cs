/*
 * Plays an intro as a chain of note tweens. The first tween waits for a click with the tap prompt
 * shown, the next three advance when each tween finishes, and stage 4 hides the object.
 * CurTweenStage indexes NoteTweens, so at least four tweens are needed. ResetIntro rewinds every
 * tween and restarts the chain.
 */
using System.Collections.Generic;
using UnityEngine;

public class IntroTopDarken : MonoBehaviour {

	public static IntroTopDarken Instance;
	
	void Awake() {
		Instance = this;
		EndTweenDelegate = new EventDelegate(EndCurTween);
	}
	
	public GameObject TapToContinue;
	public GameObject NormalTutorialNote;
	
	public List<UITweener> NoteTweens = new List<UITweener>();
	
	private int CurTweenStage = 0;
	private bool WaitingForClick = false;
	
	private EventDelegate EndTweenDelegate;
	
	private bool _IsActive = false;
	public bool IsActive {
		get { return _IsActive; }
		private set { _IsActive = value; }
	}
	
	void OnApplicationFocus(bool focusState) {
		// Any focus change after the click stage skips straight to the next tween.
		if(IsActive && CurTweenStage >= 1) {
			EndCurTween();
		}
	}
	
	public void ResetIntro() {
		EndTweenDelegate = new EventDelegate(EndCurTween);
		IsActive = true;
		gameObject.SetActive(true);
		foreach(UITweener CurTween in NoteTweens) {
			CurTween.ResetToBeginning();
			CurTween.enabled = false;
		}
		CurTweenStage = 0;
		WaitingForClick = false;
		SetNextTween();
	}
	
	void OnClick() {
		if(WaitingForClick) {
			CurTweenStage ++;
			WaitingForClick = false;
			TapToContinue.SetActive(false);
			SetNextTween();
		}
	}
	
	public void SetNextTween() {
		switch(CurTweenStage) {
			case 0:
				PlayCurTween(true);
				break;
			case 1:
				PlayCurTween();
				break;
			case 2:
				PlayCurTween();
				break;	
			case 3:
				PlayCurTween();
				break;
			case 4:
				EndOfTween();
				break;
		}
	}
	
	private void PlayCurTween(bool ClickContinue = false) {
		NoteTweens[CurTweenStage].enabled = true;
		NoteTweens[CurTweenStage].PlayForward();
		
		// Tweens that finish move on through EndCurTween, while the click stage waits in OnClick
		// instead.
		if(!ClickContinue) {
			NoteTweens[CurTweenStage].AddOnFinished(EndTweenDelegate);
		} else {
			WaitingForClick = true;
			TapToContinue.SetActive(true);
		}
	}
	
	private void EndCurTween() {
		// The callback is detached before advancing, so replaying this tween later won't fire it
		// again.
		NoteTweens[CurTweenStage].RemoveOnFinished(EndTweenDelegate);
		CurTweenStage ++;
		SetNextTween();
	}
	
	public void EndOfTween() {
		IsActive = false;
		gameObject.SetActive(false);
	}
	
}
