/*
 * Reward card for a prop that either goes straight to the backpack or is worn at once, chosen by
 * dealType. wearProp snapshots the character's stats and worn suit counts, changes the worn list
 * through GamePropManager, then compares before and after to build the message lines it passes to
 * rewardTipMgr. Cards come from the map pool and go back to it on click, so initInfo resets every
 * field it uses.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RewardPropTip : MonoBehaviour {
	public Image quality;
	public Text name;
	public Image icon;
	public Image iconBg;

	public Image btn_desc;


	private PropInfo propInfo;
	/// <summary>
	/// Above 1 the prop goes to the backpack; 1 replaces a worn piece with the same DecorationID; 0
	/// or below appends it to the worn list.
	/// </summary>
	private int dealType;
	private RewardTipManager rewardTipMgr;
	public GameObject icon_light;
	public GameObject tag;

	/// <summary>
	/// Blocks a second tap before the despawn; initInfo sets it back to true when the card is
	/// reused.
	/// </summary>
	private bool canClick = true;


	public void initInfo(RewardTipManager rewardTipMgr,PropInfo info,int dealType)
	{
        this.rewardTipMgr = rewardTipMgr;
		this.propInfo = info;
		canClick = true;
		this.dealType = dealType;
		name.text = info.Name;

        name.color = ColorUtil.getQualityColor(info.Quality);

		if (dealType > 1) {
			btn_desc.sprite = Resources.Load<SpriteRenderer>("Prefab/BtnName/li_ji_jie_shou").sprite;
		} else {
			btn_desc.sprite = Resources.Load<SpriteRenderer>("Prefab/BtnName/li_ji_zhuang_bei").sprite;
		}

		icon.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/" + info.IconPath).sprite;
		quality.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/quality_"+info.Quality).sprite;
		iconBg.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/bottom_"+info.Quality).sprite;

		// Set pieces hide the highlight and tag; other props show them again on a reused tip.
		if (info.SuitId > 0) {
			icon_light.SetActive (false);
			tag.SetActive (false);
		} else {
			icon_light.SetActive (true);
			tag.SetActive (true);
		}
	}

    void wearProp()
    {
        string[] statNames = { "攻击","防御","血量","暴击","闪避"};
        // Read before any change, so the deltas below compare against the pre-wear values.
        int[] oldPropleves = {AngleInfo.Angle.AttackLevel,AngleInfo.Angle.ProtectLevel,
               AngleInfo.Angle.Health,AngleInfo.Angle.Crit,AngleInfo.Angle.Sidestep};
        int[] oldIds = PrefsUtil.GetArrayInt("WearSuitIds");
        int[] oldCounts = PrefsUtil.GetArrayInt("WearSuitCounts");
        
        
        List<string> result = new List<string>();
        bool isSuitTip = false;
        if (dealType > 0)
        {
            int[] ids = new int[GamePropManager.Instance.WearDecorationIds.Length];
            for(int i = 0 ; i < GamePropManager.Instance.WearDecorationIds.Length ; i++)
            {
                PropInfo info = ReadConfigureInfo.getPropInfo(GamePropManager.Instance.WearDecorationIds[i]);
                // The old piece in the matching slot goes back to the backpack; if no slot
                // matches, the worn list keeps its old ids.
                if (info.DecorationID.Equals(propInfo.DecorationID))
                {
                    ids[i] = propInfo.Id;
                    GamePropManager.Instance.addBackPackId(info, 1);
                }
                else
                {
                    ids[i] = info.Id;
                }
            }
            GamePropManager.Instance.WearDecorationIds = ids;
            GamePropManager.Instance.setSuit();
            GamePropManager.Instance.refrashAnglePreprotyInfos();
        }
        else
        {
            int[] ids = new int[GamePropManager.Instance.WearDecorationIds.Length + 1];
            for (int i = 0; i < GamePropManager.Instance.WearDecorationIds.Length; i++)
            {
                ids[i] = GamePropManager.Instance.WearDecorationIds[i];
            }
            ids[GamePropManager.Instance.WearDecorationIds.Length] = propInfo.Id;
            GamePropManager.Instance.WearDecorationIds = ids;
            GamePropManager.Instance.setSuit();
            GamePropManager.Instance.refrashAnglePreprotyInfos();
        }


        // A suit line is added when the suit is in the new counts and is either absent from the
        // old lists or its count grew. For example, going from 2 to 3 pieces adds an activation
        // line for 3 pieces, while an equal count adds nothing.
        if (propInfo.SuitId != 0)
        {
            isSuitTip = true;
            int[] ids = PrefsUtil.GetArrayInt("WearSuitIds");
            int[] counts = PrefsUtil.GetArrayInt("WearSuitCounts");

            for (int i = 0; i < ids.Length; i++)
            {
                if (ids[i].Equals(propInfo.SuitId))
                {
                    
                    for (int j = 0; j < oldIds.Length; j++)
                    {
                        if (oldIds[j].Equals(propInfo.SuitId))
                        {
                            if (oldCounts[j] < counts[i])
                            {
                                isSuitTip = true;
                            }
                            else
                            {
                                isSuitTip = false;
                            }
                            break;
                        }
                    }
                    if (isSuitTip)
                    {
                        result.Add("激活" + ReadConfigureInfo.ReadSuitInfo(propInfo.SuitId).Name + "套装" + counts[i] + "件属性");
                    }

                    break;
                }
            }
            
        }

        // Each delta is new minus old. For example, attack going from 50 to 45 gives -5, so the
        // decrease line already carries its minus sign; zero changes add no line.
        int[] changeInfos = {AngleInfo.Angle.AttackLevel - oldPropleves[0],
            AngleInfo.Angle.ProtectLevel - oldPropleves[1],AngleInfo.Angle.Health - oldPropleves[2]
            ,AngleInfo.Angle.Crit - oldPropleves[3],AngleInfo.Angle.Sidestep - oldPropleves[4]};
        for(int i = 0 ; i < changeInfos.Length ; i++)
        {
            if (changeInfos[i] < 0)
            {
                result.Add(statNames[i] + "减少" + changeInfos[i]);
            }
            else if (changeInfos[i] > 0)
            {
                result.Add(statNames[i] + "增加" + changeInfos[i]);
            }
        }

        rewardTipMgr.showResultDesc(result.ToArray(), isSuitTip);
    }

	void putInBack()
	{
		GamePropManager.Instance.addBackPackId(propInfo,1);
	}

	public void OnButtonClick()
	{
		if (!canClick) {
			return;
		}
		canClick = false;
		// Only the backpack path asks rewardTipMgr for its next tip here; the wear path ends in
		// showResultDesc.
		if (dealType > 1) {
			Debug.Log ("putInBack");
			putInBack ();
			rewardTipMgr.showNowDescTips ();
		}else {
			Debug.Log ("wearProp");
			wearProp();
        }
		// The card goes back to MapPrefabPoolManager's pool in both branches.
		Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn(this.transform);
	}
}
