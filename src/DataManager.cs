/*
 * Turns player and dinosaur numbers into game-facing results. Score bands become badge types,
 * sprites and localized names; dinosaur level and integrity become rarity and integrity texts and
 * numeric grades; GetTotalScore combines these into the total that GetBadgeType bands. Text
 * methods pick a fixed Chinese key and pass it to LocalizationManager.Instance.GetText, and the
 * sprite method looks names up in the UI atlas. The remaining helpers read PlayerData and the
 * GunData, RewardMissionData and EnemyAnimalData tables to answer red-point, reward and panel
 * questions. Only SetGunRedPointState writes anything, and only to the guns' isShowRedPoint flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataManager : MonoSingletonBase<DataManager>
{
    public DataManager()
    {
    }

    /// <summary>
    /// Init does no work; every method reads the other singletons at call time.
    /// </summary>
    public override void Init()
    {

    }

    /// <summary>
    /// 获得徽章类型
    /// </summary>
    public BadgeType GetBadgeType(float totalScore)
    {
        // Each upper bound is inclusive: 400 is None, 400.5 is Bronze, 950 is Gold, and only
        // totals above 950 reach Diamond. The lower-bound checks repeat what the earlier branches
        // already rule out.
        if (totalScore <= 400)
        {
            return BadgeType.None;
        }
        else if (totalScore > 400 && totalScore <= 600)
        {
            return BadgeType.Bronze;
        }
        else if (totalScore > 600 && totalScore <= 800)
        {
            return BadgeType.Sliver;
        }
        else if (totalScore > 800 && totalScore <= 950)
        {
            return BadgeType.Gold;
        }
        else
        {
            return BadgeType.Diamond;
        }
    }

    /// <summary>
    /// 获取徽章图片
    /// </summary>
    public Sprite GetBadgeSprite(BadgeType badgeType)
    {
        // Any value not listed, including None, falls to the default sprite name, and every name
        // is resolved in AtlasType.UIAtlas.
        string spriteName = string.Empty;
        switch (badgeType)
        {
            case BadgeType.Bronze:
                spriteName = "duanwei-qingtong";
                break;
            case BadgeType.Sliver:
                spriteName = "duanwei-baiyin";
                break;
            case BadgeType.Gold:
                spriteName = "duanwei-huangjin";
                break;
            case BadgeType.Diamond:
                spriteName = "duanwei-zuanshi";
                break;
            default:
                spriteName = "wuduanwei";
                break;
        }
        return AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, spriteName);
    }
    /// <summary>
    /// 获取徽章文本
    /// </summary>
    public string GetBadgeText(BadgeType badgeType)
    {
        // The chosen Chinese string is a localization key rather than the shown text. None and any
        // unlisted value map to the default key.
        string badgeText = string.Empty;
        switch (badgeType)
        {
            case BadgeType.Bronze:
                badgeText = "青铜";
                break;
            case BadgeType.Sliver:
                badgeText = "白银";
                break;
            case BadgeType.Gold:
                badgeText = "黄金";
                break;
            case BadgeType.Diamond:
                badgeText = "钻石";
                break;
            default:
                badgeText = "无";
                break;
        }
        return LocalizationManager.Instance.GetText(badgeText);
    }

    /// <summary>
    /// 获得恐龙稀有度文本
    /// </summary>
    /// <param name="animalID">恐龙ID</param>
    /// <param name="animalLv">恐龙等级</param>
    public string GetDinosaurRarityText(int animalID, int animalLv)
    {
        // AnimalType values sit one below animal IDs, so ID 1 maps to enum value 0.
        AnimalType animalType = (AnimalType)(animalID - 1);
        string rarityText = string.Empty;
        // Each group of types has its own level bands, checked top-down so the first match wins.
        // For example, kaijiaolong at level 9 fails the <=2 and 3–7 bands, matches 8–10 and yields
        // the 稀有 key. The sanjiaolong/leilong and jilong groups have no 瑕疵 band.
        switch (animalType)
        {
            case AnimalType.caoshilong:
            case AnimalType.jianlong:
            case AnimalType.qiedanlong:
            case AnimalType.zhongtoulong:
                if (animalLv <= 3)
                {
                    rarityText = "瑕疵";
                }
                else if (animalLv >= 4 && animalLv <= 11)
                {
                    rarityText = "普通";
                }
                else if (animalLv >= 12 && animalLv <= 17)
                {
                    rarityText = "稀有";
                }
                else
                {
                    rarityText = "罕见";
                }
                break;
            case AnimalType.kaijiaolong:
                if (animalLv <= 2)
                {
                    rarityText = "瑕疵";
                }
                else if (animalLv >= 3 && animalLv <= 7)
                {
                    rarityText = "普通";
                }
                else if (animalLv >= 8 && animalLv <= 10)
                {
                    rarityText = "稀有";
                }
                else
                {
                    rarityText = "罕见";
                }
                break;
            case AnimalType.xunmenglong:
            case AnimalType.jialong:
                if (animalLv == 1)
                {
                    rarityText = "瑕疵";
                }
                else if (animalLv >= 2 && animalLv <= 5)
                {
                    rarityText = "普通";
                }
                else if (animalLv >= 6 && animalLv <= 8)
                {
                    rarityText = "稀有";
                }
                else
                {
                    rarityText = "罕见";
                }
                break;
            case AnimalType.sanjiaolong:
            case AnimalType.leilong:
                if (animalLv >= 1 && animalLv <= 2)
                {
                    rarityText = "普通";
                }
                else if (animalLv >= 3 && animalLv <= 4)
                {
                    rarityText = "稀有";
                }
                else
                {
                    rarityText = "罕见";
                }
                break;
            case AnimalType.niulong:
            case AnimalType.bawanglong:
                if (animalLv == 1)
                {
                    rarityText = "瑕疵";
                }
                else if (animalLv >= 2 && animalLv <= 4)
                {
                    rarityText = "普通";
                }
                else if (animalLv >= 5 && animalLv <= 6)
                {
                    rarityText = "稀有";
                }
                else
                {
                    rarityText = "罕见";
                }
                break;
            case AnimalType.jilong:
                if (animalLv == 1)
                {
                    rarityText = "普通";
                }
                else if (animalLv == 2)
                {
                    rarityText = "稀有";
                }
                else
                {
                    rarityText = "罕见";
                }
                break;
        }
        // An ID whose type has no case leaves rarityText empty; it is logged and returned as an empty
        // string rather than a localization key.
        if (string.IsNullOrEmpty(rarityText))
        {
            Debug.LogError(StringUtils.Format("id为{0}，等级{1}的恐龙数据有错误", animalID, animalLv));
            return string.Empty;
        }
        return LocalizationManager.Instance.GetText(rarityText);
    }

    /// <summary>
    /// 获得恐龙完整度文本
    /// </summary>
    public string GetDinosauriIntegrityText(float intergrity)
    {
        string integrityText = string.Empty;
        // Each band includes its lower bound: 90 and above, then 70 up to 90, then 40 up to 70.
        // Everything lower, negatives included, takes the last key, so 69.9 gives 普通.
        if (intergrity >= 90)
        {
            integrityText = "完美";
        }
        else if (intergrity >= 70 && intergrity < 90)
        {
            integrityText = "优秀";
        }
        else if (intergrity >= 40 && intergrity < 70)
        {
            integrityText = "普通";
        }
        else
        {
            integrityText = "残缺";
        }
        if (string.IsNullOrEmpty(integrityText))
        {
            Debug.LogError(StringUtils.Format("完整度为{0}，数据有错误", intergrity));
            return string.Empty;
        }
        return LocalizationManager.Instance.GetText(integrityText);
    }

    /// <summary>
    /// 获得恐龙稀有度等级(最大分数500)
    /// </summary>
    public int GetDinosaurRarityGrade(int animalID, int animalLv)
    {
        Debug.Log("AnimalID = " + animalID + "  AnimalLv = " + animalLv);
        int maxAnimalLevel = EnemyAnimalData.Instance.GetMaxLevel(animalID.ToString());
        // The grade is the level's share of the maximum level from EnemyAnimalData, scaled to 500
        // and floored. For level 3 of a maximum of 8, 3/8*500 = 187.5 becomes 187. The float cast
        // stops the division from truncating to 0, and a negative result is raised to 0.
        int rarityGrade = Mathf.FloorToInt(((float)animalLv / maxAnimalLevel) * 500);
        if (rarityGrade < 0)
        {
            return 0;
        }
        return rarityGrade;
    }

    /// <summary>
    /// 获得恐龙完整度等级
    /// </summary>
    public int GetDinosaurIntegrityGrade(float intergrity)
    {
        // Integrity is clamped to 0–100 before flooring, so 150 gives 100, -5 gives 0 and 72.8
        // gives 72.
        if (intergrity > 100)
        {
            return 100;
        }
        else if (intergrity < 0)
        {
            return 0;
        }
        return Mathf.FloorToInt(intergrity);
    }

    /// <summary>
    /// 获取快速掏空速度文本
    /// </summary>
    public string GetQuickHuntGradeText(float quickHuntGrade)
    {
        string gradeText = string.Empty;
        // Bands include their lower bound: 95 and above, 80 up to 95, 60 up to 80, and anything
        // lower takes the last key.
        if (quickHuntGrade >= 95)
        {
            gradeText = "瞬间";
        }
        else if (quickHuntGrade >= 80 && quickHuntGrade < 95)
        {
            gradeText = "迅速";
        }
        else if (quickHuntGrade >= 60 && quickHuntGrade < 80)
        {
            gradeText = "普通";
        }
        else
        {
            gradeText = "较差";
        }
        if (string.IsNullOrEmpty(gradeText))
        {
            Debug.LogError(StringUtils.Format("快速狩猎参数为{0}，数据有错误", quickHuntGrade));
            return string.Empty;
        }
        return LocalizationManager.Instance.GetText(gradeText);
    }

    /// <summary>
    /// 获得总分
    /// </summary>
    public int GetTotalScore(int animalLv, int animalMaxLv, int quickHuntScore, int integrityScore)
    {
        // Quick-hunt and integrity scores are weighted by 2.5 and the level ratio by 500, with the
        // float cast keeping the ratio fractional. For level 5 of 10 with scores 80 and 90,
        // (80+90)*2.5 = 425 plus 0.5*500 = 250 gives 675, which GetBadgeType rates Sliver. Both
        // scores at 100 at the maximum level give 1000.
        return Mathf.FloorToInt((quickHuntScore + integrityScore) * 2.5f + ((float)animalLv / animalMaxLv) * 500);
    }

    /// <summary>
    /// 是否免费关卡
    /// </summary>
    public bool GetIsFreeLevel(int levelID)
    {
        // Only levels 108, 208 and 308 count as free, and LevelMissionCheckManager.LevelEnd
        // returns early for them.
        return levelID == 108 || levelID == 208 || levelID == 308;
    }

    /// <summary>
    /// 当前是否有技能点
    /// </summary>
    public bool GetIsHaveSkillPoint()
    {
        // True only while PlayerData reports a positive number of surplus skill points.
        return PlayerData.Instance.GetSurplusSkillPoint() > 0;
    }

    /// <summary>
    /// 有没有通关奖励可以领取
    /// </summary>
    public bool GetIsHaveRewardMissionCanGetAward()
    {
        // Only missions whose missionState is 0 are checked. The first one whose curKillCount has
        // reached the target count from RewardMissionData returns true, and an empty array gives
        // false.
        RewardMissionInfoParam[] rewardMissionInfoParams = PlayerData.Instance.playerData.rewardMissionInfo.rewardMissionInfoParams;
        for (int i = 0; i < rewardMissionInfoParams.Length; i++)
        {
            RewardMissionInfoParam rewardMissionInfo = rewardMissionInfoParams[i];
            if (rewardMissionInfo.missionState == 0)
            {
                if (rewardMissionInfo.curKillCount >= RewardMissionData.Instance.GetTargetDinosaurCount(rewardMissionInfo.missionID))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 设置武器红点状态
    /// </summary>
    public void SetGunRedPointState(int curCoin)
    {
        // Overwrites every gun's isShowRedPoint flag: true when curCoin covers its price, false
        // otherwise.
        for (int i = 0; i < PlayerData.Instance.playerData.WeaponInfo.allGunList.Count; i++)
        {
            int gunPrice = GunData.Instance.GetGunPrice(PlayerData.Instance.playerData.WeaponInfo.allGunList[i].gunID);
            PlayerData.Instance.playerData.WeaponInfo.allGunList[i].isShowRedPoint = curCoin >= gunPrice;
        }
    }

    /// <summary>
    /// 获得武器红点状态
    /// </summary>
    public bool GetWeaponRedPointState()
    {
        // True only for a gun that is affordable now but not yet flagged. Right after
        // SetGunRedPointState with the same coin count, this returns false until another gun
        // becomes affordable.
        int curCoin = PlayerData.Instance.Coin;
        for (int i = 0; i < PlayerData.Instance.playerData.WeaponInfo.allGunList.Count; i++)
        {
            int gunPrice = GunData.Instance.GetGunPrice(PlayerData.Instance.playerData.WeaponInfo.allGunList[i].gunID);
            if (curCoin >= gunPrice && !PlayerData.Instance.playerData.WeaponInfo.allGunList[i].isShowRedPoint)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// 获得当前面板是否需要继续弹出暂停面板
    /// </summary>
    public bool IsPopUpResumePanel(PanelType panelType)
    {
        // The five listed panel types return true, and every other panel type returns false.
        switch (panelType)
        {
            case PanelType.LevelInfoPanel:
            case PanelType.SelectLevelPanel:
            case PanelType.WeaponPanel:
            case PanelType.LevelConclusionPanel:
            case PanelType.ShopPanel:
                {
                    return true;
                }
            default:
                return false;
        }
    }
}
