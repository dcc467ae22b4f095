/*
 * Runs the animal away for escapeTime seconds and then calls AfterEscape. With escapeRange zero it
 * flees straight away from the attack target. Otherwise it takes random headings while within
 * escapeRange of its home position and heads home when outside it. The heading is recomputed every
 * second, and stall and obstacle checks add yaw offsets between recomputations.
 */
using UnityEngine;

public class EscapeState : IState
{
    float escapeTime;
    float maxV;
    Quaternion targetRotation;

    float escapeRange;

    float checkDetectTime;

    float velocityCountTime;

    /// <summary>
    /// Reset to 1 on each entry, so the first re-aim comes one second after the heading set in
    /// EnterState.
    /// </summary>
    float escapeCheckRotateTime = 1;

    public EscapeState()
    {
        stateType = StateType.Escape;
    }

    public override void InitAfterRegister()
    {
        base.InitAfterRegister();
        // Read once at registration; later changes to animalData.escapeRange are not seen by this
        // state.
        escapeRange = enemyAnimal.animalData.escapeRange;
    }

    public override void EnterState()
    {
        enemyAnimal.ResetFreeze();
        if (enemyAnimal.animMgr != null) enemyAnimal.animMgr.Run();

        escapeTime = enemyAnimal.escapeTime;
        maxV = enemyAnimal.runSpeed;

        escapeCheckRotateTime = 1;

        CalculateRotate();
    }

    public override void StateFixedUpdate(float deltaTime)
    {
        Vector3 velocity = enemyAnimal.rigidBody.velocity;
        // 卡住解决方案
        if (Mathf.Abs(velocity.x) <= 0.1f && Mathf.Abs(velocity.z) <= 0.1f)
        {
            // After about 0.2 s with both horizontal speeds at or below 0.1, the target yaw turns
            // 5 degrees each step until the animal moves.
            velocityCountTime -= deltaTime;
            if (velocityCountTime <= 0)
            {
                targetRotation.eulerAngles += new Vector3(0, 5f, 0);
            }
        }
        else velocityCountTime = 0.2f;

        Vector3 targetV = enemyAnimal.transform.forward * maxV;
        // Same capped velocity-change drive as the other moving states: each horizontal axis of
        // the change is limited to maxV, and y is left to the 10 * mass downward push.
        Vector3 acceleration = targetV - velocity;
        acceleration.x = Mathf.Clamp(acceleration.x, -maxV, maxV);
        acceleration.z = Mathf.Clamp(acceleration.z, -maxV, maxV);
        acceleration.y = 0;

        enemyAnimal.rigidBody.AddForce(acceleration, ForceMode.VelocityChange);
        enemyAnimal.rigidBody.AddForce(new Vector3(0, -10 * enemyAnimal.rigidBody.mass, 0));

        enemyAnimal.transform.rotation = Quaternion.Slerp(enemyAnimal.transform.rotation, targetRotation, enemyAnimal.rotateSpeed * 2);

        escapeTime -= deltaTime;
        // The return skips the re-aim and obstacle checks on the step that ends the escape.
        if (escapeTime <= 0)
        {
            enemyAnimal.AfterEscape();
            return;
        }

        escapeCheckRotateTime -= deltaTime;
        if (escapeCheckRotateTime <= 0)
        {
            escapeCheckRotateTime = 1;
            CalculateRotate();
        }

        // 检测障碍物
        checkDetectTime -= deltaTime;
        // checkDetectTime is not reset on entry, so the first probe comes when the value left over
        // from earlier runs out.
        if (checkDetectTime <= 0)
        {
            checkDetectTime = 0.5f;
            if (enemyAnimal.CheckObstacle(0) || enemyAnimal.CheckObstacle(-.5f) || enemyAnimal.CheckObstacle(-1) || enemyAnimal.CheckObstacle(.5f) || enemyAnimal.CheckObstacle(1))
            {
                // An obstacle turn holds off the 1 s re-aim above for a second, so the turn is not
                // undone at once.
                escapeCheckRotateTime = 1;
                targetRotation.eulerAngles += new Vector3(0, 20f, 0);
            }
        }

    }

    void CalculateRotate()
    {
        if (escapeRange == 0)
        {
            // Target position minus own position would point at the target; this order points away
            // from it.
            Vector3 delta = enemyAnimal.transform.position - enemyAnimal.attackTarget.position;
            Vector3 angles = Quaternion.LookRotation(delta).eulerAngles;
            targetRotation = Quaternion.Euler(0, angles.y, 0);
        }
        else
        {
            float dis = escapeRange * escapeRange;
            // Compares squared lengths, so no square root is needed; e.g. escapeRange 5 compares
            // against 25.
            if ((enemyAnimal.transform.position - enemyAnimal.animalData.pos).sqrMagnitude < dis)
            {
                // The int overload of Random.Range excludes the upper bound, so the yaw is a whole
                // number from 0 to 359.
                targetRotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
            }
            else
            {
                Vector3 delta = enemyAnimal.animalData.pos - enemyAnimal.transform.position;
                Vector3 angles = Quaternion.LookRotation(delta).eulerAngles;
                targetRotation = Quaternion.Euler(0, angles.y, 0);
            }
        }
    }
}
