/*
 * Runs the game loop. At Start it initialises every manager in a fixed order, then forwards
 * Update, FixedUpdate and LateUpdate ticks to the animal, player, footprint and blood managers
 * only while the state is Live. The start, end, pause, resume, restart and rebirth methods change
 * the state and also pause or resume audio and the time manager.
 */
using DG.Tweening;
using UnityEngine;

public class GameMgr : MonoBehaviour
{
    public State gameState = State.UnStart;
    public static GameMgr Instance;
    private void Awake()
    {
        // Caps the frame rate at 30, so the dt values passed on are usually around 0.033 seconds.
        Application.targetFrameRate = 30;
        Instance = this;
    }

    void Start()
    {
        // 先初始化环境
        EnvironmentMgr.Instance.Init();
        // GameData is initialised before AnimalMgr, so canReborn is already set for the selected
        // level when the animals are created.
        GameData.Instance.Init();
        ResourcesManager.Instance.Init();
        AnimalMgr.Instance.Init();
        GamePSPool.Instance.Init();
        UIManager.Instance.Init();
        FootprintMgr.Instance.Init();
        BloodMgr.Instance.Init();
        AtlasManager.Instance.Init();
        TraceUIManager.Instance.Init();
        AudioManager.Instance.Init();
        PopUpManager.Instance.Init();

        gameState = State.Live;
    }

    void Update()
    {
        KeyBoardInput();
        if (gameState != State.Live)
            return;
        float deltaTime = Time.deltaTime;
        // gameTime only grows while Live, so time spent paused or after the end is not counted.
        GameData.Instance.gameTime += deltaTime;
        AnimalMgr.Instance.UpdateFrame(deltaTime);
        FPSController.Instance.UpdateFrame(deltaTime);
    }

    void FixedUpdate()
    {
        if (gameState != State.Live)
            return;
        float fixdeltaTime = Time.fixedDeltaTime;
        AnimalMgr.Instance.FixedUpdateFrame(fixdeltaTime);
        FPSController.Instance.FixedUpdateFrame(fixdeltaTime);
    }

    void LateUpdate()
    {
        float deltaTime = Time.deltaTime;//游戏暂停的时候要继续做的行为
        // Effects keep updating in every state except Pause, including UnStart and End, so effects
        // started at game end still run out their timers.
        if (gameState != State.Pause)
        {
            GamePSPool.Instance.LateUpdateFrame(deltaTime);
        }
        if (gameState != State.Live)
            return;
        AnimalMgr.Instance.LateUpdateFrame(deltaTime);
        FootprintMgr.Instance.LateUpdateFrame(deltaTime);
        BloodMgr.Instance.LateUpdateFrame(deltaTime);
    }

    private void KeyBoardInput()
    {
    }

    public void GameStart()
    {
        gameState = State.Live;

        AudioManager.Instance.UnPauseSound();
        TimeManager.Instance.SetGamePause(false);
    }

    public void GameEnd()
    {
        gameState = State.End;

        AnimalMgr.Instance.GameEnd();
        AudioManager.Instance.PauseSound();
        // Cancelling first leaves at most one pending ShowGameEnd. Two calls within a second
        // therefore show the end panel once, one second after the later call.
        CancelInvoke("ShowGameEnd");
        Invoke("ShowGameEnd", 1f);
    }

    private void ShowGameEnd()
    {
        UIManager.Instance.ShowPanel(PanelType.LevelEndPanel);
    }

    public void Restart()
    {
        gameState = State.Live;

        AudioManager.Instance.UnPauseSound();
        TimeManager.Instance.SetGamePause(false);
    }

    public void Reborn()
    {
        gameState = State.Live;
        TimeManager.Instance.SetGamePause(false);
        FPSController.Instance.Reborn();
    }

    public void GamePause()
    {
        // A repeated pause is ignored, so audio, animals and the time manager are not told to
        // pause twice.
        if (gameState == State.Pause)
            return;
        gameState = State.Pause;
        AudioManager.Instance.PauseSound();
        AnimalMgr.Instance.GamePause();
        TimeManager.Instance.SetGamePause(true);
    }

    public void GameResume()
    {
        gameState = State.Live;
        AudioManager.Instance.UnPauseSound();
        TimeManager.Instance.SetGamePause(false);
        AnimalMgr.Instance.GameResume();
    }

    // 不用再判断是否在雾内了，直接开启雾的显示
    public void ShowFog(bool isshow)
    {
        RenderSettings.fog = isshow;
    }

    public enum State
    {
        UnStart = 0,
        Live,   // 活着
        End,    // 这一局结束
        Pause,  // 暂停中
    }
}
