/*
 * Shows an end panel whose confirm button shrinks it with a scale tween, then hides it and calls
 * the main game's OpenStartUI; OpenUI grows it back from small.
 */
using UnityEngine;

public class EndController : MonoBehaviour {
	public MainGame mainGameCtrl;
	public GameObject SureBtn;
	//弹出按钮的tweenscale动画
	public TweenScale _tweenScale;

	// Use this for initialization
	void Start () {
		ItemClick.setClickEventToItem (SureBtn).onClick += OnClickSureBtn;
	}

	void OnClickSureBtn(GameObject obj)
	{
		_tweenScale.ResetToBeginning ();
		_tweenScale.from = new Vector3 (1f, 1f, 1f);
		_tweenScale.to = new Vector3 (0.2f, 0.2f, 0.2f);
		_tweenScale.PlayForward();
		_tweenScale.SetOnFinished (CloseUI);
		mainGameCtrl.PlayUISound (SoundName.CLICK);
	}

	public void OpenUI()
	{
		_tweenScale.ResetToBeginning ();

		// Drops the CloseUI callback left by a previous close, so finishing the grow tween doesn't
		// hide the panel again.
		_tweenScale.onFinished.Clear ();
		_tweenScale.from = new Vector3 (0.2f, 0.2f, 0.2f);
		_tweenScale.to = new Vector3 (1f, 1f, 1f);
		_tweenScale.PlayForward();
	}

	public void CloseUI()
	{
		this.gameObject.SetActive (false);
		mainGameCtrl.OpenStartUI (false);
	}
}
