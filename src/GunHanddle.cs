/*
 * Owns the player's guns and turns input into shots, reloads, zooms and weapon switches. Guns are
 * created on first use as inactive child objects and cached by id, so each one keeps its clip and
 * reserve across switches. Switching and reloading start TimeManager tasks. Until a switch ends,
 * isSwitching blocks shooting, reloading and zooming through CanUseGun, and a gun's isReloading
 * blocks shooting and further reloads. Each shot spawns pooled bullets and gives each bullet the
 * shot data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家身上的枪械控制：装备的两把枪（枪械仓库）、开枪、换弹、开镜、切枪
/// </summary>
public class GunHanddle : MonoBehaviour
{
    public static GunHanddle Instance;

    /// <summary>
    /// 切枪完成（界面恢复枪械按钮）
    /// </summary>
    public Action SwitchGunEndAction;

    public bool isZooming;

    //子弹在GamePSPool中的预制体名
    public string bulletPrefabName = "AS_Bullet";
    //腰射精准度为0时的最大散布角度
    public float maxSpreadAngle = 10f;

    //枪械仓库
    private Dictionary<int, Gun> gunDict = new Dictionary<int, Gun>();
    private Gun curGun;
    private bool isSwitching;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 按已装备列表准备好枪（FPSController.Init调用）
    /// </summary>
    public void Init()
    {
        int[] equippedGunIDList = PlayerData.Instance.playerData.WeaponInfo.equippedGunIDList;
        for (int i = 0; i < equippedGunIDList.Length; i++)
        {
            // An id of 0 marks an empty equipment slot, and no gun is made for it.
            if (equippedGunIDList[i] != 0)
            {
                GetGun(equippedGunIDList[i]);
            }
        }
    }

    /// <summary>
    /// 从仓库取枪，没有就创建一把满弹的
    /// </summary>
    public Gun GetGun(int gunId)
    {
        Gun gun;
        if (gunDict.TryGetValue(gunId, out gun))
        {
            return gun;
        }
        // The new object is named after the gun's prefab name and placed at this transform's
        // origin. It stays inactive until SwitchGun turns it on.
        GameObject gunObj = new GameObject(GunData.Instance.GetPrefabName(gunId));
        gunObj.transform.SetParent(transform);
        gunObj.transform.localPosition = Vector3.zero;
        gunObj.transform.localEulerAngles = Vector3.zero;
        gunObj.SetActive(false);
        gun = gunObj.AddComponent<Gun>();
        gun.Init(gunId);
        gunDict.Add(gunId, gun);
        return gun;
    }

    public void SwitchGun(int gunId)
    {
        // Zoom ends first, so the camera is not left zoomed across the switch.
        if (isZooming)
        {
            StopZoom();
        }
        Gun gun = GetGun(gunId);
        if (curGun != null && curGun != gun)
        {
            curGun.gameObject.SetActive(false);
        }
        curGun = gun;
        curGun.gameObject.SetActive(true);
        isSwitching = true;
        // Actions stay blocked for the new gun's changeGunTime. Then SwitchGunEnd clears the flag
        // and tells listeners.
        TimeManager.Instance.AddTimeTask(curGun.gunData.changeGunTime, false, SwitchGunEnd);
    }

    private void SwitchGunEnd()
    {
        isSwitching = false;
        if (SwitchGunEndAction != null)
        {
            SwitchGunEndAction();
        }
    }

    public void Shoot()
    {
        if (!CanUseGun() || curGun.isReloading)
        {
            return;
        }
        if (curGun.curClip <= 0 || Time.time < curGun.nextShootTime)
        {
            return;
        }
        // The shot data is read before curClip drops, so the sniper's first-shot bonus can still
        // see the full clip.
        GunDataParam shootData = curGun.GetShootData();
        curGun.curClip--;
        // Fire rate comes from pushing nextShootTime forward by shotCoolTime.
        curGun.nextShootTime = Time.time + curGun.gunData.shotCoolTime;

        Transform aim = Camera.main.transform;
        // 慢镜头只给开镜的狙击枪，且场景中要有动作相机
        bool showSlowMotion = isZooming && shootData.gunType == GunType.Sniper && AS_ActionCamera.Instance != null;
        // Zoomed shots are exact. Hip shots give each bullet its own random pitch and yaw offset
        // in [-spread, spread], so shotgun pellets scatter independently.
        float spread = isZooming ? 0 : GetSpreadAngle(shootData);
        for (int i = 0; i < shootData.bulletNum; i++)
        {
            Quaternion rot = aim.rotation;
            if (spread > 0)
            {
                rot = rot * Quaternion.Euler((UnityEngine.Random.value * 2 - 1) * spread, (UnityEngine.Random.value * 2 - 1) * spread, 0);
            }
            // Only the first bullet can trigger slow motion.
            FireBullet(aim.position, rot, shootData, showSlowMotion && i == 0);
        }
        AnimalMgr.Instance.GunShoot();
    }

    //每颗子弹拿一份参数（子弹会改自己的伤害和穿透）
    private void FireBullet(Vector3 pos, Quaternion rot, GunDataParam data, bool showSlowMotion)
    {
        // 延迟-1、寿命-1：不由特效池摆放和回收，子弹自己回收
        GamePSParam psParam = new GamePSParam(bulletPrefabName, -1, null, -1, pos, Vector3.one, rot.eulerAngles);
        GamePSPool.Instance.PlayPS(ref psParam);
        // Position and rotation are set again on the transform that comes back through the ref
        // parameter, before the bullet is initialized.
        psParam.psTrans.position = pos;
        psParam.psTrans.rotation = rot;
        psParam.psTrans.GetComponent<AS_Bullet>().Init(psParam, data, showSlowMotion);
    }

    private float GetSpreadAngle(GunDataParam data)
    {
        // Example: maxSpreadAngle 10 and precision 60 out of 100 give 10 × (1 − 0.6) = 4 degrees.
        // Full precision gives 0.
        return maxSpreadAngle * (1 - data.waistShotPrecision / data.maxWaistShotPrecision);
    }

    /// <summary>
    /// 弹夹不满且有备弹（或无限子弹）时，经过换弹时间把备弹装进弹夹
    /// </summary>
    public void Reload()
    {
        if (!CanUseGun() || curGun.isReloading)
        {
            return;
        }
        if (curGun.curClip >= curGun.gunData.cartridgeClipCapacity)
        {
            return;
        }
        if (curGun.AllClipNum <= 0 && !PlayerData.Instance.playerData.giftInfo.infiniteBulletEnable)
        {
            return;
        }
        // The gun is kept in a local, so the timer finishes the reload on the gun that started it,
        // even after a switch.
        Gun gun = curGun;
        gun.isReloading = true;
        TimeManager.Instance.AddTimeTask(gun.gunData.reloadBulletSpeed, false, gun.ReloadFinish);
    }

    /// <summary>
    /// 开镜/关镜（只有狙击枪）
    /// </summary>
    public void Zoom()
    {
        if (!CanUseGun() || curGun.gunData.gunType != GunType.Sniper)
        {
            return;
        }
        if (isZooming)
        {
            StopZoom();
        }
        else
        {
            isZooming = true;
            // The gun's raiseGunTime, already shortened by the sniper aiming skill, goes to the
            // camera zoom.
            CameraController.Instance.Zoom(curGun.gunData.raiseGunTime);
        }
    }

    private void StopZoom()
    {
        isZooming = false;
        CameraController.Instance.StopZoom();
    }

    private bool CanUseGun()
    {
        // Gun actions are also blocked while the player is dead.
        return curGun != null && !isSwitching && !FPSController.Instance.isDead;
    }
}
