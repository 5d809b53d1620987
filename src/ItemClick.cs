/*
 * Turns an OnClick message on a GameObject into a call of the onClick delegate with that object;
 * setClickEventToItem reuses an existing ItemClick, so handlers added with += accumulate on one
 * component.
 */
using UnityEngine;

/// <summary>
/// 点击事件：NGUI把OnClick消息发给被点击的物体，onClick收到这个物体。
/// </summary>
public class ItemClick : MonoBehaviour
{
    public delegate void ClickDelegate(GameObject go);
    public ClickDelegate onClick;

    //取得物体上的ItemClick，没有就加上
    public static ItemClick setClickEventToItem(GameObject go)
    {
        ItemClick item = go.GetComponent<ItemClick>();
        if (item == null)
        {
            item = go.AddComponent<ItemClick>();
        }
        return item;
    }

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
