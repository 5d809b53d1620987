/*
 * Holds the number of one answer button: Init stores it and writes it to the label, and ShowRight
 * or ShowWrong reveal a mark that nothing here hides again.
 */
using UnityEngine;

/// <summary>
/// 答案预制体（Prefab/UI/answer）：显示一个数，点击后显示对或错。
/// </summary>
public class AnswerItem : MonoBehaviour
{
    public UILabel numLab;
    public GameObject rightObj;
    public GameObject wrongObj;

    private int num;

    public void Init(int num)
    {
        this.num = num;
        numLab.text = num.ToString();
    }

    public int GetAnswerNum()
    {
        return num;
    }

    public void ShowRight()
    {
        rightObj.SetActive(true);
    }

    public void ShowWrong()
    {
        wrongObj.SetActive(true);
    }
}
