/*
 * Stops the animal, plays its death animation, and after the configured death time calls
 * WaitForReborn.
 */
using UnityEngine;

public class DeathState : IState
{
    float deathTime;
    public DeathState()
    {
        stateType = StateType.Death;
    }

    public override void EnterState()
    {
        enemyAnimal.rigidBody.velocity = Vector3.zero;

        // 动作的执行都放到mgr中
        if (enemyAnimal.animMgr != null) enemyAnimal.animMgr.Die();

        // 死亡时间
        deathTime = GameScriptableObj.Instance.deathTime;
    }

    public override void StateLateUpdate(float deltaTime)
    {
        // The countdown stops while isWaitForReborn is set.
        if (enemyAnimal.isWaitForReborn) return;

        deathTime -= deltaTime;
        if (deathTime <= 0f)
        {
            // This call is reached only after deathTime has counted down to zero or below.
            enemyAnimal.WaitForReborn();
        }
    }

}
