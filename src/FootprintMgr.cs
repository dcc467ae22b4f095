/*
 * Spawns footprint effects under animals and keeps them in a list. Every 0.5 to 2 seconds it picks
 * the nearest print in front of the player and attaches a trace UI to it. Init must run before
 * SetFootprint or LateUpdateFrame, because it fetches the player transform and the two skill
 * flags. Prints that are inactive, or whose animal is dead, are recycled while the list is
 * scanned.
 */
using UnityEngine;
using System.Collections.Generic;

public class FootprintMgr : MonoSingletonBase<FootprintMgr>
{
    Transform player;
    float checkTime;
    Footprint curShowFootprint;
    TraceUI curShowTraceUI;

    List<Footprint> footprintList = new List<Footprint>();

    /// <summary>
    /// Squared distances of 13 and 2 units, compared against sqrMagnitude.
    /// </summary>
    const float showMaxDis = 13 * 13;
    const float showMinDis = 2 * 2;

    bool isClearPs;
    bool isShowMiniMap;

    public FootprintMgr() {
    }

    public override void Init() {
        footprintList.Clear();
        checkTime = 2f;
        curShowFootprint = null;
        curShowTraceUI = null;
        player = FPSController.Instance.transform;

        int point = PlayerData.Instance.GetSkillPoint(SkillEffectType.Survival_ShowClearFootprint);
        // Any point in this skill switches effect names to the variants ending in "02".
        isClearPs = point > 0 ? true : false;

        int point2 = PlayerData.Instance.GetSkillPoint(SkillEffectType.All_TraceMapIconEnable);
        // Any point in this skill adds a blinking minimap icon to each new print.
        isShowMiniMap = point2 > 0 ? true : false;
    }

    public void SetFootprint(EnemyAnimal ea) {
        string psName = "TX_claw_footprint";
        // Big and any other unlisted type use the claw print.
        switch (ea.footprintType) {
            case FootprintType.Small:
                psName = "TX_min_footprint";
                break;
            case FootprintType.Mid:
                psName = "TX_roundness_footprint";
                break;
            case FootprintType.Big:
            default:
                psName = "TX_claw_footprint";
                break;
        }

        if (isClearPs) {
            psName += "02";
        }

        // The effect sits 0.05 above the animal's position and copies its rotation.
        GamePSParam ps = new GamePSParam(psName, 60, null, 0, ea.mTransform.position + new Vector3(0, 0.05f), Vector3.one, ea.mTransform.eulerAngles);
        GamePSPool.Instance.PlayPS(ref ps);

        // ps is passed by reference, and its psTrans is read right after the pool call to reach
        // the Footprint component.
        Footprint fp = ps.psTrans.GetComponent<Footprint>();
        fp.animal = ea;
        // Game time at placement, passed later to the trace UI's Init.
        fp.footprintTime = GameData.Instance.gameTime;
        fp.ps = ps;

        // 小地图展示
        if (isShowMiniMap) {
            MapIcon mapIcon = fp.gameObject.AddComponent<MapIcon>();
            MapIconParam param = new MapIconParam {
                category = MapIconType.Trace,
                textureIcon = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "icon-jiaoyin"),
                isBlinking = true,
                iconScale = .2f
            };
            mapIcon.mapIconParam = param;
            fp.mapIcon = mapIcon;
            MiniMapSystem.Instance.CreateMapTraceItem(mapIcon);
        }

        footprintList.Add(fp);
    }

    public void LateUpdateFrame(float dt) {
        checkTime -= dt;
        if (checkTime <= 0) {
            // With no trace UI showing the scan repeats every 0.5 s; once one is shown, every 2 s.
            checkTime = curShowTraceUI == null ? .5f : 2f;

            CheckFootprintPos();
        }

        // 只要存在追踪ui, 那么处理距离信息, 需要放在checktime计算后面确保距离最小
        if (curShowTraceUI != null) {
            // Runs every frame after the check, so a UI created this frame updates in the same
            // frame.
            curShowTraceUI.PosUpdate(dt);
        }

    }

    private void CheckFootprintPos() {
        Footprint minFp = null;

        // While zooming the scan is skipped, minFp stays null, and any shown trace UI is recycled
        // below.
        if (!GunHanddle.Instance.isZooming) {
            // Walking backwards lets RemoveAt drop entries without skipping the next one.
            for (int i = footprintList.Count - 1; i >= 0; i--) {
                if (!footprintList[i].gameObject.activeSelf || footprintList[i].animal.isDead) {
                    // 回收
                    footprintList[i].dis = -1;
                    GamePSPool.Instance.Recycle(footprintList[i].ps);
                    if (isShowMiniMap) {
                        MiniMapSystem.Instance.RecyleMapIcon(footprintList[i].mapIcon);
                    }
                    footprintList.RemoveAt(i);
                    continue;
                }

                Vector3 delta = footprintList[i].transform.position - player.position;
                footprintList[i].dis = delta.sqrMagnitude;

                // Keeps prints between 2 and 13 units away; e.g. a print 3 units away gives 9,
                // which lies within 4 to 169.
                if (footprintList[i].dis > showMaxDis || footprintList[i].dis < showMinDis) continue;

                Vector3 dir = player.forward;
                // Flattening both vectors makes the angle test ignore height.
                delta.y = 0;
                dir.y = 0;
                // Prints more than 30 degrees off the player's facing are skipped.
                float angle = Vector3.Angle(delta, dir);
                if (angle > 30f) continue;

                // On equal distances the print seen first, which has the higher index, wins.
                if (minFp != null) {
                    if (footprintList[i].dis < minFp.dis) {
                        minFp = footprintList[i];
                    }
                } else {
                    minFp = footprintList[i];
                }
            }
        }

        if (minFp != null) {
            // If the same print is still nearest, the existing UI is kept and nothing is
            // respawned.
            if (minFp != curShowFootprint) {
                // 显示新的
                if (curShowTraceUI != null) {
                    TraceUIManager.Instance.RecyleTraceUI(curShowTraceUI);
                    curShowTraceUI = null;
                }

                TraceUI tr = TraceUIManager.Instance.SpawnTraceUI();
                tr.transform.SetParent(minFp.transform);
                tr.Init(minFp.animal, TraceType.FootMark, minFp.footprintTime);

                curShowTraceUI = tr;
            }
        } else if (curShowTraceUI != null) {
            // 只有当前存在的时候回收, 可能0.5秒第一次检测没有
            TraceUIManager.Instance.RecyleTraceUI(curShowTraceUI);
            curShowTraceUI = null;
        }

        // Stored even when null, so a print that comes back later counts as new and gets a fresh
        // UI.
        curShowFootprint = minFp;
    }

}
