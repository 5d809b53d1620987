/*
 * Help panel that slides in from x = -750 on OpenUI, then slides back out after the confirm click
 * and deactivates itself when the tween finishes.
 */
using UnityEngine;

public class HelpController:MonoBehaviour{
	public MainGame mainGameCtrl;
	public GameObject SureBtn;

	public TweenPosition _tweenPos;

    void Start()
    {
		ItemClick.setClickEventToItem(SureBtn).onClick += OnClickSureBtn;
    }

    private void OnClickSureBtn(GameObject obj)
    {
		_tweenPos.ResetToBeginning();
		_tweenPos.from =new Vector3(0,0,0);
        _tweenPos.to =new Vector3(-750,0,0);
        _tweenPos.PlayForward();
        _tweenPos.SetOnFinished(CloseUI);
    }

	public void OpenUI(){
		_tweenPos.ResetToBeginning();
		// Drops the CloseUI callback left by an earlier close, which would otherwise hide the
		// panel as soon as it slid in.
		_tweenPos.onFinished.Clear();
		_tweenPos.from =new Vector3(-750,0,0);
        _tweenPos.to =new Vector3(0,0,0);
        _tweenPos.PlayForward();
	}

	public void CloseUI(){
        transform.gameObject.SetActive(false);
    }
}
