/*
 * Stops the animal and plays its hurt animation on entry; this state never changes state itself.
 */
using UnityEngine;

public class HurtState : IState
{
    public HurtState()
    {
        stateType = StateType.Hurt;
    }

    public override void EnterState()
    {
        base.EnterState();
        enemyAnimal.rigidBody.velocity = Vector3.zero;
        enemyAnimal.animMgr.DoHurt();
    }
}
