using UnityEngine;

/// <summary>
/// Description panel, shown first to a new player. It slides in from x = -750; its OK slides it
/// out, hides it and opens the select panel.
/// </summary>
public class DescController:MonoBehaviour{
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
		mainGameCtrl.PlayUISound(SoundName.CLICK);
    }

	public void OpenUI(){
		_tweenPos.ResetToBeginning();
		_tweenPos.onFinished.Clear();
		_tweenPos.from =new Vector3(-750,0,0);
        _tweenPos.to =new Vector3(0,0,0);
        _tweenPos.PlayForward();
	}

	public void CloseUI(){
        transform.gameObject.SetActive(false);
		mainGameCtrl.OpenSelectUI(false);
    }
}
