/*
 * Fires the motion trigger after five seconds, then every 10–19 seconds.
 */
using UnityEngine;

public class RoleAnim : MonoBehaviour
{
    public Animator anim;
    float motionTime = 5;
    void LateUpdate()
    {
        motionTime -= Time.deltaTime;
        if (motionTime <= 0)
        {
            motionTime = Random.Range(10, 20);
            anim.SetTrigger("motionTrigger");
        }
    }
}
