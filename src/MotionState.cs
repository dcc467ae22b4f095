/*
 * Stops the animal and plays a motion animation on entry; leaving this state is left to other
 * code.
 */
using UnityEngine;

public class MotionState : IState
{

    public MotionState()
    {
        stateType = StateType.Motion;
    }


    public override void EnterState()
    {
        base.EnterState();
        enemyAnimal.rigidBody.velocity = Vector3.zero;
        enemyAnimal.animMgr.DoMotion();
    }

}
