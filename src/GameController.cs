/*
 * Runs one timed addition round. InitGame builds a sum from the level data for the current order,
 * fills the answer grid with decoys plus the correct value in one random slot, and starts a
 * countdown that Update checks every frame. A correct click, a wrong click or the timeout ends the
 * round, and whichever comes first clears isStart so the others are ignored. Win and Fail update
 * GameData, then pause in a coroutine before MainGame opens the next screen.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameController:MonoBehaviour
{
	public MainGame mainGameCtrl;
	public GameObject StopIcon;
	public UILabel questionLab;

	public UILabel levelLab;
	public UIProgressBar timeSlider; 
	public UILabel timeLab;

    public GameObject answerObj;
    public UIGrid answerRect;

    /// <summary>
    /// Deadline in hundredths of a second since the Unix epoch, set by InitGame and compared with
    /// the clock in Update.
    /// </summary>
    private long startTime = 0;
    private float lifeTime = 0;
    private float leftTime = 0;
    /// <summary>
    /// True only while the countdown runs; answer clicks and the timeout do nothing once it is
    /// false.
    /// </summary>
    private bool isStart = false;
    /// <summary>
    /// Set during the win or fail pause, so the stop icon cannot open the start screen while a
    /// result coroutine is still pending.
    /// </summary>
    private bool isCloseWin = false;

    private int answer;
	//加数
    private int addend1;
	private int addend2;

    void Start () {
        ItemClick.setClickEventToItem(StopIcon).onClick += ClickStop;
    }

    public void InitGame(){
        isCloseWin = false;
		//刷新关卡
		int chapter = GameData.Instance.playerData.chapter;
		levelLab.text = "第"+chapter+"关";
		//刷新计时
		timeSlider.value = 1;

		//超过最大关卡
		if(GameData.Instance.playerData.order > GameData.MAX_ORDER){
			// Past the last order there is no level data to read, so the end screen opens instead
			// of a round.
			mainGameCtrl.OpenEndUI(false);
			return;
		}

		//获取当前关卡信息
		GameData.GameNumData intData = GameData.Instance.GetGameNumData(GameData.Instance.playerData.order);
		//刷新题目
		addend1 = GetAddEnd(intData.addendCount[0]);
		addend2 = GetAddEnd(intData.addendCount[1]);
		questionLab.text = addend1+" + "+addend2+" =  ?";

		//计算答案
		answer = addend1+addend2;
		//生成一个随机位置，用来放置正确答案
		System.Random rd = new System.Random();     
        // Next excludes its upper bound, so with 4 answers rdNum is 0 to 3 and the correct value
        // lands in one of the generated slots.
        int rdNum = rd.Next(0, intData.answers);
		//清空答案
		for (int i = 0; i < answerRect.transform.childCount; ++i)
		{
			GameObject child = answerRect.transform.GetChild(i).gameObject;
			// Unity destroys objects at the end of the frame, so childCount stays fixed during
			// this loop and every old item is removed.
			GameObject.Destroy(child);
		}  
		answerRect.repositionNow = true;
		answerRect.Reposition();

		//生成答案
		for (int j = 0; j < intData.answers; j++){
			int ran = GetAnswer(intData.addendCount[0], intData.addendCount[1]);
			// A decoy equal to the sum is shifted down by one, so it cannot show a second correct
			// value.
			if(ran == answer){
				ran = ran-1;
			}
			if(j==rdNum){
				CreatAnswerItem(answer);
			}else{
				CreatAnswerItem(ran);
			}
		}
		
		//开启计时
		startTime = (DateTime.Now.Ticks - DateTime.UnixEpoch.Ticks) / 100000 + intData.time*100;
        // Ticks divided by 100000 give 10 ms units, and time*100 of them are added, so with time
        // 10 the deadline is 1000 units ahead and Update shows 7.5 seconds left after 2.5 seconds.
        lifeTime = intData.time;
		timeSlider.value = 1.0f;
		isStart = true;
		mainGameCtrl.PlaySpeicalSound(SoundName.CLOCK);
    }

    void Update () {
        if (isStart)
        {
		long nowTime = (DateTime.Now.Ticks - DateTime.UnixEpoch.Ticks) / 100000;
            // Converts remaining units to seconds; 250 units gives 2.5, which with lifeTime 10
            // sets the bar to 0.25.
            leftTime = (startTime - nowTime)/100f;
            if (leftTime >= 0)
            {
                timeLab.text = "" + leftTime;
                timeSlider.value = leftTime / lifeTime;
            }
            else
            {
                Debug.LogError("GameOver!");
                timeSlider.value = 0;
                timeLab.text = "";
                isStart = false;
                Fail();
            }
        }
    }

    private void CreatAnswerItem(int num) {
        GameObject item = NGUITools.AddChild(answerRect.gameObject, Resources.Load<GameObject>("Prefab/UI/answer"));
        AnswerItem texItem = item.GetComponent<AnswerItem>();
        texItem.Init(num);
        ItemClick.setClickEventToItem(item).onClick += OnClickAnswer;
    }

    private void OnClickAnswer(GameObject obj) {
        AnswerItem texItem = obj.transform.GetComponent<AnswerItem>();
        int num = texItem.GetAnswerNum();
        // Clearing isStart here stops Update from also reaching the timeout branch.
        if(isStart){
			isStart = false;
			if (num == answer)
			{
			   texItem.ShowRight();
			   Win();
			}
			else
			{
				texItem.ShowWrong();
				Fail();
			}
		}
    }

    private void Win()
    {//赢取主界面停顿一下
		mainGameCtrl.PlaySpeicalSound(SoundName.WIN);
		questionLab.text = addend1+" + "+addend2+" = "+answer;
		GameData.Instance.AddLevel();
        // Elapsed time uses leftTime from the last Update, so it can lag the click by up to one
        // frame.
        GameData.Instance.AddAllTime(lifeTime - leftTime);
		isCloseWin = true;

		StartCoroutine(WaitForWinEffect(0.5f));
    }

IEnumerator WaitForWinEffect(float delay)
    {
        yield return new WaitForSeconds(delay);
		isCloseWin = false;
		mainGameCtrl.OpenWinUI(lifeTime - leftTime, false);
    }

    private void Fail()
    {//失败停顿
		mainGameCtrl.PlaySpeicalSound(SoundName.FAIL);
		questionLab.text = addend1+" + "+addend2+" = "+answer;
		// Any failed round, by timeout or a wrong answer, adds a flat 10 to the total time.
		GameData.Instance.AddAllTime(10);
		isCloseWin = true;
		StartCoroutine(WaitForFailEffect(3f));
    }
	
IEnumerator WaitForFailEffect(float delay)
    {
        yield return new WaitForSeconds(delay);
		isCloseWin = false;
		//计时结束后，显示主界面
		mainGameCtrl.OpenStartUI(false);
    }

    void ClickStop(GameObject obj)
    {
        if(!isCloseWin){
			mainGameCtrl.PlayUISound(SoundName.CLICK);
			mainGameCtrl.CloseSpeicalSound(SoundName.CLOCK);
			timeSlider.value = 0;
			timeLab.text = "";
			isStart = false;
			GameData.Instance.AddAllTime(0);
		//计时结束后，显示主界面
			mainGameCtrl.OpenStartUI(false);
		}
    }

    /// <summary>
    /// 获取自然数随机数
    /// </summary>
    /// <param name="num">位数</param>
    int GetAddEnd(int num)
    {
        // UnityEngine.Random.Range with int bounds excludes the maximum, so case 1 gives 1 to 8
        // and case 2 gives 10 to 98, and a digit count outside 1 to 10 gives 1 to 999999999.
        int add = 0;
        switch (num)
        {
            case 1:
                add = UnityEngine.Random.Range(1, 9);
                break;
            case 2:
                add = UnityEngine.Random.Range(10, 99);
                break;
            case 3:
                add = UnityEngine.Random.Range(100, 999);
                break;
            case 4:
                add = UnityEngine.Random.Range(1000, 9999);
                break;
            case 5:
                add = UnityEngine.Random.Range(10000, 99999);
                break;
            case 6:
                add = UnityEngine.Random.Range(100000, 999999);
                break;
            case 7:
                add = UnityEngine.Random.Range(1000000, 9999999);
                break;
            case 8:
                add = UnityEngine.Random.Range(10000000, 99999999);
                break;
            case 9:
                add = UnityEngine.Random.Range(100000000, 999999999);
                break;
            case 10:
                add = UnityEngine.Random.Range(100000000, 1000000000);
                break;
            default:
                add = UnityEngine.Random.Range(1, 1000000000);
                break;
        }
        return add;
    }
	
	int GetAnswer(int num1,int num2)
    {
        int add = 0;
		// Decoys use the larger digit count and reach about twice that addend range; two one-digit
		// addends give decoys from 1 to 18 around sums of at most 16.
		int max = num1>num2?num1:num2;
        switch (max)
        {
            case 1:
                add = UnityEngine.Random.Range(1, 19);
                break;
            case 2:
                add = UnityEngine.Random.Range(10, 199);
                break;
            case 3:
                add = UnityEngine.Random.Range(100, 1999);
                break;
            case 4:
                add = UnityEngine.Random.Range(1000, 19999);
                break;
            case 5:
                add = UnityEngine.Random.Range(10000, 199999);
                break;
            case 6:
                add = UnityEngine.Random.Range(100000, 1999999);
                break;
            case 7:
                add = UnityEngine.Random.Range(1000000, 19999999);
                break;
            case 8:
                add = UnityEngine.Random.Range(10000000, 199999999);
                break;
            case 9:
                add = UnityEngine.Random.Range(100000000, 1000000000);
                break;
            default:
                add = UnityEngine.Random.Range(1, 1000000000);
                break;
        }
        return add;
    }
}
