/*
 * Lazily created holder of a state number: SetState stores it and then passes the number and a new
 * HandlerData to the inherited Invoke; Reset returns to 0 without invoking anything.
 */
using UnityEngine;

/// <summary>
/// 游戏状态。SetState设置状态并调用为该状态注册的处理（MainGame注册了2：开始游戏）。
/// </summary>
public class GameState : BaseDataModel
{
    private static GameState mInstance = null;
    public static GameState Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameState();
            }
            return mInstance;
        }
    }

    private int state = 0;

    public void SetState(int state)
    {
        this.state = state;
        Invoke(state, new HandlerData());
    }

    public override void Reset()
    {
        state = 0;
    }
}
