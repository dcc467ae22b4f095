/*
 * Reads each shipped data table through its own accessor class and checks one value from it,
 * covering dinosaurs, hit parts, guns, skills, level layouts, menus, rewards, gifts, experience,
 * the tutorial and localization. Each table loads through its singleton on first use, which
 * EngineTest clears before every test, so these checks read the files afresh. The values are the
 * ones that other tests and game code rely on, such as gun 11's damage of 120 and level 101's
 * rewards.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The shipped tables read through their own classes: a value each that a job uses.
/// </summary>
public class DataTests : EngineTest
{
    [Fact]
    public void HuntTablesReadTheShippedValues()
    {
        EnemyAnimalData animals = EnemyAnimalData.Instance;
        Assert.Equal("槽齿龙", animals.GetName("1"));
        Assert.Equal("caoshilong", animals.GetPrefabName("1"));
        Assert.Equal(EnemyAnimalType.Careful, animals.GetEnemyAnimalType("2"));
        Assert.Equal(400f, animals.GetHp("2"));
        Assert.Equal(30f, animals.GetAttackAngle("1"));
        Assert.Equal(100, animals.GetCoinReward(1));
        // Hit parts are keyed by the dinosaur's string id and the part type.
        Assert.Equal(2f, AnimalHitPartData.Instance.GetHitPercent("1", HitPartType.Head));

        GunData guns = GunData.Instance;
        // Gun ids group by type in ascending order: 11 to 13 are the sniper rifles, and the
        // twenties are shotguns.
        Assert.Equal(new[] { 11, 12, 13 }, guns.GetGunIDList(GunType.Sniper));
        Assert.Equal(GunType.Shotgun, guns.GetGunType(21));
        Assert.Equal(8000, guns.GetGunPrice(12));
        Assert.Equal(GamePayType.Jewel, guns.GetPayType(13));
        GunDataParam sniper = guns.GetGunDataParam(11);
        Assert.Equal(120f, sniper.damage);
        // Gun 11 is the gun AfterKillTests.Shoot loads into its bullet.
        Assert.Equal(30, sniper.allClipNum);
        Assert.Equal("腰射精度", GunInfoData.Instance.GetName(2));

        PlayerSkillData skills = PlayerSkillData.Instance;
        Assert.Equal(3, skills.GetMaxLevel(12));
        Assert.Equal(12, skills.GetLastSkillID(21));
        Assert.Equal(SkillEffectType.Survival_AddMissionAward, skills.GetSkillEffectType(13));

        // Level layouts are keyed by the level id as a string, while LevelData and LevelUIData
        // take ints.
        MapAnimalDataParam level = LevelJsonData.Instance.GetLevelData("101");
        MapAnimalSingleDataParam first = level.AnimalGroupList[0].AnimalList[0];
        Assert.Equal(1, first.animalId);
        // Compared to three decimal places, since positions come from the file as floats.
        Assert.Equal(64.8f, first.pos.x, 3);
    }

    [Fact]
    public void MenuAndLevelTablesReadTheShippedValues()
    {
        LevelData levels = LevelData.Instance;
        Assert.Equal("Desert", levels.GetSceneName(201));
        // Level 108 is the free level that AfterKillTests settles from the pause panel.
        Assert.True(levels.GetCanReborn(108));
        Assert.False(levels.GetCanReborn(101));

        LevelUIData levelUI = LevelUIData.Instance;
        Assert.Equal(new[] { 201, 202, 203, 204, 205, 206, 207, 208 }, levelUI.GetChapterIDList(2));
        var targets = levelUI.GetTargetAnimalParam(103);
        // The two projections line up by index: two of dinosaur 1 and one of dinosaur 2.
        Assert.Equal(new[] { 1, 2 }, targets.Select(t => t.targetAnimalID));
        Assert.Equal(new[] { 2, 1 }, targets.Select(t => t.targetAnimalCount));
        // A level can have more than one next level: 107 leads to 108 and to chapter 2's first
        // level, 201.
        Assert.Equal(new[] { 108, 201 }, levelUI.GetLevelNextID(107));
        // The first-clear and replay rewards are separate entries for the same level.
        Assert.Equal(1250, levelUI.GetFirstRewardParam(101).coinReward);
        Assert.Equal(65, levelUI.GetReplayRewardParam(101).expReward);

        RewardMissionData missions = RewardMissionData.Instance;
        Assert.Equal(MissionType.Kill_AllParts, missions.GetMissionType(1));
        Assert.Equal(101, missions.GetLimitLevel(1));
        RewardPropParam[] rewards = missions.GetRewardPropParam(1);
        Assert.Equal(new[] { 1001, 1002 }, rewards.Select(r => r.propID));
        Assert.Equal(new[] { 600, 120 }, rewards.Select(r => r.propCount));

        GiftData gifts = GiftData.Instance;
        Assert.Equal(30, gifts.GetGiftPrice(2));
        Assert.Equal(7, gifts.GetPayCode(7));

        Assert.Equal(200, PlayerExpData.Instance.GetLevelNeedExp(1));
        Assert.Equal(2600, PlayerExpData.Instance.GetLevelNeedExp(25));

        GuideTextData guide = GuideTextData.Instance;
        Assert.Equal(ClickType.Button, guide.GetClickType(102));
        Assert.Equal(102, guide.GetNextID(101));

        // Every loading tip the loading screen can pick has a text; a quoted cell keeps its comma.
        LocalizationData texts = LocalizationData.Instance;
        // The tip keys run from Tips_1 up to the table's row count with no gap.
        for (int n = 1; n <= LoadingTipData.Instance.GetDataRow(); n++)
        {
            Assert.False(string.IsNullOrEmpty(texts.GetText("Tips_" + n, LanguageType.CN)));
        }
        Assert.Equal("The first load takes a while, please wait", texts.GetText("LoadingTip", LanguageType.EN));
        Assert.Equal("奖励补发成功,解锁无限子弹功能", texts.GetText("奖励补发成功,解锁无限子弹功能", LanguageType.CN));
    }
}
