/*
 * Floating health bar attached to one enemy. Init parents it to the animal one unit up at a tiny
 * world scale, fills in the name, level and health, and then hides it. While it is active,
 * PosUpdate turns it to face the camera and counts down recyleTime, and when the timer drops below
 * zero it hands the bar back to HpSliderManager. RefreshSlider updates the fill and restarts the
 * 5-second timer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// 头顶血条
/// </summary>
public class HeadHpSlider : MonoBehaviour
{

    private EnemyAnimal enemyAnimal;
    private Slider slider;
    private float yOffset;
    private Camera camera;
    //血条回收时间
    public float recyleTime = 5f;

    private TextMeshProUGUI dinosaurName;
    private TextMeshProUGUI dinosaurLevel;

    public void Init(EnemyAnimal animal)
    {
        this.enemyAnimal = animal;
        // Init needs an object tagged MainCamera and children named DinosaurName, bg/lv and
        // Slider.
        camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        transform.GetComponent<Canvas>().worldCamera = camera;
        transform.SetParent(enemyAnimal.transform);
        yOffset = 1f;

        dinosaurName = transform.Find("DinosaurName").GetComponent<TextMeshProUGUI>();
        dinosaurLevel = transform.Find("bg/lv").GetComponent<TextMeshProUGUI>();

        transform.localPosition = new Vector3(0, yOffset, 0);
        transform.localRotation = camera.transform.localRotation;
        // Scale 0.005 turns canvas pixels into world units, so a bar 200 pixels wide is 1 unit
        // wide.
        transform.localScale = new Vector3(0.005f, 0.005f, 1);
        slider = transform.Find("Slider").GetComponent<Slider>();
        slider.value = enemyAnimal.curHp / enemyAnimal.maxHp;

        dinosaurName.text = LocalizationManager.Instance.GetText(EnemyAnimalData.Instance.GetName(animal.id));
        dinosaurLevel.text = enemyAnimal.lv.ToString();
        this.gameObject.SetActive(false);
    }

    //更新位置
    public void PosUpdate(float dt)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Copying the camera's rotation keeps the bar facing the view head-on.
        transform.rotation = camera.transform.rotation;
        recyleTime -= dt;
        // A hidden bar returns early above, so only a visible bar can time out.
        if (recyleTime < 0)
            RecyleHpSlider();
    }

    //更新显示
    public void RefreshSlider(float curValue, float maxValue)
    {
        // With curValue 30 and maxValue 120 the fill is 0.25; every update puts the timeout back
        // to 5 seconds.
        slider.value = curValue / maxValue;
        //计时器
        recyleTime = 5;
    }

    //回收血条
    public void RecyleHpSlider()
    {
        HpSliderManager.Instance.RecyleHpSlider(this);
    }

}
