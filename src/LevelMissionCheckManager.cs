/*
 * Tracks kills against the current level mission stored in PlayerData and ends the level once
 * every target count is met. MissionCheck raises the matching target's count, fires
 * levelMissionAccomplishEvent, then scans all targets. LevelEnd unlocks the following levels,
 * starts the end countdown on GameUIPanel and marks the mission Finish, which makes later
 * MissionCheck calls return at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelMissionCheckManager : MonoSingletonBase<LevelMissionCheckManager>
{
    public Action levelMissionAccomplishEvent;

    public LevelMissionCheckManager()
    {
        
    }

    public override void Init()
    {
        //在创建或是加入新场景时设置为DontDestroy
        DontDestroyOnLoad(this.gameObject);
    }

    public void MissionCheck(int animalId, int num = 1)
    {
        LevelMissionInfo levelMissionInfo = PlayerData.Instance.playerData.levelMissionInfo;
        if (levelMissionInfo.missionState == LevelMissionState.Finish)
        {
            return;
        }
        // Starts true, so a mission with no targets ends on its first check; any target still
        // below its count sets it false.
        bool isLevelFinish = true;
        for (int i = 0; i < levelMissionInfo.targetAnimalParams.Count; i++)
        {
            // Each call adds exactly one kill to every matching target and fires the event once
            // per match, whether or not that target is done.
            if (levelMissionInfo.targetAnimalParams[i].targetAnimalID == animalId)
            {
                ///当前击杀目标的恐龙数量+1
                levelMissionInfo.targetAnimalParams[i].curKillAnimalCount++;
                //触发任务完成时
                if (levelMissionAccomplishEvent != null)
                {
                    levelMissionAccomplishEvent();
                }
            }
            //当前完成进度没到达目标值 则标记为完成进度未达成时
            if (levelMissionInfo.targetAnimalParams[i].curKillAnimalCount < levelMissionInfo.targetAnimalParams[i].targetAnimalCount)
            {
                isLevelFinish = false;
            }
        }
        //当任务已经完成时
        if (isLevelFinish)
        {
            LevelEnd();
        }
    }

    public void LevelEnd()
    {
        //如果是免费关卡则不做任何操作
        if (DataManager.Instance.GetIsFreeLevel(PlayerData.Instance.CurSelectLevelId))
        {
            return;
        }
        //解锁下一关
        List<int> levelNextIDList = LevelUIData.Instance.GetLevelNextID(PlayerData.Instance.CurSelectLevelId);
        for (int i = 0; i < levelNextIDList.Count; i++)
        {
            PlayerData.Instance.UnlockLevel(levelNextIDList[i]);
        }
        //触发关卡结束倒计时
        GameUIPanel.Instance.StartLevelEndCountDown();
        //标记关卡为完成
        PlayerData.Instance.playerData.levelMissionInfo.missionState = LevelMissionState.Finish;
    }
}
