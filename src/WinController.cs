/*
 * Win panel that scales up showing the elapsed time. It closes on a click or three seconds after
 * opening; closing reverses the scale tween and then starts the next round through MainGame.
 */
using UnityEngine;
using System.Collections;

public class WinController:MonoBehaviour{
	public MainGame mainGameCtrl;
	public GameObject black;
	public UILabel timeLab;
	public TweenScale _startTweenScale;
	/// <summary>
	/// Set by the first close request, so a click and the timed close cannot both reverse the
	/// tween.
	/// </summary>
	private bool isClose = false;
    void Start()
    {
        ItemClick.setClickEventToItem(black).onClick += OnClickBlackBtn;
    }

    private void OnClickBlackBtn(GameObject obj)
    {
		mainGameCtrl.PlayUISound(SoundName.CLICK);
		if(!isClose)
        {
		    PlayReverseTween();
		}
    }

    public void OpenUI(float time){
		gameObject.SetActive(true);
		isClose = false;
        timeLab.text = "用时："+time+"秒";

        // Clears the CloseUI callback from the previous close, so the opening tween does not end
        // the panel.
        _startTweenScale.onFinished.Clear();
        _startTweenScale.from=new Vector3(0.2f,0.2f,0.2f);
        _startTweenScale.to=new Vector3(1,1,1);
        _startTweenScale.PlayForward();
        
		StartCoroutine(WaitForWinEffect(3f));
    }
	
IEnumerator WaitForWinEffect(float delay)
    {
        yield return new WaitForSeconds(delay);
		PlayReverseTween();
    }
    
    private void PlayReverseTween(){
        
        if(!isClose)
        {
            isClose = true;
    		_startTweenScale.SetOnFinished(CloseUI);
    		_startTweenScale.PlayReverse();
		}
    }
    
	public void CloseUI(){
        transform.gameObject.SetActive(false);
		mainGameCtrl.OpenGameUI(false);
    }
}
