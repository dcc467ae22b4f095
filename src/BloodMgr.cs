/*
 * Tracks blood stains left by wounded animals and shows a trace UI on the one the player is
 * facing. SetBlood spawns the effect, adds a minimap icon to it and stores it. LateUpdateFrame
 * runs CheckBlood on a timer. CheckBlood removes stains whose effect is inactive or whose animal
 * has died, then picks the nearest remaining stain. Init must run first, because it caches the
 * player transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodMgr : MonoSingletonBase<BloodMgr>
{
	private List<Blood> bloodList = new List<Blood>();

	private Transform player;

	private float checkTime;

	private Blood curShowBlood;

	private TraceUI curShowTraceUI;

	/// <summary>
	/// Compared with squared distances, so 169 and 4 stand for 13 and 2 units.
	/// </summary>
	private const float showMaxDis = 169f;

	private const float showMinDis = 4f;

	public override void Init()
	{
		bloodList.Clear();
		checkTime = 2f;
		curShowBlood = null;
		curShowTraceUI = null;
		player = FPSController.Instance.transform;
	}

	public void SetBlood(EnemyAnimal ea)
	{
		float hpRatio = ea.curHp / ea.maxHp;
		// A ratio above 0.4 picks TX_min_blood; for example, 30 of 100 hp gives 0.3, which picks
		// TX_max_blood.
		string psName = (!(hpRatio > 0.4f)) ? "TX_max_blood" : "TX_min_blood";
		GamePSParam param = new GamePSParam(psName, 60f, null, 0f, ea.mTransform.position + new Vector3(0f, 0.05f), Vector3.one, ea.mTransform.eulerAngles);
		GamePSPool.Instance.PlayPS(ref param);
		Blood blood = param.psTrans.GetComponent<Blood>();
		blood.animal = ea;
		blood.bloodTime = GameData.Instance.gameTime;
		blood.ps = param;
		MapIcon mapIcon = blood.gameObject.AddComponent<MapIcon>();
		MapIconParam mapIconParam = new MapIconParam
		{
			category = MapIconType.Trace,
			textureIcon = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "icon-jiaoyin"),
			isBlinking = true,
			iconScale = 0.2f
		};
		mapIcon.mapIconParam = mapIconParam;
		blood.mapIcon = mapIcon;
		MiniMapSystem.Instance.CreateMapTraceItem(mapIcon);
		bloodList.Add(blood);
	}

	public void LateUpdateFrame(float dt)
	{
		checkTime -= dt;
		if (checkTime <= 0f)
		{
			// Rechecks every 0.5 s while no trace is shown and every 2 s while one is.
			checkTime = curShowTraceUI == null ? 0.5f : 2f;
			CheckBlood();
		}
		if (curShowTraceUI != null)
		{
			curShowTraceUI.PosUpdate(dt);
		}
	}

	private void CheckBlood()
	{
		Blood blood = null;
		// While zooming, no stain is chosen, so any shown trace is recycled below. No stains are
		// pruned during that time either.
		if (!GunHanddle.Instance.isZooming)
		{
			// Iterates backwards so that RemoveAt does not skip the next entry.
			for (int i = bloodList.Count - 1; i >= 0; i--)
			{
				if (!bloodList[i].gameObject.activeSelf || bloodList[i].animal.isDead)
				{
					bloodList[i].dis = -1f;
					GamePSPool.Instance.Recycle(bloodList[i].ps);
					MiniMapSystem.Instance.RecyleMapIcon(bloodList[i].mapIcon);
					bloodList.RemoveAt(i);
					continue;
				}
				Vector3 delta = bloodList[i].transform.position - player.position;
				bloodList[i].dis = delta.sqrMagnitude;
				if (!(bloodList[i].dis > showMaxDis) && !(bloodList[i].dis < showMinDis))
				{
					Vector3 forward = player.forward;
					// Flattening both vectors limits the 30 degree check to the horizontal plane.
					delta.y = 0f;
					forward.y = 0f;
					float angle = Vector3.Angle(delta, forward);
					if (!(angle > 30f))
					{
						if (blood != null)
						{
							if (bloodList[i].dis < blood.dis)
							{
								blood = bloodList[i];
							}
						}
						else
						{
							blood = bloodList[i];
						}
					}
				}
			}
		}
		if (blood != null)
		{
			// The same stain keeps its existing trace UI, so it is not respawned on each check.
			if (blood != curShowBlood)
			{
				if (curShowTraceUI != null)
				{
					TraceUIManager.Instance.RecyleTraceUI(curShowTraceUI);
					curShowTraceUI = null;
				}
				TraceUI traceUI = TraceUIManager.Instance.SpawnTraceUI();
				traceUI.transform.SetParent(blood.transform);
				traceUI.Init(blood.animal, TraceType.BloodStain, blood.bloodTime);
				curShowTraceUI = traceUI;
			}
		}
		else if (curShowTraceUI != null)
		{
			TraceUIManager.Instance.RecyleTraceUI(curShowTraceUI);
			curShowTraceUI = null;
		}
		curShowBlood = blood;
	}
}
