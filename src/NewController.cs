/*
 * Confirmation panel that slides in from the left. On confirm it slides out to the right, then
 * resets order, level and chapter to 1 and returns to the start screen.
 */
using UnityEngine;

public class NewController:MonoBehaviour{
	public MainGame mainGameCtrl;
	public GameObject suerObj;

	public TweenPosition _tweenPos;
    void Start()
    {
		ItemClick.setClickEventToItem(suerObj).onClick += OnClickNormal;
    }

    private void OnClickNormal(GameObject obj)
    {
		_tweenPos.ResetToBeginning();
		_tweenPos.from =new Vector3(0,0,0);
        _tweenPos.to =new Vector3(750,0,0);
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

    /// <summary>
    /// Runs only as the tween's finish callback, so the progress reset happens after the slide-out
    /// completes.
    /// </summary>
    private void CloseUI()
    {//从第一关重新开始
        GameData.Instance.SetOrder(1);
		GameData.Instance.SetLevel(1);
		GameData.Instance.SetChapter(1);
        transform.gameObject.SetActive(false);
	//计时结束后，显示主界面
		mainGameCtrl.OpenStartUI(false);
    }
}
