/*
 * Holds one gun's clip, reserve ammo, reload state and fire timing, with its table data adjusted
 * by the player's skill levels. Init loads the data, applies the skills, and then fills the clip
 * and reserve from the adjusted values. GunHanddle calls GetShootData before each shot and calls
 * ReloadFinish from a timer.
 */
using System;
using UnityEngine;

/// <summary>
/// 一把枪的运行状态：弹夹、备弹、换弹，以及加上玩家技能后的枪械参数
/// </summary>
public class Gun : MonoBehaviour
{
    public int gunId;
    //弹夹里的子弹
    public int curClip;
    //备用子弹
    public int AllClipNum;
    /// <summary>
    /// 换弹完成 (弹夹子弹, 备用子弹)
    /// </summary>
    public Action<int, int> reloadFinishEvent;

    //加上技能后的参数，每次开枪复制一份给子弹
    public GunDataParam gunData;
    public bool isReloading;
    //下次可以开枪的时间
    public float nextShootTime;

    public void Init(int gunId)
    {
        this.gunId = gunId;
        gunData = GunData.Instance.GetGunDataParam(gunId);
        ApplySkill();
        // Skills are applied first, so the reserve starts from the boosted allClipNum. For
        // example, 30 rounds at level 2 become round(30 × 1.2) = 36.
        curClip = gunData.cartridgeClipCapacity;
        AllClipNum = gunData.allClipNum;
    }

    /// <summary>
    /// 技能每级10%（霰弹枪子弹数每级+1）
    /// </summary>
    private void ApplySkill()
    {
        PlayerData playerData = PlayerData.Instance;
        //所有猎人：储存弹药数量
        int lv = playerData.GetSkillPoint(SkillEffectType.All_AddSpareBulletsAmount);
        gunData.allClipNum = Mathf.RoundToInt(gunData.allClipNum * (1 + lv * 0.1f));
        switch (gunData.gunType)
        {
            case GunType.Sniper:
                //瞄准速度：开镜时间缩短
                lv = playerData.GetSkillPoint(SkillEffectType.Sniper_AddAimingSpeed);
                // Each level changes a value by 10%. Level 3 turns a 1 second raise time into 0.7
                // seconds.
                gunData.raiseGunTime *= 1 - lv * 0.1f;
                //射击距离：子弹飞行时间变长（射程 = 500 * bulletTime）
                lv = playerData.GetSkillPoint(SkillEffectType.Sniper_AddShootDistance);
                gunData.bulletTime *= 1 + lv * 0.1f;
                break;
            case GunType.Shotgun:
                lv = playerData.GetSkillPoint(SkillEffectType.Shotgun_ReduceRecoilAndCoolTime);
                gunData.recoil *= 1 - lv * 0.1f;
                gunData.shotCoolTime *= 1 - lv * 0.1f;
                lv = playerData.GetSkillPoint(SkillEffectType.Shotgun_AddNumberOfBulletsFired);
                gunData.bulletNum += lv;
                //流血/伤害+射程
                lv = playerData.GetSkillPoint(SkillEffectType.Shotgun_AddBleedAndDamageDistance);
                gunData.bleedDamage *= 1 + lv * 0.1f;
                gunData.damage *= 1 + lv * 0.1f;
                gunData.bulletTime *= 1 + lv * 0.1f;
                break;
        }
    }

    /// <summary>
    /// 本次开枪的子弹参数；狙击枪满弹夹的第一发吃"提升首发枪伤"技能
    /// </summary>
    public GunDataParam GetShootData()
    {
        GunDataParam data = gunData;
        // GunHanddle calls this before it lowers curClip, so only a shot from a full clip gets the
        // bonus. Level 2, for example, multiplies damage by 1.2.
        if (gunData.gunType == GunType.Sniper && curClip == gunData.cartridgeClipCapacity)
        {
            int lv = PlayerData.Instance.GetSkillPoint(SkillEffectType.Sniper_AddFirstShootDamage);
            data.damage *= 1 + lv * 0.1f;
        }
        return data;
    }

    /// <summary>
    /// 把备弹装进弹夹；无限子弹礼包时备弹不减少
    /// </summary>
    public void ReloadFinish()
    {
        isReloading = false;
        // Example: capacity 5, clip 1 and reserve 2 give a need of 4. Two rounds move into the
        // clip and the reserve drops to 0.
        int need = gunData.cartridgeClipCapacity - curClip;
        if (need > 0)
        {
            if (PlayerData.Instance.playerData.giftInfo.infiniteBulletEnable)
            {
                curClip += need;
            }
            else
            {
                int num = Mathf.Min(need, AllClipNum);
                curClip += num;
                AllClipNum -= num;
            }
        }
        // The event fires even when the clip was already full and nothing moved.
        if (reloadFinishEvent != null)
        {
            reloadFinishEvent(curClip, AllClipNum);
        }
    }
}
