/*
 * Animates one pooled floating text tip. Left and Right tips follow a three-point curve for one
 * second, moved each frame by Update from the recorded points. Up tips fade in while rising 20
 * units, then rise to 50 while fading out. Both paths end in Recyle, which hands the tip back to
 * PopUpManager's pool.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Library
{
    public class PopUpTip : MonoBehaviour
{
    public TextMeshProUGUI tipText;

    /// <summary>
    /// Time of the last ShowPopUpTip call, taken as the start of the curve.
    /// </summary>
    private float startTime;
    /// <summary>
    /// True while Update should move the tip along the curve.
    /// </summary>
    private bool isInit;

    Vector3 startPos;
    Vector3 p1;
    Vector3 endPos;
    private bool isInin;

        public Canvas canvas;
        public CanvasGroup canvasGroup;
        public void ShowPopUpTip(string msg, Vector3 uiPos, Vector3 p1,Vector3 endPos,Color textColor ,PopUpDir dir, Vector3 scale, Camera mainCamera)
    {
            canvas.worldCamera = mainCamera;
        tipText.text = msg;
        tipText.color = textColor;
        transform.position = uiPos;
        transform.localScale = scale;
        gameObject.SetActive(true);
        switch (dir)
        {
            // Left has no statements, so it falls into the Right branch.
            case PopUpDir.Left:

            case PopUpDir.Right:
                // A pooled tip may come back faded out by an earlier upward popup.
                canvasGroup.alpha = 1;
                startPos = uiPos;
                this.p1 = p1;
                this.endPos = endPos;
                isInit = true;
                break;
            case PopUpDir.Up:
                    // Up tips ignore the scale that was passed in.
                    transform.localScale = Vector3.one;
                    canvasGroup.alpha = 0;
                    var updateValue = canvasGroup.alpha;
                    // 简单的传值操作
                    DOTween.To(() => updateValue, x => updateValue = x, 1, 1)
                                                .OnUpdate(() => {
                                                    //每一帧收到updateValue变化执行的动画
                                                    canvasGroup.alpha = updateValue;
                                                });
                // The second move starts only after the first finishes, so an Up tip stays on
                // screen for about two seconds.
                transform.DOMove(uiPos + new Vector3(0, 20, 0), 1).OnComplete(() => {
                    transform.DOMove(uiPos + new Vector3(0, 50, 0), 1);

                    var updateValue2 = canvasGroup.alpha;
                        // 简单的传值操作
                        DOTween.To(() => updateValue2, x => updateValue2 = x, 0, 1)
                        .OnUpdate(() => {
                            //每一帧收到updateValue变化执行的动画
                            canvasGroup.alpha = updateValue2;
                        }).OnComplete(()=>Recyle());
                    
                });
                break;
        }
        startTime = Time.time;
    }

    public void Update()
    {
        if (isInit)
        {
            // Elapsed seconds over a one-second duration, so 0.5 s after showing, t is 0.5.
            var t = (Time.time - startTime) / 1f;
            if (t > 1)
            {
                Recyle();
                return;
            }
            transform.position = Util.BezierCurve(startPos, p1, endPos, t);
        }
    }

    public void Recyle()
    {
         DOTween.Kill(this.gameObject);
        PopUpManager.Instance.RecylePopUpTip(this.transform);
        // Clearing isInit stops Update from moving or recycling the tip again.
        isInit = false;
    }
    }
}
