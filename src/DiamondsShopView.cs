/*
 * Builds the diamond shop panel. On Start it reads the shop entries from configuration, then a
 * coroutine creates one DiamondShopItem per entry under content, sizes content, and a frame later
 * centres it. initInfo records how the panel was opened and, for style 1, sets shared flags on
 * AngelInfoPart and MapTopInfo that CloseButtonClick later undoes. Update watches the shared
 * GamePayImpl.payState, and the two pay buttons spawn pooled tip dialogs next to the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 钻石商城界面
/// </summary>
public class DiamondsShopView : MonoBehaviour
{
    public GameObject content;
    //打开的方式，1－顶部图标进入
    private int openStyle;
    //是否更换了角色,只有从顶部图标进入时有效
    private bool changeRole;
    /// <summary>
    /// Loaded by initDiamondsInfo before initGridView starts, which is the order Start keeps,
    /// because the coroutine reads Length and indexes this array at once.
    /// </summary>
    private DiamondsShopInfo[] diamondsShopInfos;
    /// <summary>
    /// Holds one created row per shown entry. It is one shorter than diamondsShopInfos when the
    /// first entry is skipped.
    /// </summary>
    private GameObject[] itemObj;
    // Use this for initialization
    void Start()
    {
        initDiamondsInfo();
        StartCoroutine(initGridView());
    }

    public void initInfo(int openStyle)
    {
        this.openStyle = openStyle;
        // Only style 1 touches shared state. changeRole remembers whether angelState was set to 2
        // here, so CloseButtonClick puts it back to 1 only in that case.
        if (openStyle.Equals(1))
        {
            if (AngelInfoPart.angelActive)
            {
                changeRole = true;
                AngelInfoPart.angelState = 2;
            }
            MapTopInfo.onTipState = true;
        }
    }

    void Update()
    {
        // Setting the state to PAY_END uses up the success, so the top info refresh is requested
        // once per payment and not every frame.
        if (GamePayImpl.payState == Pay_State.PAY_SUCCESS)
        {
            GamePayImpl.payState = Pay_State.PAY_END;
            MapTopInfo.updateInfo = true;
        }
    }

    private void initDiamondsInfo()
    {
        ReadConfigureInfo.ReadDiamondsShopInfo();
        diamondsShopInfos = ReadConfigureInfo._diamondsShopInfo.ToArray();

    }

    IEnumerator initGridView()
    {
        //如果购买过1元，这个位置就显示比1元高的一档
        if (PlayerPrefs.HasKey("Buy0.1"))
        {
            // When the PlayerPrefs key Buy0.1 exists, entry 0 is left out and item i shows entry
            // i+1. With 6 configured entries, 5 items are built from entries 1 to 5.
            itemObj = new GameObject[diamondsShopInfos.Length-1];
            // Height is 210 per row of three after the first: 5 or 6 items give 210, 7 or 8 give 420.
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(805f, ((itemObj.Length + 2) / 3 - 1) * 210);
            for (int i = 0; i < itemObj.Length; i++)
            {
                itemObj[i] = Instantiate(Resources.Load<GameObject>("Prefab/MapPool/DiamondShopItem"), Vector3.zero, Quaternion.identity) as GameObject;
                // Setting transform.parent keeps the world transform, so scale and local position
                // are reset right after to sit at the content origin.
                itemObj[i].transform.parent = content.transform;
                itemObj[i].transform.localScale = new Vector3(1f, 1f, 1f);
                itemObj[i].transform.localPosition = new Vector3(0f, 0f, 0);
                itemObj[i].GetComponent<DiamondsShopItem>().initInfo(diamondsShopInfos[i+1]);
            }
        }
        else
        {
            itemObj = new GameObject[diamondsShopInfos.Length];
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(805f, ((itemObj.Length + 2) / 3 - 1) * 210);
            for (int i = 0; i < itemObj.Length; i++)
            {
                itemObj[i] = Instantiate(Resources.Load<GameObject>("Prefab/MapPool/DiamondShopItem"), Vector3.zero, Quaternion.identity) as GameObject;
                itemObj[i].transform.parent = content.transform;
                itemObj[i].transform.localScale = new Vector3(1f, 1f, 1f);
                itemObj[i].transform.localPosition = new Vector3(0f, 0f, 0);
                itemObj[i].GetComponent<DiamondsShopItem>().initInfo(diamondsShopInfos[i]);
            }
        }
        // Waits one frame, then centres content using the height set above. A height of 420 gives
        // y = (464 - 420) / 2 = 22, and 210 gives 127.
        yield return 0;
        content.GetComponent<RectTransform>().localPosition = new Vector3(0f, (464f - content.GetComponent<RectTransform>().sizeDelta.y) / 2, 0f);
    }
    //金币购买
    public void GoldPay()
    {
        Singleton<MapPrefabPoolManager>.Instance.addPool("BuyGoldTip");
        GameObject tipObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("BuyGoldTip").gameObject;
        // The tip goes under the shop's parent, not under the shop, so despawning the shop does
        // not take the tip with it.
        tipObj.transform.parent = transform.parent;
        tipObj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        tipObj.GetComponent<RectTransform>().localPosition = Vector3.zero;
        tipObj.GetComponent<BuyGoldTip>().initInfo(2);
    }
    //宝石（手动）购买
    public void ManulPay()
    {
        Singleton<MapPrefabPoolManager>.Instance.addPool("ManualTip");
        GameObject tipObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("ManualTip").gameObject;
        tipObj.transform.parent = transform.parent;
        tipObj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        tipObj.GetComponent<RectTransform>().localPosition = Vector3.zero;
        tipObj.GetComponent<ManualTip>().initInfo(2);
    }

    public void CloseButtonClick()
    {
        // Undoes what initInfo set for style 1, then plays the button sound and returns the panel
        // to the pool.
        if (openStyle.Equals(1))
        {
            MapTopInfo.onTipState = false;
            if (changeRole)
            {
                changeRole = false;
                AngelInfoPart.angelState = 1;
            }
        }
        //音效
        SoundManager.getInstance().Play(SoundInfo.getMusicName(FileType.SOUND_BUTTON));
        Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn(transform);
    }
}
