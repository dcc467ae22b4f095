/*
 * Fills in a pooled world-space trace label with four things: the animal's compass direction from
 * the map center, how long ago the trace was left, a blood or footprint background, and the
 * animal's localized name. Init sets all of this once, and PosUpdate then only keeps the label
 * turned with the camera. mainCamera must be set before Init runs.
 */
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TraceUI : MonoBehaviour
{
    public TextMeshProUGUI dinosaurName;
    public TextMeshProUGUI directionText;
    public TextMeshProUGUI timeText;
    public Image bg;
    [HideInInspector]
    public Camera mainCamera;

    private EnemyAnimal enemyAnimal;
    private TraceType curTraceType;
    private float gameTime;
    // 地图中心位置
    private Vector3 mapCenterPos = new Vector3(250, 0, 250);

    public void Init(EnemyAnimal animal, TraceType traceType, float gameTime)
    {
        curTraceType = traceType;
        enemyAnimal = animal;
        this.gameTime = gameTime;
        Vector3 animalPos = animal.mTransform.position;
        animalPos.y = 0;
        Vector3 centerOffset = animalPos - mapCenterPos;
        Vector3 north = new Vector3(0, 0, 250);
        float angle = Vector3.Angle(centerOffset, north);
        // Vector3.Angle alone only gives 0 to 180, so the sign of the cross product's y makes east
        // positive. An animal at (400,0,250) gives offset (150,0,0), angle 90 and cross y -37500,
        // so the angle stays +90 and reads "正东"; an animal at (100,0,250) gives -90 instead.
        angle = Vector3.Cross(centerOffset, north).y > 0 ? -angle : angle; // 右边为负，左边为正
        string angleStr = GetAngleStr(angle);
        directionText.text = angleStr;

        string time = "很久";
        // Age is measured against the time passed in. For example, a trace at 100 read at 115
        // gives 15, so it shows "不久之前".
        float age = GameData.Instance.gameTime - gameTime;
        if (age < 10)
            time = "刚刚";
        else if (age < 30)
            time = "不久之前";
        timeText.text = time;

        transform.GetComponent<Canvas>().worldCamera = mainCamera;

        transform.localPosition = new Vector3(0f, 1.8f, 0f);

        transform.localRotation = mainCamera.transform.localRotation;
        transform.localScale = Vector3.one * 0.01f;

        bg.sprite = traceType == TraceType.BloodStain ?
            AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "xueji") :
            AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "zuji");
        dinosaurName.text = LocalizationManager.Instance.GetText(EnemyAnimalData.Instance.GetName(enemyAnimal.id));
    }

    public void PosUpdate(float dt)
    {
        if (!gameObject.activeSelf)
            return;
        transform.rotation = mainCamera.transform.rotation;
    }

    public void RecyleHpSlider()
    {
        PoolManager.Pools["UIItemPool"].Despawn(transform);
    }

    /// <summary>
    /// Splits the signed angle into eight 45-degree sectors. A value exactly on a boundary goes to
    /// the earlier branch, so 22.5 reads "正北".
    /// </summary>
    private string GetAngleStr(float angle)
    {
        if (angle >= -22.5f && angle <= 22.5f)
            return "正北";
        else if (angle >= 22.5 && angle <= 67.5)
            return "东北";
        else if (angle >= 67.5 && angle <= 112.5)
            return "正东";
        else if (angle >= 112.5 && angle <= 157.5)
            return "东南";
        else if ((angle >= 157.5 && angle <= 180) || (angle >= -180 && angle <= -157.5))
            return "正南";
        else if (angle >= -157.5 && angle <= -112.5)
            return "西南";
        else if (angle >= -112.5 && angle <= -67.5)
            return "正西";
        else
            return "西北";
    }
}
