/*
 * Fills a lottery reward cell with a prop's icon, quality frame and background, loaded from sprite
 * prefabs under Prefab/IconPrefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotteryItem : MonoBehaviour {

	public Image icon;
	public Image quality;
	public Text count;
	private PropInfo prop;
	public GameObject icon_light;
	public Image iconBg;
	public GameObject tag;

	public void initInfo(PropInfo info, int count){
		// Suit props turn on the glow and tag; nothing here turns them off.
		if (info.SuitId > 0) {
			icon_light.SetActive (true);
			tag.SetActive (true);
		}
		prop = info;
		icon.sprite = Resources.Load<SpriteRenderer> ("Prefab/IconPrefab/" + info.IconPath).sprite;
		quality.sprite = Resources.Load<SpriteRenderer> ("Prefab/IconPrefab/quality_" + info.Quality).sprite;
		iconBg.sprite = Resources.Load<SpriteRenderer> ("Prefab/IconPrefab/bottom_" + info.Quality).sprite;
		// A count of 1 or less shows no number.
		if (count > 1) {
			this.count.text = count + string.Empty;
		}else{
			this.count.text = string.Empty;
		}
	}

	public void ItemClick(){

	}
}
