/*
 * Gives every dinosaur prefab listed in EnemyAnimalData the parts its model and animator would
 * hold: an animator controller with its clips and animation events, and seven box colliders that
 * carry hit components. Prepare loads each prefab from Resources by its table prefab name and
 * hands it to PrepareAnimalPrefab. The collider boxes are read from hitPartBoxes in centre/size
 * pairs, in the same order as hitPartNames. A prefab that already has any AS_BulletHiter below it
 * is left alone, so running Prepare again adds nothing.
 */
using UnityEngine;

/// <summary>
/// What a dinosaur's prefab holds and is art, so the game ships none of it: the model's hit parts
/// (Hit_* colliders) and its animator controller's clips with their animation events. The host (and the
/// tests, which compile this file) builds each dinosaur prefab as the editor's asset would, before the game starts.
/// </summary>
public static class AnimalPrefabs
{
    public static void Prepare()
    {
        foreach (string id in EnemyAnimalData.Instance.GetIDList())
        {
            // Each ID is looked up by its prefab name; if a prefab has already been prepared, the
            // guard in PrepareAnimalPrefab makes this call do nothing.
            PrepareAnimalPrefab(Resources.Load<GameObject>(EnemyAnimalData.Instance.GetPrefabName(id)));
        }
    }

    //受击部位：模型上的碰撞体（模型坐标，脚下为原点，头朝+z），心脏和大脑在身体和头里面
    private static readonly string[] hitPartNames = { "Hit_Body", "Hit_Leg", "Hit_Neck", "Hit_Head", "Hit_Tail", "Hit_Heart", "Hit_Brain" };
    /// <summary>
    /// Seven pairs, centre then size, so part i uses entries i*2 and i*2+1. Example: the body box
    /// at y 1.1 with size 0.8 spans y 0.7 to 1.5, and the heart at (0,1.2,0.6) with size 0.3 sits
    /// wholly inside it; the brain cube of 0.15 at y 1.75 sits inside the head box, which spans y
    /// 1.45 to 1.95.
    /// </summary>
    private static readonly Vector3[] hitPartBoxes =
    {
        new Vector3(0f, 1.1f, 0f), new Vector3(1f, 0.8f, 2f),
        new Vector3(0f, 0.35f, 0f), new Vector3(0.8f, 0.7f, 1.6f),
        new Vector3(0f, 1.5f, 1.3f), new Vector3(0.4f, 0.4f, 0.6f),
        new Vector3(0f, 1.7f, 1.85f), new Vector3(0.5f, 0.5f, 0.5f),
        new Vector3(0f, 1.1f, -1.75f), new Vector3(0.4f, 0.4f, 1.5f),
        new Vector3(0f, 1.2f, 0.6f), new Vector3(0.3f, 0.3f, 0.3f),
        new Vector3(0f, 1.75f, 1.85f), new Vector3(0.15f, 0.15f, 0.15f),
    };

    /// <summary>
    /// 恐龙模型的动画控制器：攻击和动作片段，片段里的动画事件由AnimatorEventMgr接收（动作按ActionBlend：0受伤 1动作 2吼叫）
    /// </summary>
    private static RuntimeAnimatorController DinosaurController()
    {
        RuntimeAnimatorController controller = new RuntimeAnimatorController();
        // Hurt, Motion and Yell share ActionTrigger and are told apart by ActionBlend values 0, 1
        // and 2. Attack has no blend parameter and fires AttackStart at 0, Attack at 0.3 and
        // AttackEnd at 1. Each end event sits at its clip's length.
        controller.animationClips = new AnimationClip[]
        {
            Clip("Attack", "AttackTrigger", null, 0f, 1f, "AttackStart", 0f, "Attack", 0.3f, "AttackEnd", 1f),
            Clip("Hurt", "ActionTrigger", "ActionBlend", 0f, 1f, "HurtEnd", 1f),
            Clip("Motion", "ActionTrigger", "ActionBlend", 1f, 2f, "MotionEnd", 2f),
            Clip("Yell", "ActionTrigger", "ActionBlend", 2f, 2f, "YellEnd", 2f),
        };
        return controller;
    }

    private static AnimationClip Clip(string name, string trigger, string blendParameter, float blendValue, float length, params object[] events)
    {
        AnimationClip clip = new AnimationClip { name = name, trigger = trigger, blendParameter = blendParameter, blendValue = blendValue, length = length };
        // Events arrive as flat name/time pairs, so the count is half the array length and a
        // trailing unpaired item is dropped. The casts need a string followed by a boxed float,
        // which is why the times are written with an f suffix.
        clip.events = new AnimationEvent[events.Length / 2];
        for (int i = 0; i < clip.events.Length; i++)
        {
            clip.events[i] = new AnimationEvent { functionName = (string)events[i * 2], time = (float)events[i * 2 + 1] };
        }
        return clip;
    }

    static void PrepareAnimalPrefab(GameObject prefab)
    {
        EnemyAnimal animal = prefab.GetComponent<EnemyAnimal>();
        // Any existing hit component means the prefab is already prepared, so this return keeps
        // colliders from being added twice.
        if (animal.GetComponentsInChildren<AS_BulletHiter>(true).Length > 0)
        {
            return;
        }
        animal.animMgr.GetComponent<Animator>().runtimeAnimatorController = DinosaurController();
        for (int i = 0; i < hitPartNames.Length; i++)
        {
            GameObject part = new GameObject(hitPartNames[i]);
            part.transform.SetParent(animal.animMgr.transform);
            BoxCollider box = part.AddComponent<BoxCollider>();
            box.center = hitPartBoxes[i * 2];
            box.size = hitPartBoxes[i * 2 + 1];
            // The component type is looked up by the part's name in EnemyAnimal's assembly, so
            // every name in hitPartNames must match a class there that derives from
            // AS_BulletHiter.
            AS_BulletHiter hiter = (AS_BulletHiter)part.AddComponent(typeof(EnemyAnimal).Assembly.GetType(hitPartNames[i]));
            hiter.m_Animal = animal;
        }
    }
}
