/*
 * Turns the animal toward the player for half a second with the run animation playing. It then
 * stops the animal, switches to idle and plays the yell. After that the state does nothing until
 * other code changes it.
 */
using UnityEngine;

public class YellState : IState
{
    float rotateTime;
    float maxV;

    Quaternion targetRotation;

    public YellState()
    {
        stateType = StateType.Yell;
    }

    public override void EnterState()
    {
        base.EnterState();
        enemyAnimal.rigidBody.velocity = Vector3.zero;
        enemyAnimal.animMgr.Run();
        maxV = enemyAnimal.walkSpeed;

        rotateTime = 0.5f;
        CalculateRotate();
    }

    public override void StateFixedUpdate(float deltaTime)
    {
        // Once the timer is spent every step returns here, so the yell starts once per entry.
        if (rotateTime <= 0) return;
        // The Slerp fraction is rotateSpeed per physics step, not scaled by deltaTime.
        enemyAnimal.transform.rotation = Quaternion.Slerp(enemyAnimal.transform.rotation, targetRotation, enemyAnimal.rotateSpeed);
        rotateTime -= deltaTime;
        if (rotateTime <= 0)
        {
            // Velocity is cleared again so that no drift carries into the yell.
            enemyAnimal.rigidBody.velocity = Vector3.zero;
            enemyAnimal.animMgr.Idle();
            enemyAnimal.animMgr.DoYell();
        }
    }

    void CalculateRotate()
    {
        Vector3 delta = enemyAnimal.playerTrans.position - enemyAnimal.transform.position;
        Vector3 angles = Quaternion.LookRotation(delta).eulerAngles;
        // Only yaw is kept, so the animal stays upright.
        targetRotation = Quaternion.Euler(0, angles.y, 0);
    }

}
