/*
 * Checks PlayerData's save rules directly on the shipped default save and tables: a full reload,
 * exp levelling, level unlocks, buying and equipping guns, and skill points. Each test changes the
 * singleton through its public methods, and ResetPlainSingletons makes a fresh PlayerData load
 * from the file.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The save's rules the jobs rest on, on the shipped default save and tables.
/// </summary>
public class PlayerDataTests : EngineTest
{
    /// <summary>
    /// Evaluated on each access, so after a reset it returns the newly loaded instance.
    /// </summary>
    private static PlayerData Save { get { return PlayerData.Instance; } }

    [Fact]
    public void AChangedSaveIsReadBackByANewPlayerData()
    {
        Save.Coin = 777;
        Save.UnlockLevel(101);
        Save.SetIsFirstChallenge(101);
        Save.BuyGun(21);
        Save.EquipGun(21, 2);
        Save.AddSkillPoint(12);
        Save.GetNewRewardMission(2, 3);
        Save.playerData.giftInfo.mapTipsEnable = true;
        // One change of each kind is made and saved once before the reload loop.
        Save.SaveData();

        // Twice through a fresh load and save: nothing is lost or doubled on the way.
        for (int i = 0; i < 2; i++)
        {
            // Each pass reloads from the file, so the second pass checks a file that was itself
            // written by a reloaded PlayerData.
            ResetPlainSingletons();
            Assert.Equal(777, Save.Coin);
            Assert.False(Save.GetIsFirstChallenge(101));
            Assert.True(Save.GetGunIsBuy(21));
            Assert.Equal(new[] { 11, 21 }, Save.GetCurEquippedGun());
            PlayerSkillParam skill = Save.GetPlayerSkillParam(12);
            Assert.Equal(1, skill.skillLevel);
            Assert.Equal(SkillEffectType.Survival_ReducePlayerNoise, skill.skillEffectType);
            Assert.Equal(3, skill.maxSkillLevel);
            // A single entry shows the skill was not duplicated by the extra save.
            Assert.Single(Save.playerData.skillinfo.unlockSkillList);
            RewardMissionInfoParam mission = Save.GetRewardMissionInfoParam(2);
            Assert.Equal(MissionState.UnderWay, mission.missionState);
            Assert.Equal(3, mission.missionID);
            Assert.True(Save.playerData.giftInfo.mapTipsEnable);
            BaseGiftVersionParam gifts = Save.GetGiftVersionParam(GiftVersionType.ShenHe);
            Assert.Equal(8, gifts.giftInfoParams.Count);
            Assert.Equal("金币礼包", gifts.giftInfoParams[0].title);
            Save.SaveData();
        }
    }

    [Fact]
    public void ExpLevelsUpAsOftenAsTheValueAllows()
    {
        // Shipped needs: level 1 → 200, level 2 → 300, level 3 → 400.
        List<int> levels = new List<int>();
        Save.LevelChangeEvent += levels.Add;
        // 550 − 200 = 350 reaches level 2, then 350 − 300 = 50 reaches level 3, with one event for
        // each level.
        Save.Exp = 550;
        Assert.Equal(3, Save.PlayerLevel);
        Assert.Equal(50, Save.Exp);
        Assert.Equal(new[] { 2, 3 }, levels);

        // 50 + 349 = 399 is one short of the 400 level 3 needs.
        Save.Exp += 349;
        Assert.Equal(3, Save.PlayerLevel);
        Assert.Equal(399, Save.Exp);

        // One Exp prop adds 1 exp: 400 reaches level 4 with nothing left.
        Save.AddPropCount((int)PropType.Exp, 1);
        Assert.Equal(4, Save.PlayerLevel);
        Assert.Equal(0, Save.Exp);
    }

    [Fact]
    public void LevelsUnlockOnceAndTrackTheFirstChallenge()
    {
        // The default save reports 101 as its highest open level even though 101 is not in the
        // unlock list.
        Assert.Equal(101, Save.GetMaxUnlockLevelID());
        Assert.False(Save.GetLevelIsUnlock(101));

        Save.UnlockLevel(101);
        Save.UnlockLevel(102);
        // Unlocking 102 a second time adds no entry, so the count stays 2.
        Save.UnlockLevel(102);
        Assert.Equal(2, Save.playerData.LevelInfo.unlockLevelList.Count);
        Assert.Equal(102, Save.GetMaxUnlockLevelID());
        Assert.True(Save.GetIsCurMaxLevel(102));
        Assert.False(Save.GetIsCurMaxLevel(101));
        // 108, which is beyond every unlocked level, also counts as the current maximum.
        Assert.True(Save.GetIsCurMaxLevel(108));

        Assert.True(Save.GetIsFirstChallenge(102));
        Save.SetIsFirstChallenge(102);
        Assert.False(Save.GetIsFirstChallenge(102));
        Assert.True(Save.GetIsFirstChallenge(101));
        // 103 was never unlocked, so it has no first challenge to report.
        Assert.False(Save.GetIsFirstChallenge(103));
    }

    [Fact]
    public void GunsAreBoughtOnceAndEquippingTheOtherSlotsGunSwaps()
    {
        Save.BuyGun(12);
        // A second buy of the same gun adds nothing.
        Save.BuyGun(12);
        Assert.Equal(new List<int> { 12 }, Save.playerData.WeaponInfo.ownedGunIDList);

        Save.EquipGun(12, 2);
        Assert.Equal(new[] { 11, 12 }, Save.GetCurEquippedGun());
        // 11 already sits in slot 1, so equipping it in slot 2 swaps the two guns.
        Save.EquipGun(11, 2);
        Assert.Equal(new[] { 12, 11 }, Save.GetCurEquippedGun());
        // 31 replaces 12 in slot 1, and 12 is then no longer equipped.
        Save.EquipGun(31, 1);
        Assert.Equal(new[] { 31, 11 }, Save.GetCurEquippedGun());
        Assert.True(Save.GetGunIsEquipped(31));
        Assert.False(Save.GetGunIsEquipped(12));
    }

    [Fact]
    public void SkillPointsComeFromLevelAndExtraPointsAndUnlockTheNextSkill()
    {
        Save.PlayerLevel = 5;
        Save.ExtSkillPoint = 2;
        // Points are level plus extra points: 5 + 2 = 7.
        Assert.Equal(7, Save.GetSurplusSkillPoint());

        Save.AddSkillPoint(12);
        Save.AddSkillPoint(12);
        Assert.Equal(2, Save.GetSkillPoint(SkillEffectType.Survival_ReducePlayerNoise));
        Assert.Equal(5, Save.GetSurplusSkillPoint());
        Assert.False(Save.GetSkillUnlockState(21));
        // The third point takes 12 to its top level 3, which unlocks 21; 22 stays locked.
        Save.AddSkillPoint(12);
        Assert.True(Save.GetSkillUnlockState(21));
        Assert.True(Save.GetSkillUnlockState(11));
        Assert.False(Save.GetSkillUnlockState(22));

        Save.ResetAllSkill();
        // The reset returns all three points spent on 12.
        Assert.Equal(7, Save.GetSurplusSkillPoint());
        Assert.Equal(0, Save.GetSkillPoint(SkillEffectType.Survival_ReducePlayerNoise));
    }
}
