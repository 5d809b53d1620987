/*
 * Central hub that the screen controllers call back into. StartGame is registered with GameState
 * under key 2; it chooses the first screen and starts the background music. Each Open method
 * activates one panel and calls its opening routine. The sound methods only forward to
 * SoundManager. With the default false, the Open calls leave the other panels as they are, because
 * the panels hide themselves after their tweens.
 */
using UnityEngine;

public class MainGame:MonoBehaviour{

    public GameController gameCtrl;
    public DescController descCtrl;
    public HelpController helpCtrl;
    public SelectController selectCtrl;
    public StartController startCtrl;
    public SetController setCtrl;
	public NewController newCtrl;
    public EndController endCtrl;
    public WinController winCtrl;
    public SoundManager soundManager;
    
    private GameObject lastShow;
    
    void Awake()
    {
        // Paired with the unregister in OnDestroy, so GameState does not keep calling a destroyed
        // object.
        GameState.Instance.RegisterHandler(2, StartGame);
    }

    void OnDestroy()
    {
        GameState.Instance.UnregisterHandler(2, StartGame);
    }

    void Start()
    {
        GameData.Instance.InitData();
    }
	//初始化
    public void Init()
    {
        // Called again by SetController after it resets the game data.
        GameData.Instance.InitData();
    }

    void Update()
    {
    }

    public void StartGame(BaseDataModel.HandlerData data)
    {
		float time = GameData.Instance.playerData.alltime;
		// A total time of zero or less opens the description panel instead of the start screen.
		if(time <=0){
			OpenDescUI(false);
		}else{
			OpenStartUI(false);
		}
		soundManager.InitSound();
		soundManager.PlayBGSound(SoundName.BG1);
    }

	public void OpenGameUI(bool isCloseOher=false){
		if(isCloseOher){
			CloseOthers();
		}
        gameCtrl.gameObject.SetActive(true);
        gameCtrl.InitGame();
		soundManager.PlayBGSound(SoundName.GAME);
    }
	
	public void OpenSetUI(bool isCloseOher=false){
		if(isCloseOher){
			CloseOthers();
		}
		setCtrl.gameObject.SetActive(true);
		setCtrl.OpenUI();
    }
	
	public void OpenHelpUI(bool isCloseOher=false){
		if(isCloseOher){
			CloseOthers();
		}
		helpCtrl.gameObject.SetActive(true);
		helpCtrl.OpenUI();
    }
	
	public void OpenEndUI(bool isCloseOher=false){
		if(isCloseOher){
			CloseOthers();
		}
		endCtrl.gameObject.SetActive(true);
		endCtrl.OpenUI();
    }

	public void OpenDescUI(bool isCloseOher=false){
		if(isCloseOher){
			CloseOthers();
		}
        descCtrl.gameObject.SetActive(true);
		descCtrl.OpenUI();
    }
	
	/// <summary>
	/// Activates the panel of newCtrl; selectCtrl is not opened from here.
	/// </summary>
	public void OpenSelectUI(bool isCloseOher=false){
		if(isCloseOher){
			CloseOthers();
		}
		newCtrl.gameObject.SetActive(true);
		newCtrl.OpenUI();
    }
    
	public void OpenStartUI(bool isCloseOher=false)
    {
		if(isCloseOher){
			CloseOthers();
		}
		// Activity refreshes the start screen's labels before sliding it in.
		startCtrl.Activity(true);
		soundManager.PlayBGSound(SoundName.BG1);
	}
	
	public void OpenWinUI(float time,bool isCloseOher=false)
    {
		if(isCloseOher){
			CloseOthers();
		}
		winCtrl.OpenUI(time);
		soundManager.PlayBGSound(SoundName.BG1);
	}
    
    /// <summary>
    /// Hides six panels; the end and win panels and selectCtrl are left unchanged.
    /// </summary>
    public void CloseOthers(){
        gameCtrl.gameObject.SetActive(false);
        helpCtrl.gameObject.SetActive(false);
        newCtrl.gameObject.SetActive(false);
        startCtrl.gameObject.SetActive(false);
        setCtrl.gameObject.SetActive(false);
        descCtrl.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Receives the slider value from SetController.
    /// </summary>
    public void SetSoundVolume(float value){
        soundManager.SetSoundVolume(value);
    }
    
    public void PlayUISound(string name)
    {
        soundManager.PlayUISound(name);
    }
    
    public void PlayBGSound(string name)
    {
        soundManager.PlayBGSound(name);
    }
    
    public void CloseBGSound(string name)
    {
        soundManager.CloseBGSound(name);
    }
    
    public void PlaySpeicalSound(string name)
    {
        soundManager.PlaySpeicalSound(name);
    }
    
    public void CloseSpeicalSound(string name)
    {
        soundManager.CloseSpeicalSound(name);
    }
}
