/*
 * Holds the state of one round, which Init resets: elapsed time, kill records, whether dead
 * animals may return, and an end flag. KillAnimalRecord holds the data stored for a single kill.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData : MonoSingletonBase<GameData>
{
    public List<KillAnimalRecord> killAnimalList = new List<KillAnimalRecord>();

    public float gameTime;

    public bool canReborn;

    public Vector3 markWorldPos;

    public bool isConclusion;

    public override void Init()
    {
        gameTime = 0;
        killAnimalList.Clear();
        // Taken from the selected level's data. AnimalMgr reads it when an animal leaves play and
        // on every late update.
        canReborn = LevelData.Instance.GetCanReborn(PlayerData.Instance.CurSelectLevelId);
        isConclusion = false;
    }
}
public class KillAnimalRecord
{
    public int animalId;

    public int animalLv;

    public DeadType deadType;

    public HitPartType hitPartType;

    public Vector3 bullet_to_animale_Pos;

    public Vector3 bulletRotate;

    public float IntegrityRungs;  // 完整性评级

    public float quickHuntGrade;  // 快速狩猎评级

    public int coinReward;

    public int expReward;

    public AnimatorStateInfo animatorStateInfo;

    public float moveBlend;

    public float actionBlend;
}
