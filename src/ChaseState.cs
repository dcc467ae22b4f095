/*
 * Runs the animal toward its attack target, backs it off when too close, turns it to face the
 * target, and steers around obstacles and stalls. The disEnough, angleEnough and tooClose flags
 * are refreshed only every 0.5 s, so movement and aiming act on values up to that old. All three
 * start false, so a fresh instance drives forward and aims at the target until the first refresh.
 * The same 0.5 s tick also runs the animal's chase-distance check.
 */
using UnityEngine;

public class ChaseState : IState
{
    float checkAttackRangeCountTime;
    Quaternion targetRotation;
    float maxV;

    bool disEnough;
    bool angleEnough;
    bool tooClose;

    float checkDetectTime;

    float velocityCountTime;

    public ChaseState()
    {
        stateType = StateType.Chase;
    }

    public override void EnterState()
    {
        enemyAnimal.ResetFreeze();
        if (enemyAnimal.animMgr != null) enemyAnimal.animMgr.Run();

        checkAttackRangeCountTime = 0;
        checkDetectTime = 0.5f;
        maxV = enemyAnimal.runSpeed;
    }

    public override void ExitState()
    {
        // Clearing velocity on exit keeps the next state from inheriting run momentum.
        enemyAnimal.rigidBody.velocity = Vector3.zero;
    }

    public override void StateFixedUpdate(float deltaTime)
    {
        Vector3 velocity = enemyAnimal.rigidBody.velocity;
        // 卡住解决方案
        if (Mathf.Abs(velocity.x) <= 0.1f && Mathf.Abs(velocity.z) <= 0.1f)
        {
            // After about 0.2 s with both horizontal speeds at or below 0.1, the target yaw turns
            // 5 degrees on every step until the animal moves again. velocityCountTime is not reset
            // on entry.
            velocityCountTime -= deltaTime;
            if (velocityCountTime <= 0)
            {
                targetRotation.eulerAngles += new Vector3(0, 5f, 0);
            }
        }
        else velocityCountTime = 0.2f;

        // Drives forward while out of range, and backward along -forward when too close. In range
        // and not too close, no drive force is added.
        if (!disEnough || tooClose)
        {
            Vector3 forward = tooClose ? -enemyAnimal.transform.forward : enemyAnimal.transform.forward;
            Vector3 targetV = forward * maxV;
            Vector3 acceleration = targetV - velocity;
            acceleration.x = Mathf.Clamp(acceleration.x, -maxV, maxV);
            acceleration.z = Mathf.Clamp(acceleration.z, -maxV, maxV);
            acceleration.y = 0;

            enemyAnimal.rigidBody.AddForce(acceleration, ForceMode.VelocityChange);
        }

        // The target is re-aimed only while the angle is not good enough. Otherwise the last
        // heading, including any obstacle offset, is kept.
        if (!angleEnough)
        {
            Vector3 delta = enemyAnimal.attackTarget.position - enemyAnimal.transform.position;
            Vector3 angles = Quaternion.LookRotation(delta).eulerAngles;
            targetRotation = Quaternion.Euler(0, angles.y, 0);
        }
        enemyAnimal.rigidBody.AddForce(new Vector3(0, -10 * enemyAnimal.rigidBody.mass, 0));
        enemyAnimal.transform.rotation = Quaternion.Slerp(enemyAnimal.transform.rotation, targetRotation, enemyAnimal.rotateSpeed * 2);

        checkAttackRangeCountTime += deltaTime;
        if (checkAttackRangeCountTime >= 0.5f)
        {
            checkAttackRangeCountTime = 0;

            // Refreshes the three flags that the movement and aiming blocks above read.
            enemyAnimal.CheckAttackTargetDistanceDetail(out disEnough, out angleEnough, out tooClose);
            enemyAnimal.CheckChaseDistance();
        }

        // 检测障碍物
        checkDetectTime -= deltaTime;
        if (checkDetectTime <= 0)
        {
            checkDetectTime = 0.5f;
            // Probes at offsets 0, -0.5, -1, 0.5 and 1 stop at the first hit. Any hit turns the
            // target yaw 20 degrees. The turn holds only while angleEnough is true, since
            // otherwise the next step re-aims at the target.
            if (enemyAnimal.CheckObstacle(0) || enemyAnimal.CheckObstacle(-.5f) || enemyAnimal.CheckObstacle(-1) || enemyAnimal.CheckObstacle(.5f) || enemyAnimal.CheckObstacle(1))
            {
                targetRotation.eulerAngles += new Vector3(0, 20f, 0);
            }
        }

    }

}
