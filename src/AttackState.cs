/*
 * Runs the animal's attack action on a fixed interval while this state is current, with the idle
 * animation playing between attacks.
 */
using UnityEngine;

public class AttackState : IState
{
    float attackCountTime;
    public AttackState()
    {
        stateType = StateType.Attack;
    }

    public override void EnterState()
    {
        enemyAnimal.animMgr.Idle();

        // Starting the counter full means the first late update after entry attacks at once.
        attackCountTime = enemyAnimal.attackSpeed;
    }

    public override void StateLateUpdate(float deltaTime)
    {
        attackCountTime += deltaTime;
        if (attackCountTime >= enemyAnimal.attackSpeed)
        {
            attackCountTime = 0.0f;
            enemyAnimal.DoAttackAction();
        }
    }
}
