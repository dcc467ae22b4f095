/*
 * Walks the animal around its home position. With a path it follows looping nodes stored relative
 * to animalData.pos. Without one it takes random headings inside patrolRange and turns home when
 * outside that range. When patrolTime runs out it goes to Idle if CheckPatrolDistance returns
 * true; otherwise it retries every second. Stall and obstacle checks add yaw offsets to the
 * heading between recalculations.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatrolState : IState
{

    float patrolTime;
    float checkDetectTime;

    Quaternion targetRotation;
    float maxV;

    bool isPathMove = false;
    List<Vector3> pathNodeList;
    /// <summary>
    /// The first heading aims at node 1, and the index is not reset on later entries.
    /// </summary>
    int pathNextIndex = 1;


    float velocityCountTime;

    public PatrolState()
    {
        stateType = StateType.Patrol;
    }

    public override void InitAfterRegister()
    {
        pathNodeList = enemyAnimal.animalData.pathNodeList;
        pathNextIndex = 1;

        // A path needs at least two nodes; with fewer, the range-based wandering is used.
        isPathMove = pathNodeList != null && pathNodeList.Count > 1;
    }

    public override void EnterState()
    {
        enemyAnimal.ResetFreeze();
        if (enemyAnimal.animMgr != null) enemyAnimal.animMgr.Walk();
        patrolTime = enemyAnimal.patrolTime;
        checkDetectTime = 0.5f;
        // The stall timer is 0.5 s on entry and 0.2 s after each step in which the animal was
        // moving.
        velocityCountTime = 0.5f;
        maxV = enemyAnimal.walkSpeed;

        CheckPatrolDistance();
    }

    public override void ExitState()
    {
        // Clearing velocity on exit keeps the next state from starting with patrol momentum.
        enemyAnimal.rigidBody.velocity = Vector3.zero;
    }

    public override void StateFixedUpdate(float deltaTime)
    {
        Vector3 velocity = enemyAnimal.rigidBody.velocity;
        // 卡住解决方案
        if (Mathf.Abs(velocity.x) <= 0.1f && Mathf.Abs(velocity.z) <= 0.1f)
        {
            velocityCountTime -= deltaTime;
            if (velocityCountTime <= 0)
            {
                // While stalled, the target yaw turns 5 degrees each step until horizontal speed
                // exceeds 0.1.
                targetRotation.eulerAngles += new Vector3(0, 5f, 0);
            }
        }
        else velocityCountTime = 0.2f;

        Vector3 targetV = enemyAnimal.transform.forward * maxV;
        Vector3 acceleration = targetV - velocity;
        acceleration.x = Mathf.Clamp(acceleration.x, -maxV, maxV);
        acceleration.z = Mathf.Clamp(acceleration.z, -maxV, maxV);
        acceleration.y = 0;

        enemyAnimal.rigidBody.AddForce(acceleration, ForceMode.VelocityChange);
        enemyAnimal.rigidBody.AddForce(new Vector3(0, -10 * enemyAnimal.rigidBody.mass, 0));

        // The Slerp fraction is rotateSpeed per physics step, not scaled by deltaTime.
        enemyAnimal.transform.rotation = Quaternion.Slerp(enemyAnimal.transform.rotation, targetRotation, enemyAnimal.rotateSpeed);

        patrolTime -= deltaTime;
        if (patrolTime <= 0)
        {
            // With a path this always returns true, so Idle follows each patrolTime. Without one,
            // being inside the range gives Idle; outside, it aims home and checks again after 1 s.
            if (!CheckPatrolDistance())
            {
                patrolTime = 1f; // 一直循环
            }
            else
            {
                fsm.changeState(StateType.Idle);
            }
        }


        // 移动路径
        if (isPathMove)
        {
            // Nodes are offsets from animalData.pos, so adding it gives world positions.
            Vector3 deltaPos = pathNodeList[pathNextIndex] + enemyAnimal.animalData.pos - enemyAnimal.transform.position;
            deltaPos.y = 0;
            float dis = Vector3.SqrMagnitude(deltaPos);

            // Squared 10 means within about 3.16 units horizontally. Only then is the heading
            // recomputed, so obstacle and stall offsets last until the next node.
            if (dis <= 10f)
            {
                pathNextIndex++;
                // Past the last node the index wraps to 0, so the path loops.
                if (pathNextIndex >= pathNodeList.Count) pathNextIndex = 0;
                deltaPos = pathNodeList[pathNextIndex] + enemyAnimal.animalData.pos - enemyAnimal.transform.position;
                Vector3 angles = Quaternion.LookRotation(deltaPos).eulerAngles;
                targetRotation = Quaternion.Euler(0, angles.y, 0);
            }
        }

        // 检测障碍物
        checkDetectTime -= deltaTime;
        if (checkDetectTime <= 0)
        {
            checkDetectTime = 0.5f;
            if (enemyAnimal.CheckObstacle(0) || enemyAnimal.CheckObstacle(-.5f) || enemyAnimal.CheckObstacle(-1) || enemyAnimal.CheckObstacle(.5f) || enemyAnimal.CheckObstacle(1))
            {
                // Any of the five probe hits turns the target yaw 20 degrees; the probes stop at
                // the first hit.
                targetRotation.eulerAngles += new Vector3(0, 20f, 0);
            }
        }


    }

    // 检测超出范围
    bool CheckPatrolDistance()
    {
        if (isPathMove)
        {
            // Aims at the current node without moving the index on.
            Vector3 deltaPos = pathNodeList[pathNextIndex] + enemyAnimal.animalData.pos - enemyAnimal.transform.position;
            Vector3 angles = Quaternion.LookRotation(deltaPos).eulerAngles;
            targetRotation = Quaternion.Euler(0, angles.y, 0);
            return true;
        }

        // Squared range, e.g. patrolRange 8 compares against 64.
        float dis = enemyAnimal.patrolRange * enemyAnimal.patrolRange;
        if ((enemyAnimal.transform.position - enemyAnimal.animalData.pos).sqrMagnitude < dis)
        {
            // The int overload of Random.Range excludes 360, so the yaw is a whole number from 0
            // to 359.
            targetRotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
            return true;
        }
        else
        {
            Vector3 delta = enemyAnimal.animalData.pos - enemyAnimal.transform.position;
            Vector3 angles = Quaternion.LookRotation(delta).eulerAngles;
            targetRotation = Quaternion.Euler(0, angles.y, 0);
            return false;
        }
    }

}
