/*
 * Holds one blood stain's animal, effect, spawn time and map icon.
 */
using UnityEngine;

public class Blood : MonoBehaviour
{
	public EnemyAnimal animal;

	public GamePSParam ps;

	public float bloodTime;

	public MapIcon mapIcon;

	public float dis = -1f;
}
