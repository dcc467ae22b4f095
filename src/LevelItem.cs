/*
 * Shows one level slot on the level-select screen. Init fills in the icon, the name and the lock
 * state, and picks a background from the level's free, locked or current-max status. ShowAnim
 * plays a pop-in scale, and a click opens the level info panel for the stored level.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelItem : BaseItem
{
    private int levelID;
    private int itemID;
    public Image levelIcon;
    public Image lockIcon;
    public Image bgImage;
    public TextMeshProUGUI levelName;
    public Button levelBtn;
    public void Init(int levelID, int itemID)
    {
        this.levelID = levelID;
        this.itemID = itemID;

        levelIcon.sprite = LevelUIData.Instance.GetLevelSprite(levelID);
        levelName.text = LevelUIData.Instance.GetLevelNote(levelID);
        bool isUnlock = PlayerData.Instance.GetLevelIsUnlock(levelID);
        levelBtn.interactable = isUnlock;
        lockIcon.gameObject.SetActive(!isUnlock);

        // The position is reset first because only the current-max branch offsets the background
        // by 13.5. A reused item would otherwise keep that offset.
        bgImage.rectTransform.anchoredPosition = Vector2.zero;
        levelIcon.SetNativeSize();
        // Free levels hide the level icon and choose between two backgrounds by unlock state.
        // Other levels use a locked, current-max or unlocked background.
        if (DataManager.Instance.GetIsFreeLevel(levelID))
        {
            if (!isUnlock)
            {
                bgImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bg-guanqia-tansuo");
            }
            else
            {
                bgImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bg-guanqia-tansuo-2");
            }
            levelIcon.gameObject.SetActive(false);
        }
        else
        {
            if (!isUnlock)
            {
                bgImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bg-guanqia-suo");
            }
            else
            {
                bool isCurMaxID = PlayerData.Instance.GetIsCurMaxLevel(levelID);
                if(isCurMaxID)
                {
                    bgImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bg-guanqia-dangqian");
                    bgImage.rectTransform.anchoredPosition = new Vector2(0, 13.5f);
                }
                else
                {
                    bgImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bg-guanqia-jiesuo");
                }
            }
            levelIcon.gameObject.SetActive(true);
        }
        bgImage.SetNativeSize();
    }

    public void ShowAnim()
    {
        // Tweens are keyed by itemID, the slot index, so replaying the animation kills an
        // unfinished scale tween before restarting from zero.
        DOTween.Kill(itemID, false);
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.5f).SetId(itemID);
    }
    public override void OnItemClick()
    {
        base.OnItemClick();
        // SetData runs before ShowPanel so the panel already has the level when it appears.
        LevelInfoPanel.Instance.SetData(levelID);
        UIManager.Instance.ShowPanel(PanelType.LevelInfoPanel);
    }
}
