/*
 * Start screen that shows the current chapter, times and difficulty from GameData, and slides in
 * from y = 1000 each time MainGame calls Activity(true). The start button slides it back up. When
 * that tween finishes, CloseUI hides it and opens either a new round or the end screen. Help and
 * settings open on top of it without closing it.
 */
using UnityEngine;

public class StartController :MonoBehaviour {
	public MainGame mainGameCtrl;
	public UILabel orderLab;
	public UILabel levelLab;
	public UILabel diffcultLab;
	public UILabel timeLab;
	public UILabel thisTime;
	public UILabel minTime;

	public GameObject startBtnObj;
	public GameObject helpBtnObj;
	public GameObject setBtnObj;

	public TweenPosition _tweenPos;
	public TweenScale _tweenScal;
	
    void Start()
    {
		ItemClick.setClickEventToItem(startBtnObj).onClick += OnClickStartBtn;
		ItemClick.setClickEventToItem(helpBtnObj).onClick += OnClickHelpBtn;
		ItemClick.setClickEventToItem(setBtnObj).onClick += OnClickSetBtn;
		// Fills the labels once at startup; Activity refreshes them on later openings.
		Init();
    }

    public void OpenTween()
    {
        _tweenPos.ResetToBeginning();
        // Removes the CloseUI callback left by CloseTween, which would otherwise end the screen as
        // soon as it finished sliding in.
        _tweenPos.onFinished.Clear();
        _tweenPos.from =new Vector3(0,1000,0);
        _tweenPos.to =new Vector3(0,0,0);
        _tweenPos.PlayForward();
    }

    public void CloseTween()
    {
        _tweenPos.ResetToBeginning();
        _tweenPos.from =new Vector3(0,0,0);
        _tweenPos.to =new Vector3(0,1000,0);
        _tweenPos.PlayForward();
        _tweenPos.SetOnFinished(CloseUI);
    }

    public void OpenScale()
    {
        _tweenScal.ResetToBeginning();
        _tweenScal.onFinished.Clear();
        _tweenScal.from =new Vector3(0.2f,0.2f,0.2f);
        _tweenScal.to =new Vector3(1f,1f,1f);
        _tweenScal.PlayForward();
    }

    public void CloseScale()
    {
        // Shrinks from full size to zero and then runs the same CloseUI as the slide-out.
        _tweenScal.ResetToBeginning();
        _tweenScal.from =new Vector3(1f,1f,1f);
        _tweenScal.to =new Vector3(0f,0f,0f);
        _tweenScal.PlayForward();
        _tweenScal.SetOnFinished(CloseUI);
    }

    public void CloseUI()
    {
        transform.gameObject.SetActive(false);
        //根据当前关卡数判断，是开始游戏还是结束界面
        if(GameData.Instance.playerData.order<=GameData.MAX_ORDER){
			mainGameCtrl.OpenGameUI(false);
        }else{
			mainGameCtrl.OpenEndUI(false);
        }
    }
    
    public void Activity(bool isShow){
        transform.gameObject.SetActive(isShow);
        if(isShow){
            Init();
            OpenTween();
        }
    }

    private void Init()
    {
        levelLab.text = "第"+GameData.Instance.playerData.chapter+"关";
		// A this-time value of 0 is shown as none rather than as 0 seconds.
		if(GameData.Instance.playerData.thistime==0){
			thisTime.text = "当前关卡用时：无";
		}else{
			thisTime.text = "当前关卡用时："+GameData.Instance.playerData.thistime+"秒";
		}
		minTime.text = "最短用时："+GameData.Instance.playerData.mintime+"秒";
		timeLab.text = "总用时："+GameData.Instance.playerData.alltime+"秒";
		int diff = GameData.Instance.playerData.difficult;
		// Only difficulty 1 is labelled normal; 2 and every other value show easy.
		if(diff==1){
			diffcultLab.text = "难度：普通";
		}else{
			diffcultLab.text = "难度：简单";
		}
    }
	
	private void OnClickStartBtn(GameObject obj)
    {
        CloseTween();
		mainGameCtrl.PlayUISound(SoundName.CLICK);
    }
	
	private void OnClickHelpBtn(GameObject obj)
    {
        mainGameCtrl.OpenHelpUI(false);
		mainGameCtrl.PlayUISound(SoundName.CLICK);
    }
	
	private void OnClickSetBtn(GameObject obj)
    {
        mainGameCtrl.OpenSetUI(false);
		mainGameCtrl.PlayUISound(SoundName.CLICK);
    }
}
