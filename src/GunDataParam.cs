using System;

/// <summary>
/// Serializable lets Unity show and save it in the inspector. As a struct, assignment copies every
/// field rather than sharing one instance.
/// </summary>
[Serializable]
public struct GunDataParam
{
	//枪的类型
	public GunType gunType;
	//枪击伤害
	public float damage;
	//最大伤害
	public float maxDamage;
	//换弹时间
	public float reloadBulletSpeed;
	//最大换弹时间
	public float maxReloadBulletSpeed;
	//腰射精准度
	public float waistShotPrecision;
	//最大腰射精准度
	public float maxWaistShotPrecision;
	//弹夹容量
	public int cartridgeClipCapacity;
	//最大弹夹容量
	public float maxCartridgeClipCapacity;
	//弹夹个数
	public int allClipNum;
	//后坐力
	public float recoil;
	//最大后坐力
	public float maxRecoil;
	//射击冷却时间
	public float shotCoolTime;
	//起手上膛时间
	public float raiseGunTime;
	//换枪时间
	public float changeGunTime;
	//单笔流血量
	public float amountOfBleed;
	//子弹数量
	public int bulletNum;
	//子弹持续时间
	public float bulletTime;
	//子弹穿透力
	public float bulletPenetrate;
	//完整性降低量
	public float integrityReduce;
	//流血时间
	public float bleedTime;
	//每秒流血伤害
	public float bleedDamage;
}
