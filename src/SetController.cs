/*
 * Settings panel that slides in from x = -750 and shows the saved volume. Its close and reset
 * buttons both slide it back out. When the tween ends, close only hides the panel, while reset
 * also hides the main panels, wipes the game data and reinitialises it through MainGame.
 */
using UnityEngine;

public class SetController:MonoBehaviour{
	public MainGame mainGameCtrl;
	public GameObject resetBtnObj;
	public GameObject quitBtnObj;
	public GameObject closeBtnObj;
	public TweenPosition _tweenPos;
	public UISlider slider;

	void Start()
    {
        ItemClick.setClickEventToItem(resetBtnObj).onClick += Reset;
        ItemClick.setClickEventToItem(quitBtnObj).onClick += OnClickQuit;
        ItemClick.setClickEventToItem(closeBtnObj).onClick += OnClose;
    }

    /// <summary>
    /// Passes the slider's current value to SoundManager through MainGame.
    /// </summary>
    public void VoiceValue(){
		mainGameCtrl.SetSoundVolume(slider.value);
    }

    private void OnClose(GameObject obj)
    {
		_tweenPos.ResetToBeginning();
		_tweenPos.from =new Vector3(0,0,0);
        _tweenPos.to =new Vector3(-750,0,0);
        _tweenPos.PlayForward();
        _tweenPos.SetOnFinished(CloseUI);
		mainGameCtrl.PlayUISound(SoundName.CLICK);
    }

    private void Reset(GameObject obj)
    {
		_tweenPos.ResetToBeginning();
		_tweenPos.from =new Vector3(0,0,0);
        _tweenPos.to =new Vector3(-750,0,0);
        _tweenPos.PlayForward();
        _tweenPos.SetOnFinished(CloseOthers);
		mainGameCtrl.PlayUISound(SoundName.CLICK);
    }
    
    private void OnClickQuit(GameObject obj)
    {
        // Application.Quit is ignored when running in the Unity editor.
        Application.Quit();
        mainGameCtrl.PlayUISound(SoundName.CLICK);
    }

    public void OpenUI()
    {
        _tweenPos.ResetToBeginning();
        _tweenPos.onFinished.Clear();
        _tweenPos.from =new Vector3(-750,0,0);
        _tweenPos.to =new Vector3(0,0,0);
        _tweenPos.PlayForward();
		// Set from saved data each time the panel opens, so the slider shows the stored volume.
		slider.value = GameData.Instance.playerData.volume;
    }

    public void CloseUI()
    {
        transform.gameObject.SetActive(false);
    }
	
	public void CloseOthers()
    {
        mainGameCtrl.CloseOthers();
		GameData.Instance.ReSetGame();
		mainGameCtrl.Init();
    }
}
