/*
 * Unity component that only holds public data fields and defines no behavior.
 */
using UnityEngine;

public class Footprint : MonoBehaviour
{
    public EnemyAnimal animal;
    public GamePSParam ps;
    public float footprintTime;
    public MapIcon mapIcon;
    /// <summary>
    /// Starts at -1 until something assigns it.
    /// </summary>
    public float dis = -1;
}
