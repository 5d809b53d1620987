/*
 * Base window: OnShow activates the object, then calls AddEvent; OnClose deactivates it, then
 * calls RemoveEvent.
 */
using UnityEngine;

public class BaseWindow : MonoBehaviour
{
    public WindowController.WindowType type;

    //在打开窗口后调用
    public virtual void AddEvent()
    {
        
    }
    //在关闭窗口前调用
    public virtual void RemoveEvent()
    {
        
    }

    public virtual void OnShow()
    {
        gameObject.SetActive(true);
        AddEvent();
    }
    public virtual void OnClose()
    {
        gameObject.SetActive(false);
        RemoveEvent();
    }
}
