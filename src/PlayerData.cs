/*
 * Holds the player's save data: a PlayerDataParam tree read as JSON in the constructor and written
 * back by SaveData. Properties read and write the nested fields; some raise change callbacks or
 * log events through the SDK utility, and the Exp setter turns surplus experience into level-ups.
 * Other methods manage skills (unlocking, levels, remaining points), guns (owned list and two
 * equip slots), unlocked levels, three reward-mission slots, guide flags and re-granting purchased
 * gifts. The plain classes that follow define the JSON shape and the defaults a fresh save starts
 * with.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Newtonsoft.Json;
using UnityEngine;

public class PlayerData : IJsonData<PlayerData>
{
    public PlayerDataParam playerData;

    /// <summary>
    /// 当金币数量改变回调
    /// </summary>
    public Action<int> CoinChangeEvent;
   
    /// <summary>
    /// 当经验改变回调
    /// </summary>
    public Action<int> ExpChangeEvent;

    /// <summary>
    /// 当玩家等级改变回调
    /// </summary>
    public Action<int> LevelChangeEvent;

    /// <summary>
    /// 当血量恢复道具数量改变回调
    /// </summary>
    public Action<int> HpRecoverCountChangeEvent;

    public PlayerData()
    {
        // InitData comes from the IJsonData base and supplies the stored JSON text, which is
        // deserialized into the whole data tree.
        var _dataStr = InitData("PlayerData", true, false);
        playerData = JsonConvert.DeserializeObject<PlayerDataParam>(_dataStr);
    }


    public void SaveData()
    {
        string _dataStr = JsonConvert.SerializeObject(playerData);
        // Calls the inherited string overload; changes made through this class persist only once
        // this method runs.
        SaveData(_dataStr);
    }

    /// <summary>
    /// 清空所有Action
    /// </summary>
    public void ClearAction()
    {
        // Callbacks are plain delegate fields, so listeners must be cleared this way (for example
        // when a panel is torn down) or they remain referenced.
        CoinChangeEvent = null;
        ExpChangeEvent = null;
        LevelChangeEvent = null;
        HpRecoverCountChangeEvent = null;
    }

    /// <summary>
    /// 金币数量
    /// </summary>
    public int Coin
    {
        get
        {
            return playerData.playerInfo.coin;
        }
        set
        {
            playerData.playerInfo.coin = value;
            // The coin callback fires only while the application is playing; HpRecoverCount and
            // PlayerLevel notify their listeners regardless.
            if (CoinChangeEvent != null && Application.isPlaying)
            {
                CoinChangeEvent(value);
            }
        }
    }
    /// <summary>
    /// 扩展技能点数
    /// </summary>
    public int ExtSkillPoint
    {
        get
        {
            return playerData.playerInfo.extSkillPoint;
        }
        set
        {
            // No callback or range check; GetSurplusSkillPoint adds this value to the player
            // level.
            playerData.playerInfo.extSkillPoint = value;
        }
    }

    /// <summary>
    /// 经验
    /// </summary>
    public int Exp
    {
        get
        {
            return playerData.playerInfo.exp;
        }
        set
        {
            int _exp = value;
            // The requirement is looked up for the level in effect at this nesting depth, because
            // the recursive assignment below runs after PlayerLevel has been raised.
            int _needExp = PlayerExpData.Instance.GetLevelNeedExp(PlayerLevel);
            if (_exp >= _needExp)
            {
                // When the table returns zero or less for a level and the value is at or above it,
                // nothing is written, so experience stops accumulating at that level.
                if (_needExp > 0)
                {
                    _exp -= _needExp;
                    PlayerLevel++;
                    // Recursion handles multiple level-ups. If each level needs 100 and level 3
                    // needs 200, setting 250 at level 1 stores 50 at level 3, and ExpChangeEvent
                    // fires once per depth, three times, each with 50.
                    Exp = _exp;
                }
            }
            else
            {
                playerData.playerInfo.exp = value;
            }
            // Listeners get the stored exp (after any level-up). An exception thrown by a listener
            // is logged and does not reach the caller.
            try
            {
                if (ExpChangeEvent != null && Application.isPlaying)
                {
                    ExpChangeEvent(playerData.playerInfo.exp);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + " " + e.StackTrace);
            }
        }
    }

    /// <summary>
    /// 血量恢复道具数量
    /// </summary>
    public int HpRecoverCount
    {
        get
        {
            return playerData.playerInfo.hpRecoverProp;
        }
        set
        {
            playerData.playerInfo.hpRecoverProp = value;
            if (HpRecoverCountChangeEvent != null)
            {
                HpRecoverCountChangeEvent(value);
            }
        }
    }

    /// <summary>
    /// 玩家等级
    /// </summary>
    public int PlayerLevel
    {
        get
        {
            return playerData.playerInfo.playerLevel;
        }
        set
        {
            playerData.playerInfo.playerLevel = value;
            // The level-up event is logged only in play mode; LevelChangeEvent fires even outside
            // play mode.
            if (Application.isPlaying)
            {
                LorbetraSdkUtil.GetInstance().LogEvent("PlayerLv", value.ToString());
            }
            if (LevelChangeEvent != null)
            {
                LevelChangeEvent(value);
            }
        }
    }

    /// <summary>
    /// 当前选择的关卡ID
    /// </summary>
    public int CurSelectLevelId
    {
        get
        {
            return playerData.playerInfo.selectLevelId;
        }
        set
        {
            playerData.playerInfo.selectLevelId = value;
        }
    }

    /// <summary>
    /// 判断玩家今天是否能领取金币
    /// </summary>
    /// <returns></returns>
    public bool GetCanGetGiftState()
    {
        // Any count above zero counts as available; nothing here decrements it.
        return playerData.playerInfo.dailyGiftTimes > 0;
    }

    /// <summary>
    /// 获取玩家某技能ID技能Param
    /// </summary>
    /// <param name="skillID"></param>
    /// <returns></returns>
    public PlayerSkillParam GetPlayerSkillParam(int skillID)
    {
        List<PlayerSkillParam> _unlockSkillList = playerData.skillinfo.unlockSkillList;
        for (int i = 0; i < _unlockSkillList.Count; i++)
        {
            if (_unlockSkillList[i].skillID == skillID)
            {
                return _unlockSkillList[i];
            }
        }
        //没有解锁，从表格中获取
        return new PlayerSkillParam(skillID, 0);
    }

    /// <summary>
    /// 给某技能增加等级（）
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="point"></param>
    public void AddSkillPoint(int skillId, int point = 1)
    {
        var param = GetPlayerSkillParam(skillId);
        // Level 0 means not unlocked: the skill is unlocked at level 1 and point is not applied.
        // Otherwise the stored object is raised by point.
        if (param.skillLevel == 0)
        {
            UnlockSkill(skillId);
        }
        else
        {
            param.skillLevel += point;
        }
        LorbetraSdkUtil.GetInstance().LogEvent("Upgrade_Skill", new Dictionary<string, string>
        {
            {"state",skillId.ToString() }
        });
    }

    /// <summary>
    /// 解锁某技能ID
    /// </summary>
    /// <param name="skillID"></param>
    public void UnlockSkill(int skillID)
    {
        PlayerSkillParam _skillParam = new PlayerSkillParam(skillID, 1);
        playerData.skillinfo.unlockSkillList.Add(_skillParam);
        Debug.Log(StringUtils.Format("解锁技能_{0}", skillID));
    }

    /// <summary>
    /// 获取某技能ID是否解锁
    /// </summary>
    /// <param name="skillID"></param>
    /// <returns></returns>
    public bool GetSkillUnlockState(int skillID)
    {
        // A prerequisite ID of 0 means no prerequisite. Otherwise the skill is available once the
        // prerequisite reaches its maximum level: with max 3, a level of 3 gives true, while 2 or
        // not unlocked (level 0) gives false.
        int lastSkillId = PlayerSkillData.Instance.GetLastSkillID(skillID);
        if (lastSkillId == 0)
        {
            //没有上级技能
            return true;
        }
        //判断对应类型的技能有没有升满
        int maxLevel = PlayerSkillData.Instance.GetMaxLevel(lastSkillId);

        int curLevel = GetPlayerSkillParam(lastSkillId).skillLevel;

        return curLevel >= maxLevel;
    }

    /// <summary>
    /// 获取某技能类型已点数等级并转换为OutPut值
    /// </summary>
    /// <param name="skillId"></param>
    /// <returns></returns>
    public int GetSkillPoint(SkillEffectType skillEffectType)
    {
        // The enum value is used directly as a skill ID, so SkillEffectType values must equal the
        // matching skill IDs.
        int _type = (int)skillEffectType;
        PlayerSkillParam _skillParam = GetPlayerSkillParam(_type);
        return _skillParam.skillLevel;
    }

    /// <summary>
    /// 获取剩余的技能点数
    /// </summary>
    /// <returns></returns>
    public int GetSurplusSkillPoint()
    {
        int _playerLevel = playerData.playerInfo.playerLevel;
        List<PlayerSkillParam> unlockSkillList = playerData.skillinfo.unlockSkillList;

        int _curPoint = 0;
        for (int i = 0; i < unlockSkillList.Count; i++)
        {
            _curPoint = _curPoint + unlockSkillList[i].skillLevel;
        }

        // Available points equal player level plus bonus points minus the sum of all unlocked
        // skill levels. Level 5, bonus 2 and skills at 3 and 1 leave 3. The result can go negative
        // if levels exceed that total.
        int surplusPoint = _playerLevel + playerData.playerInfo.extSkillPoint - _curPoint;
        return surplusPoint;
    }

    /// <summary>
    /// 重置技能
    /// </summary>
    public void ResetAllSkill()
    {
        // After a reset, every point from level and bonus becomes available again through
        // GetSurplusSkillPoint.
        playerData.skillinfo.unlockSkillList.Clear();
    }

    /// <summary>
    /// 获取当前装备枪械
    /// </summary>
    /// <returns></returns>
    public int[] GetCurEquippedGun()
    {
        int[] _equippedGunArr = playerData.WeaponInfo.equippedGunIDList;
        // Returns the saved array itself, so writing to it changes the save data.
        return _equippedGunArr;
    }

    /// <summary>
    /// 判断某枪是否被购买
    /// </summary>
    /// <param name="gunID"></param>
    /// <returns></returns>
    public bool GetGunIsBuy(int gunID)
    {
        List<int> _ownerGun = playerData.WeaponInfo.ownedGunIDList;
        return _ownerGun.Contains(gunID);
    }

    /// <summary>
    /// 获取某枪是否装备
    /// </summary>
    /// <param name="gunID"></param>
    /// <returns></returns>
    public bool GetGunIsEquipped(int gunID)
    {
        int[] _equippedGunArr = playerData.WeaponInfo.equippedGunIDList;
        for (int i = 0; i < _equippedGunArr.Length; i++)
        {
            if (_equippedGunArr[i] == gunID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 购买枪械
    /// </summary>
    /// <param name="gunID"></param>
    public void BuyGun(int gunID)
    {
        // Owning a gun twice is prevented here, so the reissue loop in SetOrderReissuePayIndex can
        // call this for every gun safely.
        if (playerData.WeaponInfo.ownedGunIDList.Contains(gunID))
        {
            return;
        }
        playerData.WeaponInfo.ownedGunIDList.Add(gunID);
        LorbetraSdkUtil.GetInstance().LogEvent("Get_Gun", new Dictionary<string, string>
        {
            {"state",gunID.ToString() }
        });
    }

    /// <summary>
    /// 装备枪械
    /// </summary>
    /// <param name="gunID"></param>
    public void EquipGun(int gunID, int CTindex)
    {
        int _beforeGunId = 0;
        int _index = 0;//保证每次只取替换不一样的那个
        // CTindex is a 1-based slot number. The loop records the gun in the last slot other than
        // the target, which with two slots is the other slot.
        for (int i = 0; i < playerData.WeaponInfo.equippedGunIDList.Length; i++)
        {
            if (i != CTindex - 1)
            {
                _beforeGunId = playerData.WeaponInfo.equippedGunIDList[i];
                _index = i;
            }
        }

        // If the other slot already holds this gun, the two slots are swapped instead, so the same
        // gun never fills both. From {11,0}, EquipGun(11,2) gives {0,11}, and EquipGun(15,2) gives
        // {11,15}.
        if (_beforeGunId == gunID)
        {
            ExchangeGun();
            return;
        }
        else
        {
            playerData.WeaponInfo.equippedGunIDList[CTindex - 1] = gunID;
        }

        LorbetraSdkUtil.GetInstance().LogEvent("Use_Gun", new Dictionary<string, string>
        {
            {"state",gunID.ToString() }
        });
    }

    /// <summary>
    /// 交换已装备的枪的位置
    /// </summary>
    public void ExchangeGun()
    {
        // Swaps slots 0 and 1; the array must hold at least two entries.
        int _tempId = playerData.WeaponInfo.equippedGunIDList[0];
        playerData.WeaponInfo.equippedGunIDList[0] = playerData.WeaponInfo.equippedGunIDList[1];
        playerData.WeaponInfo.equippedGunIDList[1] = _tempId;
    }

    /// <summary>
    /// 获取关卡是否解锁
    /// </summary>
    /// <param name="levelID"></param>
    /// <returns></returns>
    public bool GetLevelIsUnlock(int levelID)
    {
        bool _result = false;
        for (int i = 0; i < playerData.LevelInfo.unlockLevelList.Count; i++)
        {
            if (levelID == playerData.LevelInfo.unlockLevelList[i].levelID)
            {
                _result = true;
                break;
            }
        }
        return _result;
    }

    /// <summary>
    /// 获取已解锁的关卡ID最大值
    /// </summary>
    /// <returns></returns>
    public int GetMaxUnlockLevelID()
    {
        // Starts at 101, so the result is never below 101 and an empty list also returns 101.
        int result = 101;
        for (int i = 0; i < playerData.LevelInfo.unlockLevelList.Count; i++)
        {
            result = playerData.LevelInfo.unlockLevelList[i].levelID > result ? playerData.LevelInfo.unlockLevelList[i].levelID : result;
        }
        return result;
    }

    /// <summary>
    /// 解锁某关卡
    /// </summary>
    /// <param name="levelID"></param>
    public void UnlockLevel(int levelID)
    {
        if (!GetLevelIsUnlock(levelID))
        {
            Debug.Log("解锁LevelID - " + levelID);
            // New entries start as not yet challenged; the check above keeps level IDs unique in
            // the list.
            playerData.LevelInfo.unlockLevelList.Add(new LevelInfoParam(levelID, true));
            LorbetraSdkUtil.GetInstance().LogEvent("Level", levelID.ToString());
        }
    }

    /// <summary>
    /// 根据当前关卡判断是否为此阶段最大关卡
    /// 其余为根据最大解锁关卡确定
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public bool GetIsCurMaxLevel(int levelId)
    {
        // These three level IDs always count as a maximum level, whatever has been unlocked.
        if (levelId == 108 || levelId == 208 || levelId == 308)
        {
            return true;
        }

        int maxLevel = GetMaxUnlockLevelID();
        if (levelId == maxLevel)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 某图是否为第一次挑战
    /// </summary>
    /// <param name="levelID"></param>
    /// <returns></returns>
    public bool GetIsFirstChallenge(int levelID)
    {
        for (int i = 0; i < playerData.LevelInfo.unlockLevelList.Count; i++)
        {
            if (levelID == playerData.LevelInfo.unlockLevelList[i].levelID)
            {
                return playerData.LevelInfo.unlockLevelList[i].isUnChallenge;
            }
        }
        // A level that is not unlocked is reported as not a first challenge.
        return false;
    }

    /// <summary>
    /// 设置为已挑战
    /// </summary>
    /// <param name="levelid"></param>
    public void SetIsFirstChallenge(int levelid)
    {
        for (int i = 0; i < playerData.LevelInfo.unlockLevelList.Count; i++)
        {
            if (levelid == playerData.LevelInfo.unlockLevelList[i].levelID)
            {
                playerData.LevelInfo.unlockLevelList[i].isUnChallenge = false;
            }
        }
    }

    /// <summary>
    /// 获取某奖励任务ID的数据
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public RewardMissionInfoParam GetRewardMissionInfoParam(int itemID)
    {
        // itemID is 1-based; the default array has three slots, so IDs outside 1 to 3 throw
        // IndexOutOfRangeException.
        return playerData.rewardMissionInfo.rewardMissionInfoParams[itemID - 1];
    }

    /// <summary>
    /// 设置Mission为等待刷新
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public RewardMissionInfoParam SetRewardMissionCountDown(int itemID)
    {
        playerData.rewardMissionInfo.rewardMissionInfoParams[itemID - 1].missionState = MissionState.CountDown;
        // The countdown ends ten minutes after the local time now, stored as text from
        // Util.DateTime2TimeStamp; the kill count and mission ID are reset along with it.
        playerData.rewardMissionInfo.rewardMissionInfoParams[itemID - 1].countDownTimeStamp = Util.DateTime2TimeStamp(System.DateTime.Now.AddMinutes(10d)).ToString();
        playerData.rewardMissionInfo.rewardMissionInfoParams[itemID - 1].curKillCount = 0;
        playerData.rewardMissionInfo.rewardMissionInfoParams[itemID - 1].missionID = 0;

        return playerData.rewardMissionInfo.rewardMissionInfoParams[itemID - 1];
    }

    /// <summary>
    /// 获取一个新的Mission
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="missionID"></param>
    /// <returns></returns>
    public RewardMissionInfoParam GetNewRewardMission(int itemID, int missionID)
    {
        playerData.rewardMissionInfo.rewardMissionInfoParams[itemID - 1].missionState = MissionState.UnderWay;
        playerData.rewardMissionInfo.rewardMissionInfoParams[itemID - 1].missionID = missionID;
        playerData.rewardMissionInfo.rewardMissionInfoParams[itemID - 1].curKillCount = 0;
        // "0" matches the default timestamp given to slots in RewardMissionInfo.
        playerData.rewardMissionInfo.rewardMissionInfoParams[itemID - 1].countDownTimeStamp = "0";

        return playerData.rewardMissionInfo.rewardMissionInfoParams[itemID - 1];
    }

    /// <summary>
    /// 增加道具个数
    /// </summary>
    /// <param name="propID"></param>
    /// <param name="propCount"></param>
    public void AddPropCount(int propID, int propCount)
    {
        // Only Coin and Exp are handled; other prop IDs are silently ignored. Going through the
        // properties means the callbacks fire and Exp can trigger level-ups.
        switch ((PropType)propID)
        {
            case PropType.Coin:
                Coin += propCount;
                break;
            case PropType.Exp:
                Exp += propCount;
                break;
        }
    }

    /// <summary>
    /// 增加道具个数
    /// </summary>
    /// <param name="rewardPropParams"></param>
    public void AddPropCount(RewardPropParam[] rewardPropParams)
    {
        for (int i = 0; i < rewardPropParams.Length; i++)
        {
            AddPropCount(rewardPropParams[i].propID, rewardPropParams[i].propCount);
        }
    }

    /// <summary>
    /// 增加道具
    /// </summary>
    /// <param name="rewardPropParam"></param>
    public void AddPropCount(RewardPropParam rewardPropParam)
    {
        AddPropCount(rewardPropParam.propID, rewardPropParam.propCount);
    }

    /// <summary>
    /// 设置当前关卡的任务
    /// </summary>
    /// <param name="levelID"></param>
    public void SetLevelMission(int levelID)
    {
        if (playerData.levelMissionInfo.targetAnimalParams != null)
        {
            // The previous list is emptied, then the field is pointed at the list returned by
            // GetTargetAnimalParam, and the mission state goes back to UnFinish.
            playerData.levelMissionInfo.targetAnimalParams.Clear();
        }
        playerData.levelMissionInfo.curLevelID = levelID;
        List<LevelMissionTargetAnimalParam> _targetAnimaldata = LevelUIData.Instance.GetTargetAnimalParam(levelID);
        playerData.levelMissionInfo.targetAnimalParams = _targetAnimaldata;
        playerData.levelMissionInfo.missionState = LevelMissionState.UnFinish;
    }

    /// <summary>
    /// 设置新手引导
    /// 当其中有未触发状态的直接触发其他所有指引
    /// </summary>
    /// <param name="guideState"></param>
    public void SetGuideActive(bool guideState)
    {
        // Only false has an effect: it marks all six guide steps as done, after which
        // GetGuideAllComplishState returns true. Passing true changes nothing.
        if (!guideState)
        {
            Debug.Log(!guideState);
            if (!playerData.guideInfo.firstEnterGame)
            {
                playerData.guideInfo.firstEnterGame = true;
            }
            if (!playerData.guideInfo.firstEnterHunterPanel)
            {
                playerData.guideInfo.firstEnterHunterPanel = true;
            }
            if (!playerData.guideInfo.firstEnterRewardMissionPanel)
            {
                playerData.guideInfo.firstEnterRewardMissionPanel = true;
            }
            if (!playerData.guideInfo.firstEnterWeaponPanel)
            {
                playerData.guideInfo.firstEnterWeaponPanel = true;
            }
            if (!playerData.guideInfo.firstShowTraceGuide)
            {
                playerData.guideInfo.firstShowTraceGuide = true;
            }
            if (!playerData.guideInfo.firstShowTrophyGuide)
            {
                playerData.guideInfo.firstShowTrophyGuide = true;
            }
        }
    }

    /// <summary>
    /// 获取所有引导是否已经进行过了
    /// </summary>
    /// <returns></returns>
    public bool GetGuideAllComplishState()
    {
        return playerData.guideInfo.firstEnterGame &&
            playerData.guideInfo.firstEnterHunterPanel &&
            playerData.guideInfo.firstEnterRewardMissionPanel &&
            playerData.guideInfo.firstEnterWeaponPanel &&
            playerData.guideInfo.firstShowTraceGuide &&
            playerData.guideInfo.firstShowTrophyGuide;
    }

    /// <summary>
    /// 根据礼包版本类型获取礼包版本类
    /// </summary>
    /// <param name="giftVersionType"></param>
    /// <returns></returns>
    public BaseGiftVersionParam GetGiftVersionParam(GiftVersionType giftVersionType)
    {
        switch (giftVersionType)
        {
            case GiftVersionType.ShenHe:
                return playerData.giftInfo.shenhe;
            case GiftVersionType.LiBaoBai:
                return playerData.giftInfo.libaobai;
            case GiftVersionType.LiBaoHei:
                return playerData.giftInfo.libaohei;
        }
        // Also returned for unknown types; the three fields start null in GiftDataParam unless the
        // save or other code fills them.
        return null;
    }

    /// <summary>
    /// 领取礼包奖励
    /// </summary>
    /// <param name="payIndex"></param>
    public void SetOrderReissuePayIndex(int payIndex)
    {
        // payIndex is cast to GiftType. Each known case grants its reward, sets its purchase flag
        // and shows a tip panel; unknown values do nothing, and SaveData is not called here.
        switch ((GiftType)payIndex)
        {
            case GiftType.Coin_20000:
                AddCoinNum(20000);
                PlayerData.Instance.playerData.giftInfo.coin20000BuyState = true;
                TipsPanel.Instance.SetData("提示", "20000金币奖励补发成功", null, null, 0, 0);
                UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                break;
            case GiftType.Coin_100000:
                AddCoinNum(100000);
                PlayerData.Instance.playerData.giftInfo.coin100000BuyState = true;
                TipsPanel.Instance.SetData("提示", "100000金币奖励补发成功", null, null, 0, 0);
                UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                break;
            case GiftType.InfiniteBullet:
                PlayerData.Instance.playerData.giftInfo.infiniteBulletEnable = true;
                TipsPanel.Instance.SetData("提示", "奖励补发成功,解锁无限子弹功能", null, null, 0, 0);
                UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                break;
            case GiftType.MapTips:
                PlayerData.Instance.playerData.giftInfo.mapTipsEnable = true;
                TipsPanel.Instance.SetData("提示", "奖励补发成功,解锁地图提示功能", null, null, 0, 0);
                UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                break;
            case GiftType.Coin_50000:
                AddCoinNum(50000);
                PlayerData.Instance.playerData.giftInfo.coin50000BuyState = true;
                TipsPanel.Instance.SetData("提示", "50000金币奖励补发成功", null, null, 0, 0);
                UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                break;
            case GiftType.SkillPoint_5:
                PlayerData.Instance.playerData.giftInfo.skillPoint5 = true;
                TipsPanel.Instance.SetData("提示", "5点技能点励补发成功", null, null, 0, 0);
                UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                // Overload resolution picks the private single-argument AddSkillPoint, because it
                // needs no default value, so this adds 5 bonus skill points rather than leveling a
                // skill with ID 5.
                AddSkillPoint(5);
                break;
            case GiftType.Weapon:
                PlayerData.Instance.playerData.giftInfo.weaponEnable = true;
                TipsPanel.Instance.SetData("提示", "奖励补发成功,武器解锁补发成功", null, null, 0, 0);
                UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                var _weaponIDList = GunData.Instance.GetIDList();
                for (int i = 0; i < _weaponIDList.Count; i++)
                {
                    // Every ID from GunData is parsed with int.Parse, which throws on a
                    // non-numeric entry; guns already owned are skipped by BuyGun.
                    PlayerData.Instance.BuyGun(int.Parse(_weaponIDList[i]));
                }
                break;
            case GiftType.SkillPoint_20:
                PlayerData.Instance.playerData.giftInfo.skillPoint20 = true;
                TipsPanel.Instance.SetData("提示", "20点技能点励补发成功", null, null, 0, 0);
                UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                // Same overload choice as above: adds 20 bonus points.
                AddSkillPoint(20);
                break;
        }
    }

    /// <summary>
    /// 给予礼包购买金币奖励
    /// </summary>
    /// <param name="num"></param>
    private void AddCoinNum(int num)
    {
        // Uses the Coin setter, so CoinChangeEvent fires in play mode.
        PlayerData.Instance.Coin += num;
    }

    /// <summary>
    /// 给予礼包购买技能点奖励
    /// </summary>
    /// <param name="num"></param>
    private void AddSkillPoint(int num)
    {
        PlayerData.Instance.ExtSkillPoint += num;
    }
}
/// <summary>
/// 玩家主存档中的所有数据
/// </summary>
public class PlayerDataParam
{
    /// <summary>
    /// Every section has an initializer, so a fresh save starts with default values everywhere.
    /// </summary>
    public PlayerInfoParam playerInfo = new PlayerInfoParam();
    public PlayerSkillInfo skillinfo = new PlayerSkillInfo();
    public WeaponInfo WeaponInfo = new WeaponInfo();
    public LevelInfo LevelInfo = new LevelInfo();
    public RewardMissionInfo rewardMissionInfo = new RewardMissionInfo();
    public LevelMissionInfo levelMissionInfo = new LevelMissionInfo();
    public GuideDataParam guideInfo = new GuideDataParam();
    public AdDataParam adInfo = new AdDataParam();
    public GiftDataParam giftInfo = new GiftDataParam();
}
public class PlayerInfoParam
{/// <summary>
 /// 金币数量
 /// </summary>
    public int coin = 0;
    /// <summary>
    /// 玩家等级	
    /// </summary>
    public int playerLevel = 1;
    /// <summary>
    /// 经验值
    /// </summary>
    public int exp;
    /// <summary>
    /// 当前选择的选图ID
    /// </summary>
    public int selectLevelId = 101;
    /// <summary>
    /// 上一次领取免费金币的日期
    /// </summary>
    public string lastGetGiftDateTime;
    /// <summary>
    /// 上一次登录日期时间
    /// </summary>
    public string lastLoginDateTime;
    /// <summary>
    /// 今日可领取免费金币次数
    /// </summary>
    public int dailyGiftTimes = 0;
    /// <summary>
    /// 血量恢复道具数量
    /// </summary>
    public int hpRecoverProp = 1;
    /// <summary>
    /// 判断语言类型
    /// </summary>
    public string languageType;
    /// <summary>
    /// 扩展技能点数
    /// </summary>
    public int extSkillPoint;
    /// <summary>
    /// Positions are kept as text in the "(x,y,z)" form shown by the default.
    /// </summary>
    public string lastQuitPos = "(0,0,0)";
    public string lastDeadPos = "(0,0,0)";
}
public class PlayerSkillInfo
{
    public List<PlayerSkillParam> unlockSkillList = new List<PlayerSkillParam>();
}
public class PlayerSkillParam
{
    public int skillID = -1;
    /// <summary>
    /// 当前技能的等级
    /// </summary>
    public int skillLevel = 0;
    public SkillEffectType skillEffectType;
    /// <summary>
    /// 当前技能的最大等级
    /// </summary>
    public int maxSkillLevel = 1;
    /// <summary>
    /// This is the only constructor, so Json.NET also calls it when loading a save, matching
    /// parameters by name. Loading therefore reads PlayerSkillData for the effect type and maximum
    /// level.
    /// </summary>
    public PlayerSkillParam(int skillID, int skillLevel)
    {
        this.skillID = skillID;
        this.skillLevel = skillLevel;
        this.skillEffectType = PlayerSkillData.Instance.GetSkillEffectType(skillID);
        this.maxSkillLevel = PlayerSkillData.Instance.GetMaxLevel(skillID);
    }
}
public class WeaponInfo
{
    /// <summary>
    /// 拥有所有枪械ID
    /// </summary>
    public List<int> ownedGunIDList = new List<int>();
    /// <summary>
    /// 已装备的枪械ID
    /// </summary>
    public int[] equippedGunIDList = new int[] { 11, 0 };
    /// <summary>
    /// 玩家所有枪的数据
    /// </summary>
    public List<WeaponParam> allGunList = new List<WeaponParam>();
}
public class LevelInfo
{
    /// <summary>
    /// Matches selectLevelId's default and the lower bound used by GetMaxUnlockLevelID.
    /// </summary>
    public int curLevelID = 101;
    public List<LevelInfoParam> unlockLevelList = new List<LevelInfoParam>();
}
public class LevelInfoParam
{
    /// <summary>
    /// 某关卡的ID
    /// </summary>
    public int levelID;
    /// <summary>
    /// 是不是第一次挑战
    /// </summary>
    public bool isUnChallenge = true;
    public LevelInfoParam(int levelID, bool isUnChallenge)
    {
        this.levelID = levelID;
        this.isUnChallenge = isUnChallenge;
    }
}
/// <summary>
/// 奖励任务状态列表
/// </summary>
public class RewardMissionInfo
{
    /// <summary>
    /// Three reward-mission slots, all locked at first, addressed by itemID - 1 in PlayerData.
    /// </summary>
    public RewardMissionInfoParam[] rewardMissionInfoParams =
     {
         new RewardMissionInfoParam(MissionState.Lock,0,0,"0"),
        new RewardMissionInfoParam(MissionState.Lock,0,0,"0"),
        new RewardMissionInfoParam(MissionState.Lock,0,0,"0")
     };
}
public class RewardMissionInfoParam
{
    public MissionState missionState;
    public int missionID;
    public int curKillCount;
    public string countDownTimeStamp;
    
    public RewardMissionInfoParam(MissionState missionState, int missionID, int curKillCount, string countDownTimeStamp)
    {
        this.missionState = missionState;
        this.missionID = missionID;
        this.curKillCount = curKillCount;
        this.countDownTimeStamp = countDownTimeStamp;
    }
}
/// <summary>
/// 关卡任务信息，包含所有任务动物，用于关卡初始化，战斗UI初始化
/// </summary>
public class LevelMissionInfo
{
    public int curLevelID;
    public LevelMissionState missionState;
    public List<LevelMissionTargetAnimalParam> targetAnimalParams = new List<LevelMissionTargetAnimalParam>();
}
public class LevelMissionTargetAnimalParam
{
    public int targetAnimalID;
    public int targetAnimalCount;
    public int curKillAnimalCount;
    /// <summary>
    /// curKillAnimalCount is left at its default of 0.
    /// </summary>
    public LevelMissionTargetAnimalParam(int animalID, int animalCount)
    {
        targetAnimalID = animalID;
        targetAnimalCount = animalCount;
    }
}
/// <summary>
/// 包含今日领取金币次数，当次数为0，免费金币按钮不显示
/// </summary>
public class AdDataParam
{
    public int todayCoinGiftTime = 0;
}
public class GiftDataParam
{
    public bool coin20000BuyState = false;
    public bool coin100000BuyState = false;
    public bool infiniteBulletEnable = false;
    public bool mapTipsEnable = false;
    public bool coin50000BuyState = false;
    public bool skillPoint5 = false;
    public bool weaponEnable = false;
    public bool skillPoint20 = false;

    public BaseGiftVersionParam shenhe;
    public BaseGiftVersionParam libaohei;
    public BaseGiftVersionParam libaobai;
}
public class BaseGiftVersionParam
{
    public string giftVersionName = string.Empty;
    public bool isAPackage = true;
    public bool isBPackage = true;
    public bool isCPackage = true;
    public List<BaseGiftInfoParam> giftInfoParams;

    //button动效控制
    public bool btnScaleEffectEnable = false;
    public bool btnFingerEffectEnable = false;
    public bool btnFxEffectEnable = false;

    public BaseGiftVersionParam(string giftVersionName)
    {
        // The name is set after the eight default gift entries are built; the list always starts
        // with exactly eight.
        this.giftVersionName = string.Empty;
        List<BaseGiftInfoParam> newList = new List<BaseGiftInfoParam>();
        newList.Add(new BaseGiftInfoParam());
        newList.Add(new BaseGiftInfoParam());
        newList.Add(new BaseGiftInfoParam());
        newList.Add(new BaseGiftInfoParam());
        newList.Add(new BaseGiftInfoParam());
        newList.Add(new BaseGiftInfoParam());
        newList.Add(new BaseGiftInfoParam());
        newList.Add(new BaseGiftInfoParam());
        giftInfoParams = newList;
        this.giftVersionName = giftVersionName;
    }
}
public class BaseGiftInfoParam
{
    public int triggerParam = 0;
    public string title = "礼包名字";
    public string rechargeTip = "计费提示";
    public int rechatgeTipSize = 30;
    public string giftContent = "礼包内容";
    public string btnText = "购买";
    /// <summary>
    /// Colors and touch sizes are stored as comma-separated text rather than numbers.
    /// </summary>
    public string btnTextColor = "1,1,1,1";
    public string buyBtnTouchSize = "100,100";
    public string closeBtnTouchSize = "100,100";
}
public class SettingDataParam
{
    /// <summary>
    /// 相机视野
    /// </summary>
    public CameraVisual cameraVisual;
    /// <summary>
    /// 音乐音量
    /// </summary>
    public float musicVol = 1f;
    /// <summary>
    /// 音效音量
    /// </summary>
    public float soundVol = 1f;
    /// <summary>
    /// 暂时废弃
    /// </summary>
    public DevicesQualityLevel detectQualityLevel = DevicesQualityLevel.UnKnow;
    /// <summary>
    /// 强制设置的画质类型
    /// </summary>
    public DevicesQualityLevel forceSetQualityLevel = DevicesQualityLevel.Mid;
    /// <summary>
    /// 镜头灵敏度
    /// </summary>
    public float sensitive = 1f;

}
