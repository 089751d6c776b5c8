/*
 * Guide item that shows a prop's icon, quality frame and background. It sets
 * AngelInfoPart.angelState to 2 while open and back to 1 on click, then lets gridViewMgr handle
 * the click before it destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropLookGuide : MonoBehaviour {

	public Image icon;
	public Image quality;
	public Image iconBg;
	private GridViewManager gridViewMgr;

	public void initInfo(GridViewManager gridViewMgr,PropInfo info)
	{
		this.gridViewMgr = gridViewMgr;
		AngelInfoPart.angelState = 2;
		icon.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/"+info.IconPath).sprite;
		quality.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/quality_"+info.Quality).sprite;
		iconBg.sprite = Resources.Load<SpriteRenderer>("Prefab/IconPrefab/bottom_"+info.Quality).sprite;
	}

	public void onItemClick()
	{
		AngelInfoPart.angelState = 1;
		this.gridViewMgr.doItemClick();
		GameObject.Destroy(this.gameObject);
	}
}
