/*
 * Loads UI prefabs and models from Resources paths, and spawns or despawns animals through the
 * "AnimalPool" spawn pool. Init must look up that pool before the pool methods are used. Model
 * lists follow the ids of GunData and EnemyAnimalData in table order.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 资源加载：UI面板、UI条目、UI模型从Resources加载，场景里的恐龙从对象池"AnimalPool"取。
/// </summary>
public class ResourcesManager : MonoSingletonBase<ResourcesManager>
{
    private SpawnPool animalPool;

    public override void Init()
    {
        animalPool = PoolManager.Pools["AnimalPool"];
    }

    /// <summary>
    /// 实例化面板 Resources/UI/Panel/面板名
    /// </summary>
    public GameObject LoadUIPanel(string panelName)
    {
        // Each call instantiates a new copy of the prefab.
        return Instantiate(Resources.Load<GameObject>("UI/Panel/" + panelName));
    }

    /// <summary>
    /// 实例化UI条目 Resources/UI/Item/条目名
    /// </summary>
    public GameObject LoadUIItem(string prefabName)
    {
        return Instantiate(Resources.Load<GameObject>("UI/Item/" + prefabName));
    }

    /// <summary>
    /// 猎人模型
    /// </summary>
    public GameObject[] LoadAllUIModel()
    {
        return LoadUIModels("UIModel/Hunter/", new List<string>() { "women" });
    }

    /// <summary>
    /// 枪械模型，按GunData的PrefabName
    /// </summary>
    public GameObject[] LoadAllUIGun()
    {
        List<string> names = new List<string>();
        List<string> idList = GunData.Instance.GetIDList();
        for (int i = 0; i < idList.Count; i++)
        {
            // Gun ids are kept as strings in the CSV list and must parse as integers here.
            names.Add(GunData.Instance.GetPrefabName(int.Parse(idList[i])));
        }
        return LoadUIModels("UIModel/Gun/", names);
    }

    /// <summary>
    /// 恐龙模型，按EnemyAnimalData的PrefabName
    /// </summary>
    public GameObject[] LoadAllUIAnimalModel()
    {
        List<string> names = new List<string>();
        List<string> idList = EnemyAnimalData.Instance.GetIDList();
        for (int i = 0; i < idList.Count; i++)
        {
            // Animal prefab names are looked up by the string id directly.
            names.Add(EnemyAnimalData.Instance.GetPrefabName(idList[i]));
        }
        return LoadUIModels("UIModel/Animal/", names);
    }

    private GameObject[] LoadUIModels(string folder, List<string> names)
    {
        GameObject[] models = new GameObject[names.Count];
        for (int i = 0; i < names.Count; i++)
        {
            // Resources.Load returns null for a missing path, which leaves a null entry at that
            // index. Entries keep the order of the names.
            models[i] = Resources.Load<GameObject>(folder + names[i]);
        }
        return models;
    }

    /// <summary>
    /// 从对象池取一只恐龙放到parent下
    /// </summary>
    public Transform LoadPoolAnimal(string prefabName, Transform parent)
    {
        Transform animal = animalPool.Spawn(prefabName);
        animal.SetParent(parent);
        return animal;
    }

    /// <summary>
    /// 回收恐龙到对象池
    /// </summary>
    public void RecyclePoolAnimale(Transform animal)
    {
        animalPool.Despawn(animal);
    }
}
