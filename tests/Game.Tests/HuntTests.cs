using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Entering a level and hunting in it (jobs J4, J5), through the HUD's controls as the player uses them.
/// </summary>
public class HuntTests : EngineTest
{
    private static GameUIPanel StartHunt(int levelId)
    {
        PlayerData.Instance.SetGuideActive(false);
        PlayerData.Instance.SaveData();
        ResetPlainSingletons();
        GameDriver.StartToMainMenu();
        GameDriver.EnterLevel(levelId).StartGameBtnClick();
        GameDriver.Step(20);
        return GameUIPanel.Instance;
    }

    private static EnemyAnimal Animal(int i)
    {
        return AnimalMgr.Instance.GetEnemyAnimalList()[i];
    }

    /// <summary>Turns the view to the point by dragging the touch pad.</summary>
    private static void AimAt(GameUIPanel ui, Vector3 target)
    {
        Transform eye = Camera.main.transform;
        Vector3 dir = target - eye.position;
        float yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
        float pitch = -Mathf.Atan2(dir.y, new Vector2(dir.x, dir.z).magnitude) * Mathf.Rad2Deg;
        float k = FPSController.Instance.aimSpeed * SettingData.Instance.Sensitive;
        ui.touchPad.onMove.Invoke(new Vector2(Turn(eye.eulerAngles.y, yaw) / k, -Turn(eye.eulerAngles.x, pitch) / k));
    }

    private static float Turn(float from, float to)
    {
        float d = (to - from) % 360f;
        return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
    }

    /// <summary>Faces the point and walks with the joystick until within the distance of it.</summary>
    private static void WalkTo(GameUIPanel ui, Vector3 target, float distance)
    {
        Transform player = FPSController.Instance.transform;
        AimAt(ui, target);
        ui.joystick.onMoveStart.Invoke();
        ui.joystick.onMove.Invoke(new Vector2(0f, 1f));
        GameDriver.StepUntil(() => Vector3.Distance(player.position, new Vector3(target.x, 0f, target.z)) < distance);
        ui.joystick.onMoveEnd.Invoke();
    }

    private static void Shoot(GameUIPanel ui, EnemyAnimal animal, Vector3 part)
    {
        AimAt(ui, animal.transform.TransformPoint(part));
        ui.shootBtn.onDown.Invoke();
        GameDriver.Step(5);
    }

    [Fact]
    public void ALevelStartsWithThePlayerAndAnimalsWhereItsFilePutsThemAndTheTimerRuns()
    {
        GameUIPanel ui = StartHunt(101);

        MapAnimalDataParam file = LevelJsonData.Instance.GetLevelData("101");
        Vector3 playerPos = FPSController.Instance.transform.position;
        Assert.Equal(new Vector2(file.playerPos.x, file.playerPos.z), new Vector2(playerPos.x, playerPos.z));
        Assert.Equal(0f, playerPos.y);
        List<MapAnimalSingleDataParam> spawns = file.AnimalGroupList[0].AnimalList;
        Assert.Equal(spawns.Count, AnimalMgr.Instance.GetEnemyAnimalList().Count);
        for (int i = 0; i < spawns.Count; i++)
        {
            Assert.Equal("1", Animal(i).id);
            Assert.True(Vector3.Distance(spawns[i].pos, Animal(i).transform.position) < 0.01f);
        }
        Assert.Equal(GameMgr.State.Live, GameMgr.Instance.gameState);
        Assert.Equal(PanelType.GameUIPanel, UIManager.Instance.curUIPanelType);
        Assert.Contains("(<color=red>0</color>/<color=green>2</color>)", ui.missionDescList[0].text);
        GameDriver.Step(30);
        Assert.Equal("19:59", ui.gameCountDownText.text);
    }

    [Fact]
    public void ShootingSpendsAmmoAndReloadRefillsFromTheReserveAfterItsCooldown()
    {
        GameUIPanel ui = StartHunt(101);
        GunCTItem slot = GameDriver.Open<GunCTItem>();
        Gun gun = ui.GetGun(11);
        ui.reloadBtn.onDown.Invoke();
        Assert.False(gun.isReloading);

        ui.shootBtn.onDown.Invoke();
        Assert.Equal("4/30", slot.bulletCount.text);
        ui.shootBtn.onDown.Invoke();
        Assert.Equal(4, gun.curClip);

        ui.reloadBtn.onDown.Invoke();
        Assert.True(ui.reloadCDImage.gameObject.activeSelf);
        Assert.False(ui.reloadBtn.activated);
        GameDriver.Step(70);
        Assert.Equal(4, gun.curClip);
        GameDriver.Step(10);
        Assert.Equal("5/29", slot.bulletCount.text);
        Assert.True(ui.reloadBtn.activated);

        // Out of ammo: the slot warns, and neither shot nor reload does anything.
        gun.curClip = 0;
        gun.AllClipNum = 0;
        ui.shootBtn.onDown.Invoke();
        ui.reloadBtn.onDown.Invoke();
        Assert.Equal("0/0", slot.bulletCount.text);
        Assert.True(slot.notEnoughTip.activeSelf);
        Assert.False(gun.isReloading);
    }

