/*
 * Lazily created singleton holding a window-type enum, a dictionary and a list of BaseWindow, and
 * an isInt flag that InitWindow sets to true.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowController {

    public static WindowController _windowController;
    private Dictionary<WindowType,BaseWindow> winDic = new Dictionary<WindowType, BaseWindow>();
    private List<BaseWindow> OnShowWindow = new List<BaseWindow>();

    /// <summary>
    /// Creates the instance on first access and returns that same instance afterwards.
    /// </summary>
    public static WindowController Instance
    {
        get
        {
            if (_windowController == null) {
                _windowController = new WindowController();
            }
            return _windowController;
        }
    }
    public bool isInt = false;
    public void InitWindow()
    {
        isInt = true;
    }

    public enum WindowType{
        TOPUI,
        START,
        STORE,
        GAMEOVER
    }
}
