/*
 * Keeps a set of hidden 3D models under one UI container and shows one of them at a time for the
 * current panel. Init picks what to build from the active scene: hunter, gun and animal models in
 * "UIScene", and animal models only in any other scene. Show places the container and camera for a
 * panel, and SelectGun or SelectAnimal reveals one model. SelectAnimal with a kill record also
 * plays a hit effect and spins the model, and every switch first goes through HideAllModel, which
 * clears that effect and any tweens.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIModelController : MonoSingletonBase<UIModelController>
{
    // UI界面中标本相关
    private Transform modelContainer;
    private Camera uiModelCamera;
    private GamePSParam deadps;  // 命中特效
    /// <summary>
    /// Keys are instance names with the clone suffix cut off, which are the names SelectGun and
    /// SelectAnimal look up. Add throws if two prefabs end up with the same name.
    /// </summary>
    private Dictionary<string, GameObject> modelDict = new Dictionary<string, GameObject>();
    public override void Init()
    {
        modelContainer = GameObject.Find("UICanvas/UIModel/ModelContainer").transform;
        uiModelCamera = GameObject.Find("Camera/UIModelCamera").GetComponent<Camera>();
        if (SceneManager.GetActiveScene().name == "UIScene")
            CreateUISceneModel();
        else
            CreateGameSceneUIModel();
    }
    private void CreateUISceneModel()
    {
        CreateUIModel();
        CreateGunModel();
        CreateAnimalModel();
    }
    private void CreateGameSceneUIModel()
    {
        CreateAnimalModel();
    }
    private void CreateUIModel()
    {
        GameObject[] prefabs = ResourcesManager.Instance.LoadAllUIModel();
        for (int i = 0; i < prefabs.Length; i++)
        {
            GameObject hunter = Instantiate(prefabs[i]);
            hunter.transform.SetParent(modelContainer);
            hunter.transform.localPosition = Vector3.zero;
            hunter.transform.localEulerAngles = Vector3.zero;
            hunter.transform.localScale = Vector3.one;
            hunter.SetActive(false);
            string name = hunter.name;
            // Cuts the name at the first '(', so "women(Clone)" becomes "women". A name with no
            // '(' would give index -1, and Substring would then throw.
            int index = name.IndexOf('(');
            hunter.name = name.Substring(0, index);
            modelDict.Add(hunter.name, hunter);
        }
    }
    private void CreateGunModel()
    {
        GameObject[] prefabs = ResourcesManager.Instance.LoadAllUIGun();
        for (int i = 0; i < prefabs.Length; i++)
        {
            GameObject gun = Instantiate(prefabs[i]);
            // The prefab's own local pose is read before SetParent and written back after it.
            // SetParent keeps the world pose by default, which would otherwise change these local
            // values; hunter models are instead reset to zero and one.
            Vector3 pos = gun.transform.localPosition;
            Vector3 rot = gun.transform.localEulerAngles;
            Vector3 sca = gun.transform.localScale;
            gun.transform.SetParent(modelContainer);
            gun.transform.localPosition = pos;
            gun.transform.localEulerAngles = rot;
            gun.transform.localScale = sca;
            gun.SetActive(false);
            string name = gun.name;
            int index = name.IndexOf('(');
            gun.name = name.Substring(0, index);
            modelDict.Add(gun.name, gun);
        }
    }
    private void CreateAnimalModel()
    {
        GameObject[] prefabs = ResourcesManager.Instance.LoadAllUIAnimalModel();
        for (int i = 0; i < prefabs.Length; i++)
        {
            GameObject animal = Instantiate(prefabs[i]);
            Vector3 pos = animal.transform.localPosition;
            Vector3 rot = animal.transform.localEulerAngles;
            Vector3 sca = animal.transform.localScale;
            animal.transform.SetParent(modelContainer);
            animal.transform.localPosition = pos;
            animal.transform.localEulerAngles = rot;
            animal.transform.localScale = sca;
            animal.SetActive(false);
            string name = animal.name;
            int index = name.IndexOf('(');
            animal.name = name.Substring(0, index);
            modelDict.Add(animal.name, animal);
        }
    }
    public void Hide()
    {
        if (GamePSPool.Instance != null) GamePSPool.Instance.Recycle(deadps);
        if (modelContainer == null) return;
    }
    public void Show(PanelType paneltype)
    {
        if (modelContainer == null) return;
        uiModelCamera.depth = 1;
        modelContainer.transform.localScale = Vector3.one;
        // HideAllModel runs first, so every panel starts with no model shown. Panels not handled
        // in the switch keep depth 1 and unit scale.
        HideAllModel();
        switch (paneltype)
        {
            case PanelType.MainUIPanel:
            case PanelType.SettingPanel:
                uiModelCamera.depth = 1;
                modelContainer.rectTransform().anchoredPosition = new Vector2(-385, -812);
                modelContainer.transform.localScale = new Vector3(3200, 3200, 3200);
                modelContainer.transform.localEulerAngles = new Vector3(0, 165, 0);
                // "women" only exists when the hunter models were built in "UIScene"; in any other
                // scene this lookup throws KeyNotFoundException.
                modelDict["women"].SetActive(true);
                break;
            // For this panel and the record panels below, only the container is placed and the
            // camera depth set. Which model appears is left to SelectGun or SelectAnimal.
            case PanelType.WeaponPanel:
                uiModelCamera.depth = 1;
                modelContainer.rectTransform().anchoredPosition = new Vector2(486, -1282);
                modelContainer.transform.localScale = new Vector3(400, 400, 400);
                modelContainer.transform.localEulerAngles = new Vector3(0, -90, 0);
                break;
            case PanelType.LevelInfoPanel:
                // Depth 3 makes this camera render after any camera with a lower depth, so these
                // panels draw the model on top of those.
                uiModelCamera.depth = 3;
                modelContainer.rectTransform().anchoredPosition = new Vector2(-123, -30);
                modelContainer.transform.localScale = new Vector3(2000, 2000, 2000);
                modelContainer.transform.localEulerAngles = new Vector3(0, -231.6f, 0);
                break;
            case PanelType.TrophyPanel:
                uiModelCamera.depth = 3;
                modelContainer.rectTransform().anchoredPosition = new Vector2(-467, -235);
                modelContainer.transform.localScale = new Vector3(3000, 3000, 3000);
                modelContainer.transform.localEulerAngles = new Vector3(0, -231.6f, 0);
                break;
            case PanelType.LevelConclusionPanel:
                uiModelCamera.depth = 3;
                modelContainer.rectTransform().anchoredPosition = new Vector2(-411, -77);
                modelContainer.transform.localScale = new Vector3(3000, 3000, 3000);
                modelContainer.transform.localEulerAngles = new Vector3(0, -231.6f, 0);
                break;
        }
    }
    public void SelectGun(int gunID)
    {
        HideAllModel();
        string name = GunData.Instance.GetPrefabName(gunID);
        GameObject model;
        // An unknown gun ID leaves every model hidden instead of throwing.
        modelDict.TryGetValue(name, out model);
        if (model != null) model.SetActive(true);
    }
    public void SelectAnimal(int animalID, KillAnimalRecord param = null)
    {
        HideAllModel();
        string name = EnemyAnimalData.Instance.GetPrefabName(animalID.ToString());
        GameObject model;
        modelDict.TryGetValue(name, out model);
        if (model != null)
        {
            // Rotation is reset because an earlier kill-record call may have left the model
            // partway through its spin.
            model.transform.localEulerAngles = Vector3.zero;
            model.SetActive(true);
        }

        // 如果是在结算界面，需要播放特效，并高亮选中对象
        if (param != null)
        {
            UIModelAnimator animator = model.GetComponent<UIModelAnimator>();
            animator.SetAnimationMoment(param);
            animator.SetOutlineEffect();
            // The effect is parented to the model and scaled with it, so it turns along with the
            // spin below.
            deadps = new GamePSParam("TX_deadly_01", -1, model.transform, -1, param.bullet_to_animale_Pos, Vector3.one, Vector3.zero);
            GamePSPool.Instance.PlayPS(ref deadps);
            deadps.psTrans.SetParent(model.transform);
            deadps.psTrans.localScale = Vector3.one * 0.033f;
            //乘以0.033f是因为所打的model要做透视，需缩小0.033倍
            deadps.psTrans.localPosition = param.bullet_to_animale_Pos * 0.033f;
            deadps.psTrans.localEulerAngles = param.bulletRotate;
            // Kills earlier tweens so the loops do not stack. The model then turns 360 degrees
            // every 6 seconds, relative to its current angle, at constant speed and without end.
            model.transform.DOKill();
            model.transform.DOLocalRotate(new Vector3(0, 360, 0), 6, RotateMode.FastBeyond360).SetRelative(true).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
        }
    }
    public void HideAllModel()
    {
        // Recycling deadps here means any model switch also removes the hit effect left by the
        // previous kill record.
        if (GamePSPool.Instance != null) GamePSPool.Instance.Recycle(deadps);

        foreach (var item in modelDict.Values)
        {
            // Tweens are killed before deactivation so a hidden model does not keep spinning.
            item.transform.DOKill();
            item.SetActive(false);
        }
    }
}