    [Fact]
    public void ABulletDamagesTheAnimalByThePartsShareAndAKillIsRecordedWithItsRewards()
    {
        GameUIPanel ui = StartHunt(101);
        EnemyAnimal animal = Animal(0);
        // No corpse near yet: the check-trophy button is hidden.
        Assert.False(ui.checkTrophyBtn.gameObject.activeSelf);
        ui.zoomBtn.onDown.Invoke();
        GameDriver.Step(15);

        Shoot(ui, animal, new Vector3(0f, 0.35f, 0f));
        Assert.Equal(100f - 120f * 0.6f, animal.curHp, 3);
        Assert.Equal(HitPartType.Leg, animal.killAnimalRecord.hitPartType);
        Assert.Equal(StateType.Hurt, animal.curStateType);
        GameDriver.Step(40);
        Assert.Equal(StateType.Escape, animal.curStateType);

        Shoot(ui, animal, new Vector3(0f, 1.1f, 0f));
        Assert.True(animal.isDead);
        KillAnimalRecord kill = Assert.Single(GameData.Instance.killAnimalList);
        Assert.Equal(DeadType.KillByBullet, kill.deadType);
        Assert.Equal(50f, kill.expReward);
        Assert.Equal(100f, kill.coinReward);
        Assert.Contains("(<color=red>1</color>/<color=green>2</color>)", ui.missionDescList[0].text);

        // Near the corpse the trophy can be inspected.
        WalkTo(ui, animal.transform.position, 8f);
        GameDriver.Step();
        Assert.True(ui.checkTrophyBtn.gameObject.activeSelf);
    }

    [Fact]
    public void ABulletThroughTwoAnimalsInOneStepHitsTheNearerFirst()
    {
        GameUIPanel ui = StartHunt(101);
        ui.zoomBtn.onDown.Invoke();
        GameDriver.Step(15);
        // The first animal stands 3 m behind the second in the line of sight (both within one step of the bullet).
        Transform player = FPSController.Instance.transform;
        Animal(1).transform.position = player.position + player.forward * 20f;
        Animal(0).transform.position = player.position + player.forward * 23f;

        Shoot(ui, Animal(1), new Vector3(0f, 0.35f, 0f));
        // Each part hit cuts the bullet's damage by its share: 120 * 0.6 to the nearer, then 120 * 0.6 * 0.6.
        Assert.Equal(100f - 120f * 0.6f, Animal(1).curHp, 3);
        Assert.Equal(100f - 120f * 0.36f, Animal(0).curHp, 3);
    }

    [Fact]
    public void AFleeingDinosaurTurnsAwayFromThePlayerEachSecondAndRunsStraightAlongTheXAxis()
    {
        StartHunt(101);
        EnemyAnimal animal = Animal(0);
        AfterKillTests.Shoot<Hit_Leg>(animal);
        GameDriver.StepUntil(() => animal.curStateType == StateType.Escape, 60);
        // The player now stands 55 m west (out of its hearing and sight): at its next re-aim it runs due east
        // (yaw 90°) and keeps to it, though its speed along z is then about zero.
        FPSController.Instance.transform.position = animal.transform.position - new Vector3(55f, 0f, 0f);
        GameDriver.Step(60);
        for (int i = 0; i < 30; i++)
        {
            GameDriver.Step();
            Assert.InRange(animal.transform.eulerAngles.y, 88f, 92f);
        }
    }

    [Fact]
    public void APatrollingDinosaurOutOfItsRangeWalksStraightHomeAlongTheXAxisAndTurnsAsideBeforeACliff()
    {
        StartHunt(101);
        EnemyAnimal animal = Animal(0);
        animal.transform.position = animal.animalData.pos + new Vector3(60f, 0f, 0f);
        GameDriver.StepUntil(() => animal.curStateType == StateType.Patrol, 300);
        // It turns to due west (yaw 270°) and keeps to it, though its speed along z is then about zero.
        GameDriver.Step(150);
        Assert.Equal(270f, animal.transform.eulerAngles.y, 0);

        // A cliff of the terrain 10 m ahead, its face towards it: it turns aside within 7 m instead of walking up to it.
        GameObject cliff = new GameObject("Cliff");
        cliff.tag = "Terrain";
        cliff.layer = 8;
        cliff.AddComponent<BoxCollider>().size = new Vector3(1f, 10f, 30f);
        cliff.transform.position = animal.transform.position - new Vector3(10.5f, 0f, 0f);
        GameDriver.Step(150);
        Assert.True(animal.transform.position.x > cliff.transform.position.x + 2f);
    }

