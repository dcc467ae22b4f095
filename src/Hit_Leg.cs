/*
 * Sets the part to Leg for the hit-percent lookup and plays the impact sound on each hit.
 */
using UnityEngine;

public class Hit_Leg : AS_BulletHiter {


    public override void Init() {
        hitPartType = HitPartType.Leg;
        base.Init();
    }

    public override void OnHit(RaycastHit hit, AS_Bullet bullet) {
        AddAudio (hit.point);
        base.OnHit(hit, bullet);
    }
}
