/*
 * Shows the first payment reward panel. Start sets alReadyFirstPay in PlayerPrefs and loads six
 * fixed prop ids, setting each icon and quality frame from Resources. Each icon handler opens a
 * pooled PropInfoView for the matching prop. OnPayClick starts the payment through GameManager,
 * and Update closes the panel once GamePayImpl reports success. OnButtonClose closes it too, after
 * setting showFirstPay.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstPayManager : MonoBehaviour
{
    public Image[] icons;
    public Image[] qualitys;
    /// <summary>
    /// Filled in Start in the same order as ids. The handlers index it 0 to 5, so icons and
    /// qualitys need at least six entries each.
    /// </summary>
    private PropInfo[] props;
    // Use this for initialization
    void Start()
    {
        // Set as soon as the panel starts, whether or not a payment follows.
        PlayerPrefs.SetInt("alReadyFirstPay", 1);
        int[] ids = new int[] { 315101, 315201, 315301, 325001, 325002, 352003 };
        props = new PropInfo[ids.Length];
        for (int i = 0; i < props.Length; i++)
        {
            props[i] = ReadConfigureInfo.getPropInfo(ids[i]);

            if (props[i].Type == (byte)PropType.EQUIPMENT)
            {
                // Equipment icons are stored per quality, so the path gets an underscore and the
                // quality appended, for example IconPath_3. Other props use IconPath alone.
                icons[i].sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/" + props[i].IconPath + "_" + props[i].Quality).sprite;
            }
            else
            {
                icons[i].sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/" + props[i].IconPath).sprite;
            }
            // The quality frame is loaded the same way for every prop type.
            qualitys[i].sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/quality_" + props[i].Quality).sprite;
        }
    }

    public void OnButtonClose()
    {
        PlayerPrefs.SetInt("showFirstPay", 1);
        // Closing by hand sets both FunctionButtonManager flags and showFirstPay. The success path
        // in Update sets only showTipEnd.
        FunctionButtonManager.updateFunctionBtns = true;
        FunctionButtonManager.showTipEnd = true;
        Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn(transform);
    }

    void Update()
    {
        if (GamePayImpl.payState == Pay_State.PAY_SUCCESS)
        {
            // Setting PAY_END uses up the success state, so this panel despawns once per payment.
            GamePayImpl.payState = Pay_State.PAY_END;
            FunctionButtonManager.showTipEnd = true;
            Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn(transform);
        }
    }

    /// <summary>
    /// The six icon handlers differ only in the prop they show. The spawned PropInfoView is placed
    /// at the parent's centre.
    /// </summary>
    public void OnIcon1Click()
    {
        // addPool runs on every click, right before spawning by the same pool name.
        Singleton<MapPrefabPoolManager>.Instance.addPool("PropInfoView");
        GameObject propInfoView = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("PropInfoView").gameObject;
        propInfoView.transform.parent = transform.parent;
        propInfoView.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        propInfoView.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        // Each handler passes its own props index, from 0 for the first icon to 5 for the sixth.
        propInfoView.GetComponent<PropGUIView>().initInfo(props[0]);
    }

    public void OnIcon2Click()
    {
        Singleton<MapPrefabPoolManager>.Instance.addPool("PropInfoView");
        GameObject propInfoView = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("PropInfoView").gameObject;
        propInfoView.transform.parent = transform.parent;
        propInfoView.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        propInfoView.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        propInfoView.GetComponent<PropGUIView>().initInfo(props[1]);
    }

    public void OnIcon3Click()
    {
        Singleton<MapPrefabPoolManager>.Instance.addPool("PropInfoView");
        GameObject propInfoView = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("PropInfoView").gameObject;
        propInfoView.transform.parent = transform.parent;
        propInfoView.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        propInfoView.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        propInfoView.GetComponent<PropGUIView>().initInfo(props[2]);
    }

    public void OnIcon4Click()
    {
        Singleton<MapPrefabPoolManager>.Instance.addPool("PropInfoView");
        GameObject propInfoView = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("PropInfoView").gameObject;
        propInfoView.transform.parent = transform.parent;
        propInfoView.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        propInfoView.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        propInfoView.GetComponent<PropGUIView>().initInfo(props[3]);
    }

    public void OnIcon5Click()
    {
        Singleton<MapPrefabPoolManager>.Instance.addPool("PropInfoView");
        GameObject propInfoView = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("PropInfoView").gameObject;
        propInfoView.transform.parent = transform.parent;
        propInfoView.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        propInfoView.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        propInfoView.GetComponent<PropGUIView>().initInfo(props[4]);
    }

    public void OnIcon6Click()
    {
        Singleton<MapPrefabPoolManager>.Instance.addPool("PropInfoView");
        GameObject propInfoView = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("PropInfoView").gameObject;
        propInfoView.transform.parent = transform.parent;
        propInfoView.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        propInfoView.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        propInfoView.GetComponent<PropGUIView>().initInfo(props[5]);
    }

    public void OnPayClick()
    {
        // The result is not returned here. It comes back through GamePayImpl.payState, which
        // Update checks each frame.
        GameManager.getPayInstance().pay(3);
    }
}
