/*
 * Sets the part to Neck for the hit-percent lookup and plays the impact sound on each hit.
 */
using UnityEngine;

public class Hit_Neck : AS_BulletHiter {


    public override void Init() {
        hitPartType = HitPartType.Neck;
        base.Init();
    }

    public override void OnHit(RaycastHit hit, AS_Bullet bullet) {
                AddAudio (hit.point);
        base.OnHit(hit, bullet);
    }
}
