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
	/// Squared range limits: 169 is 13 units, 4 is 2 units.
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
		float num = ea.curHp / ea.maxHp;
		// At or below 40% health the heavier blood effect plays, e.g. 30 of 100 hp gives
		// TX_max_blood.
		string text = (!(num > 0.4f)) ? "TX_max_blood" : "TX_min_blood";
		GamePSParam param = new GamePSParam(text, 60f, null, 0f, ea.mTransform.position + new Vector3(0f, 0.05f), Vector3.one, ea.mTransform.eulerAngles);
		GamePSPool.Instance.PlayPS(ref param);
		Blood blood = param.psTrans.GetComponent<Blood>();
		blood.animal = ea;
		blood.bloodTime = MonoSingletonBase<GameData>.Instance.gameTime;
		blood.ps = param;
		MapIcon mapIcon = blood.gameObject.AddComponent<MapIcon>();
		MapIconParam mapIconParam = new MapIconParam
		{
			category = MapIconType.Trace,
			textureIcon = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "icon-jiaoyin"),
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
			// Checks every 0.5 s while no hint is shown so one appears quickly, and every 2 s
			// while one is showing.
			checkTime = (((Object)curShowTraceUI == (Object)null) ? 0.5f : 2f);
			CheckBlood();
		}
		if ((Object)curShowTraceUI != (Object)null)
		{
			curShowTraceUI.PosUpdate(dt);
		}
	}

	private void CheckBlood()
	{
		Blood blood = null;
		// While zooming no mark is chosen, so any shown hint is recycled.
		if (!GunHanddle.Instance.isZooming)
		{
			// Walks backwards so RemoveAt does not skip the next entry.
			for (int num = bloodList.Count - 1; num >= 0; num--)
			{
				if (!bloodList[num].gameObject.activeSelf || bloodList[num].animal.isDead)
				{
					bloodList[num].dis = -1f;
					GamePSPool.Instance.Recycle(bloodList[num].ps);
					MiniMapSystem.Instance.RecyleMapIcon(bloodList[num].mapIcon);
					bloodList.RemoveAt(num);
					continue;
				}
				Vector3 vector = bloodList[num].transform.position - player.position;
				bloodList[num].dis = vector.sqrMagnitude;
				// Only marks between 2 and 13 units away count; both sides compare squared
				// distances.
				if (!(bloodList[num].dis > 169f) && !(bloodList[num].dis < 4f))
				{
					Vector3 forward = player.forward;
					// Heights are flattened so only horizontal direction decides the 30 degree
					// cone in front.
					vector.y = 0f;
					forward.y = 0f;
					float m = Vector3.Angle(vector, forward);
					if (!(m > 30f))
					{
						if ((Object)blood != (Object)null)
						{
							if (bloodList[num].dis < blood.dis)
							{
								blood = bloodList[num];
							}
						}
						else
						{
							blood = bloodList[num];
						}
					}
				}
			}
		}
		if ((Object)blood != (Object)null)
		{
			// The hint is rebuilt only when the nearest mark changes, which keeps its age display
			// from restarting.
			if ((Object)blood != (Object)curShowBlood)
			{
				if ((Object)curShowTraceUI != (Object)null)
				{
					MonoSingletonBase<TraceUIManager>.Instance.RecyleTraceUI(curShowTraceUI);
					curShowTraceUI = null;
				}
				TraceUI traceUI = MonoSingletonBase<TraceUIManager>.Instance.SpawnTraceUI();
				traceUI.transform.SetParent(blood.transform);
				traceUI.Init(blood.animal, TraceType.BloodStain, blood.bloodTime);
				curShowTraceUI = traceUI;
			}
		}
		else if ((Object)curShowTraceUI != (Object)null)
		{
			MonoSingletonBase<TraceUIManager>.Instance.RecyleTraceUI(curShowTraceUI);
			curShowTraceUI = null;
		}
		curShowBlood = blood;
	}
}
