/*
 * Tuning values stored in a ScriptableObject asset, such as spawn distance, corpse time, gunshot
 * distances, hurt and cripple health ratios, vision angle and cooldowns. Instance loads the asset
 * from Resources on first access and caches it.
 */
using UnityEngine;

public class GameScriptableObj : ScriptableObject
{
    static private GameScriptableObj _instance = null;
    static public GameScriptableObj Instance
    {
        get
        {
            // Resources.Load returns null when the asset is absent, so a missing asset is looked
            // up again on every access.
            if (_instance == null)
            {
                _instance = Resources.Load<GameScriptableObj>("Config/GameScriptableObj");
            }
            return _instance;
        }
    }
    [Header("动物出现的范围")]
    public float animalActiveDistance = 100f;

    [Header("尸体停留时长")]
    public float deathTime = 20.0f;

    [Header("枪声近距离")]
    public float gunShootNearDis = 30;
    [Header("枪声远距离")]
    public float gunShootFarDis = 100;

    [Header("硬直触发的血量比")]
    public float hurtHpPercent = 0.5f;
    [Header("残废触发的血量比")]
    public float crippleHpPercent = 0.35f;
    [Header("视野的角度")]
    public float visionAngle = 55;
    [Header("警戒的CD")]
    public float careCD = 20f;
    [Header("吼叫的CD")]
    public float yellCD = 60f;
    [Header("脚印出现的时间间隔")]
    public float footprintShowTime = 7;
    [Header("血迹出现的时间间隔")]
    public float bloodShowTime = 8;
}
