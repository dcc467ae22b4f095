/*
 * Plain JSON shapes for map spawns: a player start pose plus groups, each holding individual
 * animal spawns. Field initializers act as defaults when the JSON omits a field.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapAnimalDataParam
{
    /// <summary>
    /// 玩家出生点
    /// </summary>
    public Vector3 playerPos = new Vector3(50, 2, 50);

    /// <summary>
    /// 玩家出生点朝向
    /// </summary>
    public Vector3 playerRot = Vector3.zero;

    public List<MapAnimalGroupDataParam> AnimalGroupList = new List<MapAnimalGroupDataParam>();

    public MapAnimalDataParam()
    {

    }
}

public class MapAnimalGroupDataParam
{

    public Vector3 groupPos;

    /// <summary>
    /// Initialized to an empty list, so a group without animals deserializes to an empty list
    /// rather than null.
    /// </summary>
    public List<MapAnimalSingleDataParam> AnimalList = new List<MapAnimalSingleDataParam>();
}

public class MapAnimalSingleDataParam
{

    /// <summary>
    /// 恐龙ID
    /// </summary>
    public int animalId = 1;

    public float rebornTime = 3;

    /// <summary>
    /// 逃离范围
    /// </summary>
    public float escapeRange;

    public int lv = 1;

    /// <summary>
    /// 出生点
    /// </summary>
    public Vector3 pos;

    /// <summary>
    /// 朝向
    /// </summary>
    public Vector3 rotate;

    /// <summary>
    /// Has no initializer, so it stays null unless it is set or present in the JSON.
    /// </summary>
    public List<Vector3> pathNodeList;

    public MapAnimalSingleDataParam()
    {
    }
}
