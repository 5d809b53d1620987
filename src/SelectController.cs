/*
 * Difficulty picker: each button stores a difficulty, restarts at order and level 1, hides the
 * picker and opens the start screen.
 */
using UnityEngine;

public class SelectController:MonoBehaviour{
	public MainGame mainGameCtrl;
	public GameObject normalObj;
	public GameObject easyObj;
	
    void Start()
    {
		ItemClick.setClickEventToItem(normalObj).onClick += OnClickNormal;
		ItemClick.setClickEventToItem(easyObj).onClick += OnClickEasy;
    }

    private void OnClickNormal(GameObject obj)
    {
		//进入中等难度
		GameData.Instance.SetDifficult(1);
		// StartController labels difficulty 1 as normal and any other value as easy; the chapter
		// is not reset here.
		GameData.Instance.SetOrder(1);
		GameData.Instance.SetLevel(1);
        transform.gameObject.SetActive(false);
		//计时结束后，显示主界面
		mainGameCtrl.OpenStartUI(false);
    }
	
	private void OnClickEasy(GameObject obj)
    {
        //进入简单难度
		GameData.Instance.SetDifficult(2);
		GameData.Instance.SetOrder(1);
		GameData.Instance.SetLevel(1);
        transform.gameObject.SetActive(false);
		//计时结束后，显示主界面
		mainGameCtrl.OpenStartUI(false);
    }
}
