/*
 * Fills one backpack grid slot from a PropInfo and tracks how many units it holds. initInfo stores
 * the grid manager, slot index and count, and loads the icon, quality and background sprites. For
 * Type 1 props it also shows canUp when the item is worth more than the worn decoration with the
 * same DecorationID. getClick passes the stored index to that manager, so initInfo must run first.
 * DestroyEvent removes one unit; on the last one it empties the slot and disables the button,
 * which makes getClick ignore clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackpackItem : MonoBehaviour
{

    public Image quality_light;

    public Image icon;

    public Image iconBg;

    public Text count;

    public GameObject canUp;

    public bool IsVisible
    {
        get;
        set;
    }

    public int Sequence
    {
        get;
        set;
    }

    /// <summary>
    /// Index that getClick writes to the grid manager; set only by initInfo and separate from the
    /// Sequence property.
    /// </summary>
    private int sequence;

    private int propCount;

    private bool isVisible = true;

    public GameObject icon_light;

    public Button btn;

    public GameObject tag;

    private GridViewManager gridViewManager;

    public void initInfo(PropInfo info, int propCount, int propSequence, GridViewManager gridViewManager)
    {
        this.gridViewManager = gridViewManager;

        IsVisible = true;
        if (info.SuitId > 0)
        {
            icon_light.SetActive(true);
            tag.SetActive(true);
        }
        else
        {
            icon_light.SetActive(false);
            tag.SetActive(false);
        }

        btn.enabled = true;
        canUp.gameObject.SetActive(false);
        this.sequence = propSequence;
        this.propCount = propCount;
        this.icon.gameObject.SetActive(true);
        // Each path names a prefab whose SpriteRenderer sprite is copied; Quality 3, for example,
        // loads quality_3 and bottom_3. A missing prefab makes Load return null, and the .sprite
        // access then throws.
        icon.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/" + info.IconPath).sprite;
        quality_light.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/quality_" + info.Quality).sprite;
        iconBg.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/bottom_" + info.Quality).sprite;



        // A count of 5 on an overlapping prop shows "5"; non-overlapping props never show a count.
        if (info.Overlap && propCount > 1)
        {
            this.count.text = propCount + "";
        }
        else
        {
            this.count.text = string.Empty;
        }

        if (info.Type.Equals(1))    //装饰类
        {
            // Only the first worn decoration sharing this DecorationID is compared, and an equal
            // Worth shows no marker.
            for (int i = 0; i < GamePropManager.Instance.WearDecorationIds.Length; i++)
            {
                PropInfo wearPropInfo = ReadConfigureInfo.getPropInfo(GamePropManager.Instance.WearDecorationIds[i]);
                if (wearPropInfo.DecorationID.Equals(info.DecorationID))
                {
                    if (info.Worth > wearPropInfo.Worth)
                    {
                        canUp.gameObject.SetActive(true);
                    }

                    break;
                }
            }
        }
    }

    public void getClick()
    {
        if (!btn.enabled)
        {
            return;
        }

        // The index is set before doItemClick so that the manager sees which slot was clicked.
        gridViewManager.clickSequence = this.sequence;
        gridViewManager.doItemClick();
    }

    /// <summary>
    /// Leaves the count text, background, tag, slot index and stored count as initInfo set them.
    /// </summary>
    public void updateInfo(PropInfo info)
    {
        canUp.gameObject.SetActive(false);

        icon.gameObject.SetActive(true);

        icon.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/" + info.IconPath).sprite;
        quality_light.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/quality_" + info.Quality).sprite;
        btn.enabled = true;
        if (info.SuitId > 0)
        {
            icon_light.SetActive(true);
        }
        else
        {
            icon_light.SetActive(false);
        }
    }

    public void DestroyEvent()
    {
        // With 3 units a call leaves 2 and shows "2"; at 1 unit the slot is cleared and propCount
        // stays 1.
        if (propCount > 1)
        {
            propCount -= 1;
            // As in initInfo, a single unit leaves the count empty.
            this.count.text = propCount > 1 ? "" + propCount : string.Empty;
        }
        else
        {
            icon.gameObject.SetActive(false);
            quality_light.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/Other_BoxBg").sprite;
            btn.enabled = false;
            this.count.text = string.Empty;
            icon_light.gameObject.SetActive(false);
        }
    }
}
