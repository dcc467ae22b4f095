/*
 * Queues floating tips and releases them one at a time. ShowPopUpTip spawns a pooled PopUpTip and
 * keeps it hidden. It converts the world position into the UI camera's space and enqueues the
 * text, colour, direction and path. Update dequeues at most one entry every 0.3 s and starts its
 * animation, and tips come back through RecylePopUpTip. Init must run before either method because
 * it fetches the pool and both cameras.
 */
using PathologicalGames;
using System.Collections.Generic;
using Library;
using UnityEngine;

public class PopUpManager : MonoSingletonBase<PopUpManager>
{
    private SpawnPool uiItemPool;
    private Transform popPanelTrans;
    private Camera uiCamera;
    private Camera mainCamera;

    public Queue<PopUpTipsParam> popUpTipQueue = new Queue<PopUpTipsParam>();
    /// <summary>
    /// Seconds left before the next queued tip may show. It keeps falling while the queue is empty,
    /// so a tip after a pause appears on the next frame.
    /// </summary>
    private float showTimeOffset;

    public float xOffset;
    public float yOffset;

    float diffScreenScale;
    private Vector3 screenScale;

    public override void Init()
    {
        uiItemPool = PathologicalGames.PoolManager.Pools["UIItemPool"];
        popPanelTrans = GameObject.Find("UICanvas/Pop").transform;
        mainCamera = Camera.main;
        uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();

        float standScreenScale = 1920 * 1f / 1080 * 1f;
        float realScreenScale = Screen.width * 1f / Screen.height * 1f;

        // Ratio of the larger aspect to the smaller, so it is at least 1. A 2400×1080 screen gives
        // 2.22 against 1.78, which yields 1.25.
        diffScreenScale = standScreenScale > realScreenScale ? standScreenScale / realScreenScale : realScreenScale / standScreenScale;
        screenScale = new Vector3(diffScreenScale, diffScreenScale, diffScreenScale);
    }
    

    public void Update()
    {
        // Three tips queued in one frame therefore appear roughly 0.3 s apart.
        showTimeOffset -= Time.deltaTime;
        if (popUpTipQueue.Count > 0 && showTimeOffset < 0)
        {
            var popupTipPrams = popUpTipQueue.Dequeue();
            popupTipPrams.popUpTip.ShowPopUpTip(popupTipPrams.text, popupTipPrams.startPos, popupTipPrams.p1, popupTipPrams.endPos, popupTipPrams.color, popupTipPrams.animDir, popupTipPrams.scale, mainCamera);
            showTimeOffset = 0.3f;
        }
    }

    public void ShowPopUpTip(PopUpType popUpType, string text,Vector3 worldPos)
    {
        string popUpText = string.Empty;
        Color textColor = Color.white;
        PopUpDir dir = PopUpDir.Up;
        var popUpTip = uiItemPool.Spawn("PopUpTip").GetComponent<PopUpTip>();
        // The tip stays hidden until Update dequeues it, because PopUpTip.ShowPopUpTip activates
        // it again.
        popUpTip.gameObject.SetActive(false);
        Vector3 popScale = Vector3.one;
        Vector3 endPos = Vector3.zero;
        Vector3 p1Pos = Vector3.zero;
        Vector3 screenPos = mainCamera.WorldToScreenPoint(worldPos);
        Vector3 startPos = uiCamera.ScreenToWorldPoint(screenPos);
        // The offsets move only the start point, while the Damage curve points below are built
        // from the unshifted startPos.
        Vector3 posOffset = new Vector3(startPos.x + xOffset, startPos.y + yOffset, startPos.z);
        // Any other type shows empty white text moving Up.
        switch (popUpType)
        { 
            case PopUpType.Damage:
                popUpText = text;
                textColor = Color.white;
                // Damage tips curve left, bent upward by the control point, and end 200 left of
                // and 300 below the unshifted start.
                dir = PopUpDir.Left;
                p1Pos = startPos+new Vector3(-100f, 250f, 0) ;
                endPos = startPos+new Vector3(-200f, -300f, 0);
                break;
            // Exp and Coin keep the Up direction, and their zero curve points are not used by Up.
            case PopUpType.Exp:
                popUpText = StringUtils.Format("{0}+{1}", LocalizationManager.Instance.GetText("经验值"), text);
                textColor = new Color(183f / 255, 250f / 255, 246f / 255, 1);
                popScale = Vector3.one;
                break;
            case PopUpType.Coin:
                popUpText = StringUtils.Format("{0}+{1}", LocalizationManager.Instance.GetText("金币"), text);
                textColor = new Color(241f / 255, 215f / 255, 70f / 255, 1);
                popScale = Vector3.one;
                break;
        }
        PopUpTipsParam param = new PopUpTipsParam(popUpTip, popUpText, posOffset,p1Pos, endPos, textColor, dir, popScale);
        popUpTipQueue.Enqueue(param);
    }

    public void RecylePopUpTip(Transform popupTip)
    {
        uiItemPool.Despawn(popupTip);
    }
}

/// <summary>
/// 弹出提示的消息内容
/// </summary>
public class PopUpTipsParam
{
    public PopUpTip popUpTip;
    public string text;
    public Vector3 startPos;
    public Vector3 p1; 
    public Vector3 endPos;
    public Color color;
    public PopUpDir animDir;
    public Vector3 scale;
    public PopUpTipsParam(PopUpTip popUpTip, string text, Vector3 startPos,Vector3 p1, Vector3 endPos, Color color, PopUpDir dir, Vector3 scale)
    {
        this.popUpTip = popUpTip;
        this.text = text;
        this.startPos = startPos;
        this.p1 = p1;
        this.endPos = endPos;
        this.color = color;
        this.animDir = dir;
        this.scale = scale;
    }
}
