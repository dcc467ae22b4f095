/*
 * Runs the in-game HUD panel: it wires the joystick, touch pad and ETC buttons to the player's
 * FPSController and GunHanddle, keeps the gun selector, mission list, mini and big maps and
 * cooldown overlays in step, and drives three countdowns through TimeManager tasks. Init must run
 * first, because AddBtnEvent finds the tagged Player object and caches its controllers, and every
 * later handler uses them. Show starts the 20-minute level timer once per panel instance.
 * StartLevelEndCountDown stops that timer and starts a 20-second timer that ends in the conclusion
 * panel. A paid hint runs a third, 5-minute timer that reveals animal positions on both maps.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameUIPanel : BasePanel
{
    /// <summary>
    /// Set only by the first panel to run Init; later instances leave it pointing at the first one.
    /// </summary>
    public static GameUIPanel Instance;

    public ETCJoystick joystick;

    public ETCTouchPad touchPad;

    public ETCButton reloadBtn;

    public ETCButton shootBtn;

    public ETCButton leftShootBtn;

    public ETCButton zoomBtn;

    public AutoRunButton autoRunBtn;

    private FPSController fPSController;

    private GunHanddle gunHanddle;

    public Button checkTrophyBtn;

    private bool isAutoRun;

    private bool isDragThumb;

    public RectTransform gunContainer;

    public MiniMapSystem miniMapSystem;

    public BigMapSystem bigMapSystem;

    public Image zoomImage;

    public Image sightBeadImage;

    public TextMeshProUGUI missionTitle;

    public TextMeshProUGUI countDownTitle;

    public TextMeshProUGUI gameCountDownText;

    public TextMeshProUGUI levelEndCountDownText;

    private Camera uiCamera;

    /// <summary>
    /// Seconds left on the level timer, lowered by one per one-second tick. It stays 0 on free
    /// levels because the timer is never started there.
    /// </summary>
    private double gameCountDownSeconds;

    private double levelEndCountDownSeconds;

    /// <summary>
    /// Full timer length saved when the timer starts, so the time spent can later be worked out as
    /// start minus remaining.
    /// </summary>
    private double gameStartSeconds;

    private double posTipCountDownSeconds;

    private int levelEndTimeID;

    private int gameEndTimeID;

    private int dinosaurPosTipTimeID;

    /// <summary>
    /// ID of the gun the reload, zoom and bullet-count code acts on. Init sets it to the first
    /// equipped slot and SwitchGun replaces it.
    /// </summary>
    private int curGunID;

    public Image reloadCDImage;

    public TextMeshProUGUI reloadCDText;

    public Image zoomCDImage;

    public TextMeshProUGUI zoomCDText;

    public GameObject guideObj;

    public Button dinosaurPosTipsBtn;

    public TextMeshProUGUI dinosaurPosTipCDText;

    public GameObject missionObj;

    private List<GunCTItem> gunCTItems = new List<GunCTItem>();

    public int miniMapUpdateRate = 10;

    public int bigMapUpdateRate = 1;

    public List<TextMeshProUGUI> missionDescList = new List<TextMeshProUGUI>();

    /// <summary>
    /// Keeps the level timer and the slide-in animation to the first Show, so hiding and reshowing
    /// the panel neither restarts the clock nor replays the intro.
    /// </summary>
    private bool isFirstShow = true;

    public override void Init()
    {
        base.Init();
        // A second GameUIPanel instance still initialises itself but does not take over the static
        // reference.
        if (Instance == null)
        {
            Instance = this;
        }
        uiCamera = GameObject.Find("Camera/UICamera").GetComponent<Camera>();
        // Has to run before LoadGunItem and anything else that reads fPSController or gunHanddle,
        // because it is where those fields are filled.
        AddBtnEvent();
        LoadGunItem();
        miniMapSystem.Init();
        bigMapSystem.Init();
        // Takes slot 0 as the starting gun, so the equipped list must have at least one entry.
        curGunID = PlayerData.Instance.playerData.WeaponInfo.equippedGunIDList[0];
        LevelMissionCheckManager.Instance.levelMissionAccomplishEvent += RefreshMissionDesc;
        LorbetraSdkUtil.GetInstance().LogEvent("Level_Start", new Dictionary<string, string>
        {
            {
                "levelID",
                PlayerData.Instance.CurSelectLevelId.ToString()
            }
        });
    }

    public override void PanelUpdate(float dt)
    {
        base.PanelUpdate(dt);
        // Throttles map updates by frame number. With miniMapUpdateRate 10 the mini map updates on
        // frames 10, 20, 30 and so on. Each call gets only that frame's deltaTime, not the time
        // gathered since the last update. A rate of 0 makes the modulo throw.
        if (Time.frameCount % miniMapUpdateRate == 0 && miniMapSystem.gameObject.activeSelf)
        {
            miniMapSystem.MapUpdate(Time.deltaTime);
        }
        if (Time.frameCount % bigMapUpdateRate == 0 && bigMapSystem.gameObject.activeSelf)
        {
            bigMapSystem.MapUpdate(Time.deltaTime);
        }
    }

    private void RefreshCountDownTime()
    {
        // Called once per second by the cyclic task. From 1200 the first tick gives 1199, which
        // becomes TimeSpan(0, 19, 59) and shows as 19:59.
        gameCountDownSeconds -= 1.0;
        int remainingSeconds = Convert.ToInt32(gameCountDownSeconds);
        TimeSpan timeSpan = new TimeSpan(remainingSeconds / 3600, remainingSeconds % 3600 / 60, remainingSeconds % 60);
        gameCountDownText.text = StringUtils.Format("{0}:{1}", timeSpan.Minutes, timeSpan.Seconds);
        // The timer task is removed and the level end panel shown only when the count reaches zero
        // or below.
        if (gameCountDownSeconds > 0.0)
        {
            return;
        }
        TimeManager.Instance.RemoveTimeTask(gameEndTimeID);
        UIManager.Instance.ShowPanel(PanelType.LevelEndPanel);
        LorbetraSdkUtil.GetInstance().LogEvent("Time_Notenough", new Dictionary<string, string>
        {
            {
                "state",
                PlayerData.Instance.CurSelectLevelId.ToString()
            }
        });
    }

    private void RefreshMissionDesc()
    {
        // The localised mission text holds one description per target, separated by fullwidth
        // commas (U+FF0C). Index j of the split text is paired with targetAnimalParams[j].
        string missionDesc = LocalizationManager.Instance.GetText("LevelMissionDesc_" + PlayerData.Instance.CurSelectLevelId);
        string[] targetDescs = missionDesc.Split('\uff0c');
        List<LevelMissionTargetAnimalParam> targetAnimalParams = PlayerData.Instance.playerData.levelMissionInfo.targetAnimalParams;
        // Hides every row first, so rows from a longer earlier list do not stay on screen.
        for (int i = 0; i < missionDescList.Count; i++)
            missionDescList[i].gameObject.SetActive(false);
        if (DataManager.Instance.GetIsFreeLevel(PlayerData.Instance.CurSelectLevelId))
        {
            // Free levels show a single localised placeholder row and skip the per-target counts.
            missionDescList[0].text = LocalizationManager.Instance.GetText("无");
            missionDescList[0].gameObject.SetActive(true);
            return;
        }
        // Stops one short of the split length, so the segment after the last separator is never
        // shown. For "A，B，C" only A and B get rows. missionDescList and targetAnimalParams each
        // need at least that many entries.
        for (int j = 0; j < targetDescs.Length - 1; j++)
        {
            // Red means the target is still unmet, green means met. For 3 of 5 kills the row reads
            // "desc (3/5)" with the 3 in red.
            string countColor = (targetAnimalParams[j].curKillAnimalCount >= targetAnimalParams[j].targetAnimalCount) ? "green" : "red";
            missionDescList[j].text = StringUtils.Format("{0} (<color={3}>{1}</color>/<color=green>{2}</color>)", targetDescs[j], targetAnimalParams[j].curKillAnimalCount, targetAnimalParams[j].targetAnimalCount, countColor);
            missionDescList[j].gameObject.SetActive(true);
        }
    }

    public override void Show()
    {
        base.Show();
        // Clicks the first gun item each time the panel shows, so the selector starts on slot 0.
        gunCTItems[0].OnItemClick();
        RefreshMissionDesc();
        missionTitle.text = LocalizationManager.Instance.GetText("任务目标");
        countDownTitle.text = LocalizationManager.Instance.GetText("关卡剩余时间");
        if (isFirstShow)
        {
            if (DataManager.Instance.GetIsFreeLevel(PlayerData.Instance.CurSelectLevelId))
            {
                gameCountDownText.text = "∞";
            }
            else
            {
                // Builds a 20-minute span from two DateTime values. TotalSeconds comes out as
                // 1200.
                DateTime now = DateTime.Now;
                DateTime end = now.AddMinutes(20.0);
                TimeSpan timeSpan = end - now;
                gameCountDownSeconds = timeSpan.TotalSeconds;
                gameStartSeconds = gameCountDownSeconds;
                // Repeats every second until RefreshCountDownTime or StartLevelEndCountDown
                // removes it by gameEndTimeID.
                gameEndTimeID = TimeManager.Instance.AddTimeTask(1f, isCycle: true, delegate
                {
                    RefreshCountDownTime();
                });
            }
            isFirstShow = false;
            ShowAnimation();
        }
        AdManager.Instance.PlayerAD(AdType.open_battle_page, null);
        GuideEvent.Instance.FirstEnterGameSceneCheck();
        // The hint button's visibility and its ad icon follow build settings. The check below can
        // still hide the button.
        dinosaurPosTipsBtn.gameObject.SetActive(BuildSetting.Instance.IsShowAds);
        dinosaurPosTipsBtn.transform.Find("Image").gameObject.SetActive(BuildSetting.Instance.IsShowAdsIcon);
        missionObj.SetActive(!DataManager.Instance.GetIsFreeLevel(PlayerData.Instance.CurSelectLevelId));
        // When the map-tips gift is on, positions show at once on both maps and the paid hint
        // button is hidden.
        if (PlayerData.Instance.playerData.giftInfo.mapTipsEnable)
        {
            dinosaurPosTipsBtn.gameObject.SetActive(value: false);
            miniMapSystem.ShowDinosaurPosTip();
            bigMapSystem.ShowDinosaurPosTip();
        }
    }

    private void ShowAnimation()
    {
        // DOKill(true) first completes any running tween. Each From() tween then measures its
        // offset from the element's final resting place, not from a spot partway through an
        // earlier tween.
        gameCountDownText.transform.parent.DOKill(true);
        // From() with SetRelative starts the element 600 units to the left of its current position
        // and eases it back with an overshoot.
        gameCountDownText.transform.parent.DOLocalMoveX(-600f, 0.8f).From().SetRelative(true).SetEase(Ease.OutBack);
        missionObj.transform.DOKill(true);
        missionObj.transform.DOLocalMoveX(-600f, 1.6f).From().SetRelative(true).SetEase(Ease.OutBack);
        miniMapSystem.transform.DOKill(true);
        // Scale tweens grow each control from zero to its current scale over one second.
        miniMapSystem.transform.DOScale(Vector3.zero, 1f).From().SetEase(Ease.OutBack);
        gunContainer.DOKill(true);
        gunContainer.DOLocalMoveY(-300f, 1f).From().SetRelative(true).SetEase(Ease.OutBack);
        joystick.transform.DOKill(true);
        joystick.transform.DOScale(Vector3.zero, 1f).From().SetEase(Ease.OutBack);
        reloadBtn.transform.DOKill(true);
        reloadBtn.transform.DOScale(Vector3.zero, 1f).From().SetEase(Ease.OutBack);
        shootBtn.transform.DOKill(true);
        shootBtn.transform.DOScale(Vector3.zero, 1f).From().SetEase(Ease.OutBack);
        leftShootBtn.transform.DOKill(true);
        leftShootBtn.transform.DOScale(Vector3.zero, 1f).From().SetEase(Ease.OutBack);
        zoomBtn.transform.DOKill(true);
        zoomBtn.transform.DOScale(Vector3.zero, 1f).From().SetEase(Ease.OutBack);
        dinosaurPosTipsBtn.transform.DOKill(true);
        dinosaurPosTipsBtn.transform.DOScale(Vector3.zero, 1f).From().SetEase(Ease.OutBack);
    }

    public override void Hide()
    {
        base.Hide();
    }

    private void LoadGunItem()
    {
        // Makes one selector item per equipped slot, including slots that hold ID 0, each reset to
        // a zero position, zero rotation and unit scale under gunContainer.
        for (int i = 0; i < PlayerData.Instance.playerData.WeaponInfo.equippedGunIDList.Length; i++)
        {
            GunCTItem gunCTItem = ResourcesManager.Instance.LoadUIItem("GunCTItem").GetComponent<GunCTItem>();
            gunCTItem.transform.SetParent(gunContainer);
            gunCTItem.rectTransform().anchoredPosition3D = Vector3.zero;
            gunCTItem.transform.localEulerAngles = Vector3.zero;
            gunCTItem.transform.localScale = Vector3.one;
            gunCTItem.Init(PlayerData.Instance.playerData.WeaponInfo.equippedGunIDList[i]);
            gunCTItems.Add(gunCTItem);
        }
        // Lays out the items only after all of them are added to the container.
        gunContainer.GetComponent<Grid>().ApplySortEffect();
    }

    private void AddBtnEvent()
    {
        // Needs an object tagged Player that has both GunHanddle and FPSController components.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        gunHanddle = player.GetComponent<GunHanddle>();
        fPSController = player.GetComponent<FPSController>();
        joystick.onMoveStart.AddListener(delegate
        {
            OnMoveStart();
        });
        // Joystick movement goes straight to FPSController.Move. Touch pad drags go to Aim.
        joystick.onMove.AddListener(fPSController.Move);
        joystick.onMoveEnd.AddListener(delegate
        {
            OnMoveEnd();
        });
        touchPad.onMove.AddListener(fPSController.Aim);
        // Once a gun switch finishes, the selector buttons are made interactable again.
        gunHanddle.SwitchGunEndAction = ResetGunCTItemBtn;
        // Each button gets two onDown listeners, which UnityEvent calls in the order they were
        // added. The gun acts first, then the HUD updates, so the bullet counts and cooldowns
        // reflect the shot, reload or zoom just made.
        reloadBtn.onDown.AddListener(delegate
        {
            gunHanddle.Reload();
        });
        reloadBtn.onDown.AddListener(delegate
        {
            ReloadBtnClick();
        });
        shootBtn.onDown.AddListener(delegate
        {
            gunHanddle.Shoot();
        });
        shootBtn.onDown.AddListener(delegate
        {
            ShootBtnClick();
        });
        leftShootBtn.onDown.AddListener(delegate
        {
            gunHanddle.Shoot();
        });
        leftShootBtn.onDown.AddListener(delegate
        {
            ShootBtnClick();
        });
        zoomBtn.onDown.AddListener(delegate
        {
            gunHanddle.Zoom();
        });
        zoomBtn.onDown.AddListener(delegate
        {
            ZoomBtnClick();
        });
        // Auto-run works like this: touching the joystick ends any auto-run, pressing up shows the
        // auto-run button, sliding onto that button while still dragging starts auto-run, and
        // lifting the finger keeps the button visible only if auto-run is on.
        joystick.onTouchStart.AddListener(AutoRunCheckStart);
        joystick.OnPressUp.AddListener(AutoRunCheck);
        joystick.onTouchUp.AddListener(AutoRunCheckEnd);
        autoRunBtn.onPointerEnter.AddListener(AutoRunStart);
        autoRunBtn.onPointerExit.AddListener(AutoRunEnd);
        // Slots holding ID 0 are skipped, so only real guns report reload completion to the bullet
        // counters.
        for (int i = 0; i < PlayerData.Instance.playerData.WeaponInfo.equippedGunIDList.Length; i++)
        {
            if (PlayerData.Instance.playerData.WeaponInfo.equippedGunIDList[i] != 0)
            {
                Gun gun = gunHanddle.GetGun(PlayerData.Instance.playerData.WeaponInfo.equippedGunIDList[i]);
                gun.reloadFinishEvent += ReloadBulletCallBack;
            }
        }
    }

    public void OnMoveStart()
    {
        fPSController.OnMoveStart();
    }

    public void OnMoveEnd()
    {
        fPSController.OnMoveEnd();
    }

    public void AutoRunCheckStart()
    {
        isDragThumb = true;
        // Runs after isDragThumb is set true, because AutoRunEnd does nothing unless that flag is
        // set.
        AutoRunEnd();
        autoRunBtn.gameObject.SetActive(false);
    }

    public void AutoRunCheck()
    {
        autoRunBtn.gameObject.SetActive(true);
    }

    public void AutoRunCheckEnd()
    {
        isDragThumb = false;
        // Leaves the button visible after release only while auto-run is on, so it can be shown as
        // active.
        autoRunBtn.gameObject.SetActive(isAutoRun);
    }

    public void AutoRunStart()
    {
        // Pointer entry only counts during a joystick drag, so tapping the button alone does not
        // start auto-run.
        if (isDragThumb)
        {
            isAutoRun = true;
            autoRunBtn.SetSprite(isAutoRun);
            fPSController.AutoRunStart();
        }
    }

    public void AutoRunEnd()
    {
        if (isDragThumb)
        {
            isAutoRun = false;
            autoRunBtn.SetSprite(isAutoRun);
            fPSController.AutoRunEnd();
        }
    }

    public void SwitchGun(int gunID)
    {
        curGunID = gunID;
        gunHanddle.SwitchGun(gunID);
        for (int i = 0; i < gunCTItems.Count; i++)
        {
            // The matching item gets the highlighted background and grows to 1.3 scale over 0.2 s.
            // All other items return to the plain background at scale 1.
            if (gunID == gunCTItems[i].curGunID)
            {
                gunCTItems[i].GetComponent<Image>().sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bg-qiangdi2");
                gunCTItems[i].transform.DOScale(new Vector3(1.3f, 1.3f, 1f), 0.2f);
            }
            else
            {
                gunCTItems[i].GetComponent<Image>().sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bg-qiangdi1");
                gunCTItems[i].transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
            }
        }
        GunType gunType = GunData.Instance.GetGunType(gunID);
        sightBeadImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, GetGunSightBeadSpriteName(gunType));
        // Zoom is offered only for sniper guns.
        zoomBtn.gameObject.SetActive(gunType == GunType.Sniper);
    }

    public void ResetGunCTItemBtn()
    {
        for (int i = 0; i < gunCTItems.Count; i++)
        {
            gunCTItems[i].ResetBtnInteractable();
        }
    }

    public string GetGunSightBeadSpriteName(GunType gunType)
    {
        // Handguns and snipers share one crosshair sprite and shotguns use another. Any other type
        // gives an empty name, which goes to the atlas lookup unchanged.
        switch (gunType)
        {
            case GunType.Handgun:
            case GunType.Sniper:
                return "zhongxin";
            case GunType.Shotgun:
                return "zhongxin-2";
            default:
                return string.Empty;
        }
    }

    public Gun GetGun(int gunID)
    {
        return gunHanddle.GetGun(gunID);
    }

    public void SetCheckTrophyBtnState(bool state)
    {
        checkTrophyBtn.gameObject.SetActive(state);
    }

    public void StartLevelEndCountDown()
    {
        Debug.Log("开始关卡结束倒计时");
        DateTime now = DateTime.Now;
        DateTime end = now.AddSeconds(20.0);
        TimeSpan timeSpan = end - now;
        // Builds a 20-second span, so the level end timer starts at 20.
        levelEndCountDownSeconds = timeSpan.TotalSeconds;
        levelEndTimeID = TimeManager.Instance.AddTimeTask(1f, isCycle: true, delegate
        {
            RefreshLevelEndCountDown();
        });
        levelEndCountDownText.transform.parent.gameObject.SetActive(value: true);
        // Stops the level timer, so the remaining time it holds is frozen for the used-time
        // calculation below.
        TimeManager.Instance.RemoveTimeTask(gameEndTimeID);
        // Time spent is start minus remaining. For example, 1200 − 900 = 300 seconds. On a free
        // level both values are 0, so the result is 0.
        LevelConclusionPanel.Instance.missionUsedTimeSeconds = gameStartSeconds - gameCountDownSeconds;
        AnimalMgr.Instance.GameEnd();
        GameData.Instance.isConclusion = true;
    }

    private void RefreshLevelEndCountDown()
    {
        levelEndCountDownSeconds -= 1.0;
        int remainingSeconds = Convert.ToInt32(levelEndCountDownSeconds);
        TimeSpan timeSpan = new TimeSpan(remainingSeconds / 3600, remainingSeconds % 3600 / 60, remainingSeconds % 60);
        // Only the Seconds part is passed to the localised format, which is enough for a 20-second
        // count.
        levelEndCountDownText.text = StringUtils.Format(LocalizationManager.Instance.GetText("LevelEndCountDownDesc"), timeSpan.Seconds);
        if (levelEndCountDownSeconds > 0.0)
        {
            return;
        }
        levelEndCountDownText.transform.parent.gameObject.SetActive(value: false);
        // Closes the trophy panel if it is on top, before the conclusion panel opens.
        if (UIManager.Instance.curUIPanelType == PanelType.TrophyPanel)
        {
            UIManager.Instance.HidePanel();
        }
        // The conclusion panel gets the kill list before it is shown.
        LevelConclusionPanel.Instance.SetData(GameData.Instance.killAnimalList);
        UIManager.Instance.ShowPanel(PanelType.LevelConclusionPanel);
        TimeManager.Instance.RemoveTimeTask(levelEndTimeID);
        PlayerData.Instance.SetIsFirstChallenge(PlayerData.Instance.CurSelectLevelId);
    }

    public void ShowAnimalSoundTrace(EnemyAnimal animal, Transform playerTrans)
    {
        AudioManager.Instance.PlaySound(StringUtils.Format("{0}_roar", EnemyAnimalData.Instance.GetPrefabName(animal.id)));
        string prefabName = "UISoundEffect";
        // Plays a three-second UI sound-trace effect under this panel, built from the animal's and
        // the player's transforms.
        GamePSParam param = new GamePSParam(prefabName, 3f, base.transform, animal.transform, playerTrans);
        GamePSPool.Instance.PlayPS(ref param);
        int skillPoint = PlayerData.Instance.GetSkillPoint(SkillEffectType.All_TraceMapIconEnable);
        // The mini map marks the sound's origin only if the player has points in the
        // trace-map-icon skill.
        if (skillPoint > 0)
        {
            miniMapSystem.CreateMapSoundItem(animal.transform.position);
        }
    }

    /// <summary>
    /// Maps an angle in degrees to a directional cue: −45 to 45 inclusive means front, below means
    /// left, above means right. A NaN angle fails every comparison and returns the empty string.
    /// </summary>
    private string GetSoundTraceAudioName(float angle)
    {
        if (angle >= -45f && angle <= 45f)
        {
            return "TX_UI_voice_front";
        }
        if (angle < -45f)
        {
            return "TX_UI_voice_left";
        }
        if (angle > 45f)
        {
            return "TX_UI_voice_right";
        }
        return string.Empty;
    }

    public void ReloadBtnClick()
    {
        GunDataParam gunDataParam = GunData.Instance.GetGunDataParam(curGunID);
        Gun gun = gunHanddle.GetGun(curGunID);
        // A full clip ends the call here, so the cooldown overlay and bullet refresh are both
        // skipped.
        if (gun.curClip == gunDataParam.cartridgeClipCapacity)
        {
            return;
        }
        float reloadBulletSpeed = gunDataParam.reloadBulletSpeed;
        // The cooldown overlay and button lock apply only when reserve ammo remains. The bullet
        // counters refresh either way.
        if (gun.AllClipNum > 0)
        {
            // A one-shot task runs for reloadBulletSpeed seconds, reports progress through
            // RefreshReloadCDTime and unlocks the button in ReloadCDTimeEnd.
            TimeManager.Instance.AddTimeTask(reloadBulletSpeed, isCycle: false, ReloadCDTimeEnd, RefreshReloadCDTime);
            reloadCDImage.fillAmount = 1f;
            reloadCDImage.gameObject.SetActive(value: true);
            reloadCDText.gameObject.SetActive(value: true);
            reloadBtn.activated = false;
        }
        ReloadBulletCallBack(0, 0);
    }

    public void RefreshReloadCDTime(float time)
    {
        float reloadBulletSpeed = GunData.Instance.GetGunDataParam(curGunID).reloadBulletSpeed;
        // Fill is the time value received divided by the full reload time. For example, 0.75 of
        // 1.5 gives 0.5. The text shows the same value to two decimals, such as "0.75s".
        reloadCDImage.fillAmount = time / reloadBulletSpeed;
        reloadCDText.text = StringUtils.Format("{0}s", time.ToString("F2"));
    }

    public void ReloadCDTimeEnd()
    {
        reloadCDImage.fillAmount = 0f;
        reloadCDImage.gameObject.SetActive(value: false);
        reloadCDText.gameObject.SetActive(value: false);
        reloadBtn.activated = true;
    }

    /// <summary>
    /// The clip numbers passed in are ignored. Every selector item re-reads the counts for
    /// curGunID.
    /// </summary>
    public void ReloadBulletCallBack(int curClip, int allClip)
    {
        for (int i = 0; i < gunCTItems.Count; i++)
        {
            gunCTItems[i].RefreshBulletCount(curGunID);
        }
    }

    public void ZoomBtnClick()
    {
        GunDataParam gunDataParam = GunData.Instance.GetGunDataParam(curGunID);
        float raiseGunTime = gunDataParam.raiseGunTime;
        // Locks the zoom button for the gun's raise time. No check is made for a lock already in
        // progress.
        TimeManager.Instance.AddTimeTask(raiseGunTime, isCycle: false, ZoomCDTimeEnd, RefreshZoomCDTime);
        zoomCDImage.fillAmount = 1f;
        zoomCDImage.gameObject.SetActive(value: true);
        zoomCDText.gameObject.SetActive(value: true);
        zoomBtn.activated = false;
    }

    public void RefreshZoomCDTime(float time)
    {
        float raiseGunTime = GunData.Instance.GetGunDataParam(curGunID).raiseGunTime;
        zoomCDImage.fillAmount = time / raiseGunTime;
        zoomCDText.text = StringUtils.Format("{0}s", time.ToString("F2"));
    }

    public void ZoomCDTimeEnd()
    {
        zoomCDImage.fillAmount = 0f;
        zoomCDImage.gameObject.SetActive(value: false);
        zoomCDText.gameObject.SetActive(value: false);
        zoomBtn.activated = true;
    }

    public void PauseBtnClick()
    {
        UIManager.Instance.ShowPanel(PanelType.PausePanel);
    }

    public void ShowBigMapBtnClick()
    {
        // Opening the big map hides the mini map and crosshair. Closing it reverses all three.
        bigMapSystem.gameObject.SetActive(value: true);
        bigMapSystem.Show();
        miniMapSystem.gameObject.SetActive(value: false);
        miniMapSystem.Hide();
        sightBeadImage.gameObject.SetActive(value: false);
        AdManager.Instance.PlayerAD(AdType.click_minimap, null);
        LorbetraSdkUtil.GetInstance().LogEvent("Ui_Map", new Dictionary<string, string>
        {
            {
                "state",
                "1"
            }
        });
    }

    public void CloseBigMapBtnClick()
    {
        bigMapSystem.gameObject.SetActive(value: false);
        bigMapSystem.Hide();
        miniMapSystem.gameObject.SetActive(value: true);
        miniMapSystem.Show();
        sightBeadImage.gameObject.SetActive(value: true);
        AdManager.Instance.PlayerAD(AdType.BigMap_Hide, null);
    }

    public void EnlargeBigMapClick()
    {
        bigMapSystem.EnlargeMapClick();
    }

    public void ShrinkBigMapClick()
    {
        bigMapSystem.ShrinkMapClick();
    }

    public void SetZoomState(bool isZoom, float time)
    {
        if (isZoom)
        {
            // The scope overlay starts 513 units to the right and slides to x = 0 over the given
            // time, keeping y at −75.
            zoomImage.rectTransform().anchoredPosition = new Vector2(513f, -75f);
            zoomImage.gameObject.SetActive(value: true);
            zoomImage.rectTransform().DOAnchorPos3D(new Vector3(0f, -75f, 0f), time);
            sightBeadImage.gameObject.SetActive(value: false);
        }
        else
        {
            zoomImage.gameObject.SetActive(value: false);
            sightBeadImage.gameObject.SetActive(value: true);
        }
    }

    public void ShootBtnClick()
    {
        for (int i = 0; i < gunCTItems.Count; i++)
        {
            gunCTItems[i].RefreshBulletCount(curGunID);
        }
    }

    public void CheckTrophyBtnClick()
    {
        UIManager.Instance.ShowPanel(PanelType.TrophyPanel);
    }

    public void DinosaurPosTipBtnClick()
    {
        // The hint starts only if the ad callback reports success. A failed or skipped ad leaves
        // the button usable.
        AdManager.Instance.PlayerAD(AdType.click_mission_tips, delegate (bool isSuccess)
        {
            DinosaurPosTipCB(isSuccess);
        });
        LorbetraSdkUtil.GetInstance().LogEvent("AD_Tips", new Dictionary<string, string>
        {
            {
                "times",
                "1"
            }
        });
    }

    private void DinosaurPosTipCB(bool isSuccess)
    {
        if (isSuccess)
        {
            StartPosTipCDCountDown();
        }
    }

    private void StartPosTipCDCountDown()
    {
        Debug.Log("开始位置提示倒计时");
        // The button stays locked until the five-minute countdown ends.
        dinosaurPosTipsBtn.interactable = false;
        miniMapSystem.ShowDinosaurPosTip();
        bigMapSystem.ShowDinosaurPosTip();
        // Sets the first label by hand, because the repeating task's first update comes one second
        // later.
        dinosaurPosTipCDText.text = LocalizationManager.Instance.GetText("倒计时") + " : 05:00";
        dinosaurPosTipCDText.gameObject.SetActive(value: true);
        DateTime now = DateTime.Now;
        DateTime end = now.AddMinutes(5.0);
        TimeSpan timeSpan = end - now;
        // Builds a 5-minute span, so the hint countdown starts at 300 seconds.
        posTipCountDownSeconds = timeSpan.TotalSeconds;
        dinosaurPosTipTimeID = TimeManager.Instance.AddTimeTask(1f, isCycle: true, delegate
        {
            RefreshPosTipCDText();
        });
    }

    private void RefreshPosTipCDText()
    {
        posTipCountDownSeconds -= 1.0;
        int remainingSeconds = Convert.ToInt32(posTipCountDownSeconds);
        // Shows minutes and seconds from the remaining count. For example, 299 gives 4 and 59,
        // shown as "4:59".
        dinosaurPosTipCDText.text = LocalizationManager.Instance.GetText("倒计时") + " : " + StringUtils.Format("{0}:{1}", remainingSeconds % 3600 / 60, remainingSeconds % 60);
        if (posTipCountDownSeconds > 0.0)
        {
            return;
        }
        // When the hint runs out, its markers are cleared from both maps, the task is removed and
        // the button is usable again.
        miniMapSystem.HideAllDinosaurPosTip();
        bigMapSystem.HideAllDinosaurPosTip();
        TimeManager.Instance.RemoveTimeTask(dinosaurPosTipTimeID);
        dinosaurPosTipsBtn.interactable = true;
        dinosaurPosTipCDText.gameObject.SetActive(value: false);
    }

    public void SetGuideState(bool state)
    {
        guideObj.SetActive(state);
    }
}
