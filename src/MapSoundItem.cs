/*
 * Short-lived mini map marker that points toward a sound source. Init sets the sprite and size,
 * gives it a life of 3 seconds and aims it with MiniMapSystem's sound angle. Each UpdateInfo aims
 * it again until its life runs out. Then it hides itself and hands itself back to MiniMapSystem.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//用于展示音源方向的item
public class MapSoundItem : MonoBehaviour
{
    public Image icon;
    private Vector3 soundPos;//声源位置
    private MapIconParam param;
    private float lifeTime = 3f;
    public void Init(MapIconParam param, Vector3 soundPos, MapType mapType)
    {
        this.param = param;
        this.soundPos = soundPos;
        transform.localPosition = Vector3.zero;
        float scale = param.iconScale;
        transform.localScale = new Vector3(scale, scale, scale);//修改尺寸
        icon.sprite = param.textureIcon;
        lifeTime = 3f;
        icon.SetNativeSize();
        float angle = MiniMapSystem.Instance.GetSoundItemAngle(soundPos);
        transform.localEulerAngles = new Vector3(0, 0, angle);
        gameObject.SetActive(true);

        if (param.isBlinking)
        {
            icon.color = new Color(1f, 1f, 1f, 1f);
            // All sound items fade under one shared ID, so this kill stops any sound fade that is
            // already running before the new one starts.
            DOTween.Kill("SoundFade", false);
            icon.DOFade(0, 0.8f).SetLoops(-1, LoopType.Yoyo).SetId("SoundFade");
        }
    }

    public void UpdateInfo(float dt)
    {
        lifeTime -= dt;
        // With a dt of 0.5, the sixth call brings lifeTime to exactly 0, which is not above 0, so
        // the item is released on that call.
        if (lifeTime > 0)
        {
            float angle = MiniMapSystem.Instance.GetSoundItemAngle(soundPos);
            transform.localEulerAngles = new Vector3(0, 0, angle);
        }
        else
        {
            gameObject.SetActive(false);
            MiniMapSystem.Instance.RecyleSoundItem(this);
        }
    }
}
