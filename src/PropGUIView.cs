/*
 * Fills a prop slot's icon, quality frame and background from a PropInfo, and shows or hides its
 * light and tag by SuitId.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PropGUIView : UIBehaviour {
    #region 成员变量
    public Image icon;
    public Image quality;
    public GameObject icon_light;
    public Image iconBg;
    public GameObject tag;
    #endregion

    public void initInfo(PropInfo info) {
        this.icon.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/" + info.IconPath).sprite;
        // Frame and background share the Quality suffix, so Quality 3 loads quality_3 and
        // bottom_3.
        this.quality.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/" + "quality_" + info.Quality).sprite;
        this.iconBg.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/" + "bottom_" + info.Quality).sprite;

        // Both objects are set either way, so a reused view drops a previous prop's state.
        if (info.SuitId > 0) {
            this.icon_light.SetActive(true);
            this.tag.SetActive(true);
        } else {
            this.icon_light.SetActive(false);
            this.tag.SetActive(false);
        }
    }
}
