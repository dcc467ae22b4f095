using UnityEngine;

/// <summary>
/// Stands still for idleTime, returns to Patrol, and on every second entry may play a motion after
/// 2 s.
/// </summary>
public class IdleState : IState
{
    float idleTime;
    float motionTime;
    int motionIndex;
    public IdleState()
    {
        stateType = StateType.Idle;
    }

    public override void EnterState()
    {
        enemyAnimal.animMgr.Idle();
        enemyAnimal.rigidBody.velocity = Vector3.zero;
        idleTime = enemyAnimal.idleTime;
        motionTime = 0;
        // Counts entries so motions are offered only on even-numbered idles.
        motionIndex++;
    }

    public override void StateLateUpdate(float deltaTime)
    {
        Vector3 velo = enemyAnimal.rigidBody.velocity;
        if (Mathf.Abs(velo.x) > 0.1f || Mathf.Abs(velo.y) > 0.1f || Mathf.Abs(velo.z) > 0.1f)
        { // 卡住

            // Any speed above 0.1 on an axis means it is being pushed; returns so no second change
            // follows in the same frame.
            fsm.changeState(StateType.Patrol);
            return;
        }

        idleTime -= deltaTime;
        motionTime += deltaTime;
        if (idleTime <= 0.0f)
        {
            fsm.changeState(StateType.Patrol);
        }
        else if (motionIndex % 2 == 0)
        {
            if (motionTime > 2 && Random.value > 0.5f)
                fsm.changeState(StateType.Motion);
        }
    }
}
