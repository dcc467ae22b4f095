/*
 * Walks the animal forward for one second while turning it toward the player, then calls
 * AfterCare. The target heading is worked out once, on entry, from where the player stands at that
 * moment.
 */
using UnityEngine;

public class CareState : IState
{
    float rotateTime;
    float maxV;

    Quaternion targetRotation;

    public CareState()
    {
        stateType = StateType.Care;
    }

    public override void EnterState()
    {
        enemyAnimal.animMgr.Walk();
        maxV = enemyAnimal.walkSpeed;

        rotateTime = 1;
        CalculateRotate();
    }

    public override void StateFixedUpdate(float deltaTime)
    {
        Vector3 velocity = enemyAnimal.rigidBody.velocity;
        Vector3 targetV = enemyAnimal.transform.forward * maxV;
        // Velocity-change force moves horizontal velocity toward forward * maxV, with each axis of
        // the change capped at maxV; e.g. with maxV 2, going from 0 to 2 adds 2 in one step. y is
        // zeroed so only the fixed downward push of 10 * mass acts vertically.
        Vector3 acceleration = targetV - velocity;
        acceleration.x = Mathf.Clamp(acceleration.x, -maxV, maxV);
        acceleration.z = Mathf.Clamp(acceleration.z, -maxV, maxV);
        acceleration.y = 0;

        enemyAnimal.rigidBody.AddForce(acceleration, ForceMode.VelocityChange);
        enemyAnimal.rigidBody.AddForce(new Vector3(0, -10 * enemyAnimal.rigidBody.mass, 0));

        // The Slerp fraction is rotateSpeed * 3 per physics step and is not scaled by deltaTime.
        enemyAnimal.transform.rotation = Quaternion.Slerp(enemyAnimal.transform.rotation, targetRotation, enemyAnimal.rotateSpeed * 3);

        rotateTime -= deltaTime;
        if (rotateTime <= 0)
        {
            enemyAnimal.AfterCare();
        }
    }

    void CalculateRotate()
    {
        Vector3 delta = enemyAnimal.playerTrans.position - enemyAnimal.transform.position;
        Vector3 angles = Quaternion.LookRotation(delta).eulerAngles;
        // Only yaw is kept, so the animal stays upright when the player is above or below it.
        targetRotation = Quaternion.Euler(0, angles.y, 0);
    }

}
