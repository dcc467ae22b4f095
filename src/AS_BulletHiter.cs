/*
 * Lets a collider on an animal take bullet hits as one body part. Init looks up hitPercent for the
 * animal's id and part. AS_Bullet uses that value for damage, penetration cost and the wound
 * effect, then calls OnHit. OnHit fills the animal's kill record, applies damage through BeAttack
 * and, on a kill, adds the record to a list of recent kills.
 */
using UnityEngine;

public class AS_BulletHiter : MonoBehaviour {

    //类型
    public HitPartType hitPartType;
    public EnemyAnimal m_Animal;
    /// <summary>
    /// Stays 0 until Init runs.
    /// </summary>
    public float hitPercent = 0f;


    //初始化
    public virtual void Init() {
        //获取受击百分比
        hitPercent = AnimalHitPartData.Instance.GetHitPercent (m_Animal.id, hitPartType);
    }

    public virtual void OnHit(RaycastHit hit, AS_Bullet bullet) {
        if (m_Animal.killAnimalRecord == null) {
            var record = new KillAnimalRecord();
            m_Animal.killAnimalRecord = record;
        }
        // Pose and position details are written only on the bullet's first hit on this animal. The
        // part type is updated on every hit, so it ends as the last part struck.
        if (bullet.isFirstHitAnimal) {
            // int.Parse throws if the animal id is not numeric.
            m_Animal.killAnimalRecord.animalId = int.Parse(m_Animal.id);
            m_Animal.killAnimalRecord.animalLv = m_Animal.lv;
            m_Animal.killAnimalRecord.bulletRotate = bullet.transform.eulerAngles - m_Animal.mTransform.eulerAngles;
            m_Animal.killAnimalRecord.bullet_to_animale_Pos = m_Animal.mTransform.InverseTransformPoint(hit.point);
            m_Animal.animMgr.GetCurAnimatorInfo(out m_Animal.killAnimalRecord.animatorStateInfo, out m_Animal.killAnimalRecord.moveBlend, out m_Animal.killAnimalRecord.actionBlend);
        }
        m_Animal.killAnimalRecord.hitPartType = hitPartType;

        var kill = m_Animal.BeAttack(bullet, this);
        if (kill) {
            m_Animal.killAnimalRecord.deadType = DeadType.KillByBullet;
            m_Animal.killAnimalRecord.IntegrityRungs = m_Animal.intergrity;

            m_Animal.killAnimalRecord.expReward = EnemyAnimalData.Instance.GetExpReward(m_Animal.killAnimalRecord.animalId);
            m_Animal.killAnimalRecord.coinReward = EnemyAnimalData.Instance.GetCoinReward(m_Animal.killAnimalRecord.animalId);
            m_Animal.killAnimalRecord.quickHuntGrade = m_Animal.quickScore;

            // Keeps the list at 7 records or fewer by removing the oldest before adding.
            if (GameData.Instance.killAnimalList.Count >= 7) {
                GameData.Instance.killAnimalList.RemoveAt(0);
            }
            GameData.Instance.killAnimalList.Add(m_Animal.killAnimalRecord);
        }
    }

    public void AddAudio(Vector3 point) {
        AudioManager.Instance.PlaySound("Bullet_Impact");
    }
}
