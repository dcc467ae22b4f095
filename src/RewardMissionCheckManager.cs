/*
 * Advances reward missions when gameplay reports an event. A mission counts only while UnderWay,
 * and its configured type must match missionType.
 */
using System;

public class RewardMissionCheckManager : MonoSingletonBase<RewardMissionCheckManager>
{
    public Action<int> MissionAcCountChangeEvent;
    public Action MissionChangeEvent;
    
    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }
    
    public void MissionCheck(MissionType missionType, int animalId, int num =1)
    {
        RewardMissionInfo missionInfo = PlayerData.Instance.playerData.rewardMissionInfo;
        for (int i = 0; i < missionInfo.rewardMissionInfoParams.Length; i++)
        {
            if (missionInfo.rewardMissionInfoParams[i].missionState == MissionState.UnderWay)
            {
                int targetDinosaurID = RewardMissionData.Instance.GetTargetDinosaurID(
                    missionInfo.rewardMissionInfoParams[i].missionID);
                MissionType type =
                    RewardMissionData.Instance.GetMissionType(
                        missionInfo.rewardMissionInfoParams[i].missionID);
                // A target ID of 0 matches any animal; num 3 on two matching missions adds 3 to
                // each and saves twice.
                if ((targetDinosaurID == animalId || targetDinosaurID == 0) && missionType == type)
                {
                    missionInfo.rewardMissionInfoParams[i].curKillCount += num;
                    PlayerData.Instance.SaveData();
                }

            }
        }
    }
}