    [Fact]
    public void AChargingDinosaurRunsStraightAtThePlayerAlongTheXAxis()
    {
        StartHunt(203);
        EnemyAnimal animal = Animal(0);
        // It faces due west (yaw 270°), and the player stands west of it within its smell.
        animal.transform.eulerAngles = new Vector3(0f, 270f, 0f);
        Transform player = FPSController.Instance.transform;
        player.position = animal.transform.position - new Vector3(animal.smellRange - 2f, 0f, 0f);
        GameDriver.StepUntil(() => animal.curStateType == StateType.Chase, 150);
        // It keeps its heading up to the player, though its speed along z is about zero.
        GameDriver.StepUntil(() => Vector3.Distance(animal.transform.position, player.position) < 4f, 60);
        Assert.Equal(270f, animal.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void AnAggressiveDinosaurSmellsThePlayerRoarsChargesAndBitesUntilTheHuntEnds()
    {
        GameUIPanel ui = StartHunt(203);
        EnemyAnimal animal = Animal(0);
        Assert.Equal(EnemyAnimalType.Aggressive, animal.enemyAnimalType);

        WalkTo(ui, animal.transform.position, animal.smellRange - 2f);
        GameDriver.StepUntil(() => animal.curStateType == StateType.Yell, 30);
        GameDriver.StepUntil(() => animal.curStateType == StateType.Chase, 120);
        GameDriver.StepUntil(() => FPSController.Instance.isDead, 1500);
        Assert.Equal(GameMgr.State.End, GameMgr.Instance.gameState);
        GameDriver.Step(35);
        Assert.Equal(PanelType.LevelEndPanel, UIManager.Instance.curUIPanelType);
    }

    [Fact]
    public void APatrollingDinosaurLeavesFootprintsThatAreLabelledWhenThePlayerComesNear()
    {
        GameUIPanel ui = StartHunt(101);
        GameDriver.StepUntil(() => GameDriver.Open<Footprint>() != null, 900);
        GameDriver.Step();
        Footprint print = GameDriver.Open<Footprint>();

        WalkTo(ui, print.transform.position, 8f);
        GameDriver.StepUntil(() => GameDriver.Open<TraceUI>() != null, 30);
        TraceUI label = GameDriver.Open<TraceUI>();
        Assert.Equal("槽齿龙", label.dinosaurName.text);
        Assert.Contains(label.timeText.text, new[] { "刚刚", "不久之前" });
        Assert.Equal("西南", label.directionText.text);
        Assert.Equal("zuji", label.bg.sprite.name);
    }

    [Fact]
    public void TheBigMapPlacesAMarkerAndThePreyTipShowsEveryDinosaurForFiveMinutes()
    {
        GameUIPanel ui = StartHunt(101);
        ui.ShowBigMapBtnClick();
        GameDriver.Step();
        Assert.True(ui.bigMapSystem.gameObject.activeSelf);
        Assert.False(ui.miniMapSystem.gameObject.activeSelf);
        ui.CloseBigMapBtnClick();

        ui.DinosaurPosTipBtnClick();
        GameDriver.Step(31);
        Assert.False(ui.dinosaurPosTipsBtn.interactable);
        Assert.Equal("倒计时 : 4:59", ui.dinosaurPosTipCDText.text);
        Assert.Equal(3, ShownDinosaurIcons());
    }

    [Fact]
    public void WithTheTraceSkillARoarNearbyPointsTheRadarsSoundArrowAtTheDinosaur()
    {
        PlayerData.Instance.AddSkillPoint((int)SkillEffectType.All_TraceMapIconEnable);
        GameUIPanel ui = StartHunt(101);
        // The radar sits in a corner of the HUD, away from the canvas's centre.
        ui.miniMapSystem.transform.position = new Vector3(-400f, 700f, 0f);
        FPSController.Instance.transform.position = Animal(0).transform.position - new Vector3(20f, 0f, 0f);
        // The dinosaur 20 m due east of the player roars: the arrow turns 90° clockwise.
        GameDriver.StepUntil(() => GameDriver.Open<MapSoundItem>() != null, 60);
        Assert.Equal(270f, GameDriver.Open<MapSoundItem>().transform.localEulerAngles.z, 0);
    }

    [Fact]
    public void APreyTipAfterACorpseIsGoneShowsOnlyTheLivingDinosaurs()
    {
        GameUIPanel ui = StartHunt(101);
        ui.CloseBigMapBtnClick();
        EnemyAnimal corpse = Animal(0);
        AfterKillTests.Kill(corpse);
        // The corpse sinks and leaves the field: its icon goes back to the pool.
        GameDriver.StepUntil(() => !corpse.gameObject.activeSelf, 1200);
        ui.DinosaurPosTipBtnClick();
        GameDriver.Step(31);
        Assert.Equal(2, ShownDinosaurIcons());
    }

    private static int ShownDinosaurIcons()
    {
        int shown = 0;
        foreach (MapIconItem item in Object.FindObjectsOfType(typeof(MapIconItem)))
        {
            if (item.mapIconObj.mapIconParam.category == MapIconType.Dinosaur) shown++;
        }
        return shown;
    }
}
