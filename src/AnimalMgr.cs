/*
 * Spawns every animal listed for the selected level and keeps them in an active list, forwarding
 * per-frame update, fixed update, late update, pause, resume, level refresh and end-of-game calls
 * to each one. Before spawning, it places the player from the level data, and it loads animals
 * from ResourcesManager, which GameMgr initialises first. An animal leaves the active list through
 * WaitForReborn. It then either parks in a waiting list, which is ticked only while the level
 * allows rebirth, or goes back to the pool; Reborn returns it to the active list. A
 * quality-setting event toggles animal shadows, and GunShoot notifies active animals after a short
 * timed delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimalMgr : MonoSingletonBase<AnimalMgr>
{
    private const float checkTimeStep = 3f;

    /// <summary>
    /// Late-update time gathered since the last distance check; it is reset to 0 after each check
    /// and whenever the animals are created.
    /// </summary>
    private float checkTimeCount;

    public string levelName = string.Empty;

    /// <summary>
    /// Animals that receive updates. WaitForReborn moves an animal out of this list and Reborn
    /// moves it back.
    /// </summary>
    private List<EnemyAnimal> enemyAnimalList = new List<EnemyAnimal>();

    /// <summary>
    /// Animals removed from play that are waiting to return; an animal is added only if
    /// GameData.canReborn was true when it was removed.
    /// </summary>
    private List<EnemyAnimal> waitRebornAnimalList = new List<EnemyAnimal>();

    private Transform playerTrans;

    public override void Init()
    {
        CreateAllAnimal();
        // Unsubscribing before subscribing keeps a single QualityChange handler even if Init runs
        // more than once.
        SettingData.Instance.QualityOnChange -= QualityChange;
        SettingData.Instance.QualityOnChange += QualityChange;
    }

    private void CreateAllAnimal()
    {
        // Both lists are cleared first, so each call builds the animal set from scratch.
        enemyAnimalList.Clear();
        waitRebornAnimalList.Clear();
        // Level data is looked up by the selected level id as a string, and it supplies both the
        // player start pose and the nested animal groups.
        MapAnimalDataParam levelData = LevelJsonData.Instance.GetLevelData(PlayerData.Instance.CurSelectLevelId.ToString());
        // The player is placed before any animal is created, so that each animal can register it
        // and playerTrans is set for the distance check at the end.
        FPSController.Instance.Init(levelData.playerPos, levelData.playerRot);
        playerTrans = FPSController.Instance.transform;
        for (int i = 0; i < levelData.AnimalGroupList.Count; i++)
        {
            for (int j = 0; j < levelData.AnimalGroupList[i].AnimalList.Count; j++)
            {
                MapAnimalSingleDataParam mapAnimalSingleDataParam = levelData.AnimalGroupList[i].AnimalList[j];
                string prefabName = EnemyAnimalData.Instance.GetPrefabName(mapAnimalSingleDataParam.animalId.ToString());
                // Each animal is taken from the pool and parented under this manager. It is then
                // activated, initialised with its map entry and given the player before it joins
                // the active list.
                Transform animalTrans = ResourcesManager.Instance.LoadPoolAnimal(prefabName, base.transform);
                animalTrans.gameObject.SetActive(true);
                EnemyAnimal enemyAnimal = animalTrans.GetComponent<EnemyAnimal>();
                enemyAnimal.Init(mapAnimalSingleDataParam);
                enemyAnimal.RegisterPlayer(FPSController.Instance);
                enemyAnimalList.Add(enemyAnimal);
            }
        }
        // Resetting the timer and checking at once gives animals their distance state right away,
        // not only after the first full interval.
        checkTimeCount = 0f;
        CheckAnimalDistance();
    }

    /// <summary>
    /// GameMgr.Update calls this only while the game state is Live.
    /// </summary>
    public void UpdateFrame(float dt)
    {
        for (int i = 0; i < enemyAnimalList.Count; i++)
        {
            enemyAnimalList[i].OnUpdate(dt);
        }
    }

    public void LateUpdateFrame(float dt)
    {
        for (int i = 0; i < enemyAnimalList.Count; i++)
        {
            enemyAnimalList[i].OnLateUpdate(dt);
        }
        // At 30 frames per second (dt about 0.033), roughly 90 frames pass between checks. Any
        // time past the step is dropped, because the counter resets to 0 rather than subtracting
        // the step.
        checkTimeCount += dt;
        // The distance check runs at most once every checkTimeStep (3) seconds of game time, not
        // every frame.
        if (checkTimeCount >= checkTimeStep)
        {
            checkTimeCount = 0f;
            CheckAnimalDistance();
        }
        // The canReborn flag is read from GameData every frame. Waiting animals are ticked only
        // while it is true.
        if (GameData.Instance.canReborn)
        {
            for (int j = 0; j < waitRebornAnimalList.Count; j++)
            {
                waitRebornAnimalList[j].WaitForRebornUpdateFrame(dt);
            }
        }
    }

    public void FixedUpdateFrame(float fixdt)
    {
        for (int i = 0; i < enemyAnimalList.Count; i++)
        {
            enemyAnimalList[i].OnFixedUpdate(fixdt);
        }
    }

    public void RefreshAllAnimalLv()
    {
        for (int i = 0; i < enemyAnimalList.Count; i++)
        {
            enemyAnimalList[i].RefreshLv();
        }
    }

    public void GameEnd()
    {
        // Only active animals are set to Idle; animals in the waiting list are left as they are.
        for (int i = 0; i < enemyAnimalList.Count; i++)
        {
            enemyAnimalList[i].ChangeState(StateType.Idle);
        }
    }

    public void GamePause()
    {
        for (int i = 0; i < enemyAnimalList.Count; i++)
        {
            enemyAnimalList[i].GamePause();
        }
    }

    public void GameResume()
    {
        for (int i = 0; i < enemyAnimalList.Count; i++)
        {
            enemyAnimalList[i].GameResume();
        }
    }

    public void CheckAnimalDistance()
    {
        // Draws a debug circle of the configured active distance around the player, then lets each
        // active animal judge its own distance. This needs playerTrans, which CreateAllAnimal
        // sets.
        DebugDrawTool.DrawCircle(base.transform, playerTrans.position, GameScriptableObj.Instance.animalActiveDistance);
        for (int i = 0; i < enemyAnimalList.Count; i++)
        {
            enemyAnimalList[i].CheckPlayerDistance();
        }
    }

    /// <summary>
    /// The same canReborn flag that controls ticking decides whether the leaving animal is parked
    /// for rebirth or handed back to the pool.
    /// </summary>
    public void WaitForReborn(EnemyAnimal ea)
    {
        enemyAnimalList.Remove(ea);
        if (GameData.Instance.canReborn)
        {
            waitRebornAnimalList.Add(ea);
        }
        else
        {
            ResourcesManager.Instance.RecyclePoolAnimale(ea.transform);
        }
    }

    public void Reborn(EnemyAnimal ea)
    {
        waitRebornAnimalList.Remove(ea);
        // The animal is appended to the end, so its place in the update order changes after a
        // rebirth.
        enemyAnimalList.Add(ea);
    }

    public List<EnemyAnimal> GetEnemyAnimalList()
    {
        // Returns the live list itself, so a caller that adds or removes entries changes what this
        // manager updates.
        return enemyAnimalList;
    }

    private void QualityChange(DevicesQualityLevel level)
    {
        bool allowShadow = true;
        // Only High allows shadows; Mid, Low and any other level turn them off. Animals in the
        // waiting list keep whatever setting they had.
        if (level == DevicesQualityLevel.High)
        {
            allowShadow = true;
        }
        else
        {
            allowShadow = false;
        }
        for (int i = 0; i < enemyAnimalList.Count; i++)
        {
            enemyAnimalList[i].ControlShadow(allowShadow);
        }
    }

    public void GunShoot()
    {
        // The active list and each isActive flag are read 0.2 seconds later, when the callback
        // runs, not at the moment the shot is fired.
        TimeManager.Instance.AddTimeTask(0.2f, false, delegate
        {
            for (int i = 0; i < enemyAnimalList.Count; i++)
            {
                if (enemyAnimalList[i].isActive == false)
                    continue;
                enemyAnimalList[i].GunShoot();
            }
        });
    }
}
