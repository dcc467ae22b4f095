using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class HuntTests : EngineTest
{
    private readonly ITestOutputHelper output;
    public HuntTests(ITestOutputHelper output) { this.output = output; }

    private static GameUIPanel StartHunt(int levelId)
    {
        SingletonBase<PlayerData>.Instance.SetGuideActive(false);
        SingletonBase<PlayerData>.Instance.SaveData();
        ResetPlainSingletons();
        GameDriver.StartToMainMenu();
        GameDriver.EnterLevel(levelId).StartGameBtnClick();
        GameDriver.Step();
        return GameUIPanel.Instance;
    }

    /// <summary>Turns the view to the point by dragging the touch pad, as the player does.</summary>
    private static void AimAt(GameUIPanel ui, Vector3 target)
    {
        Transform eye = Camera.main.transform;
        Vector3 dir = target - eye.position;
        float yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
        float pitch = -Mathf.Atan2(dir.y, new Vector2(dir.x, dir.z).magnitude) * Mathf.Rad2Deg;
        float k = FPSController.Instance.aimSpeed * SingletonBase<SettingData>.Instance.Sensitive;
        float dYaw = Mathf.DeltaAngle(eye.eulerAngles.y, yaw);
        float dPitch = Mathf.DeltaAngle(eye.eulerAngles.x, pitch);
        ui.touchPad.onMove.Invoke(new Vector2(dYaw / k, -dPitch / k));
    }

    [Fact]
    public void Explore()
    {
        GameUIPanel ui = StartHunt(101);
        EnemyAnimal a = MonoSingletonBase<AnimalMgr>.Instance.GetEnemyAnimalList()[0];
        output.WriteLine("player " + FPSController.Instance.transform.position + " eye " + Camera.main.transform.position);
        ui.zoomBtn.onDown.Invoke();
        GameDriver.Step(15);
        AimAt(ui, a.transform.TransformPoint(new Vector3(0, 0.35f, 0)));
        output.WriteLine("fwd " + Camera.main.transform.forward + " a " + a.transform.position + " zoom " + GunHanddle.Instance.isZooming);
        ui.shootBtn.onDown.Invoke();
        Gun gun = GunHanddle.Instance.GetGun(11);
        output.WriteLine("clip " + gun.curClip + "/" + gun.AllClipNum);
        for (int f = 0; f < 8; f++)
        {
            GameDriver.Step(5);
            output.WriteLine(f + " hp=" + a.curHp + " st=" + a.curStateType + " rec=" + (a.killAnimalRecord == null ? "-" : a.killAnimalRecord.hitPartType.ToString()));
        }
        GameDriver.Step(30);
        AimAt(ui, a.transform.TransformPoint(new Vector3(0, 1.1f, 0)));
        ui.shootBtn.onDown.Invoke();
        for (int f = 0; f < 8; f++)
        {
            GameDriver.Step(5);
            output.WriteLine(f + " hp=" + a.curHp + " st=" + a.curStateType + " dead=" + a.isDead + " kills=" + MonoSingletonBase<GameData>.Instance.killAnimalList.Count);
        }
        output.WriteLine(ui.missionDescList[0].text);
    }
}
