/*
 * Receives animation events, which Unity calls by method name from animation clips, and forwards
 * attack, yell, motion and hurt endings to the EnemyAnimal given in Init, which must run before
 * any event fires.
 */
using UnityEngine;
public class AnimatorEventMgr : MonoBehaviour 
{
    protected EnemyAnimal enemyAnimal;
    public void Init(EnemyAnimal animal)
    {
        enemyAnimal = animal;
    }
    private void AttackStart()
    {
    }
    private void AttackEnd()
    {
    }
    private void Attack()
    {
        enemyAnimal.Attack();
    }
    private void YellEnd()
    {
        enemyAnimal.AfterYell();
    }
    private void MotionEnd()
    {
        enemyAnimal.AfterMotion();
    }
    private void HurtEnd()
    {
        enemyAnimal.AfterHurt();
    }
}
