/*
 * Shows a two-digit countdown with sprites and starts it the first time the x of
 * AngleManager.anglePosition comes within 3 units of the bomb. When the count reaches zero it
 * spawns an explosion effect, and one second later it zeroes the angle's health and energy if the
 * angle is within 5.68 units. It then reports the owning NPC's death. initInfo must run first,
 * because it supplies the time, the NpcController and the trigger reset.
 */
using UnityEngine;
using System.Collections;

public class BombTimer : MonoBehaviour {

		public SpriteRenderer[] times;

		public Sprite[] timeSprites;
	
		private int totleTime;

		private NpcController npcController;

		/// <summary>
		/// Makes sure the countdown coroutine starts only once per initInfo, which clears it again.
		/// </summary>
		private bool trigger;

		public void initInfo(int time,NpcController npcController)
		{	
				this.npcController = npcController;
				totleTime = time;
				trigger = false;
				setBomoTime();
		}

		private void setBomoTime()
		{ 
				
				// The sprites are indexed by digit value. For example, 5 draws sprites 0 and 5,
				// and 37 draws sprites 3 and 7.
				if(totleTime < 10)
				{
						times[0].sprite = timeSprites[0];
						times[1].sprite = timeSprites[totleTime];
				}else{
					
						times[0].sprite = timeSprites[totleTime/10];
						times[1].sprite = timeSprites[totleTime%10];
				}
		}

		void Update () {

				// Only x is tested, so the window is [x-3, x+3] whatever the vertical distance.
				if(AngleManager.anglePosition.x <= this.transform.position.x + 3)
				{
						if( AngleManager.anglePosition.x >= this.transform.position.x - 3)
						{
								if(!trigger)
								{
										trigger = true;
										StartCoroutine(doTimer());
								}

						}
				}
		}
	
		public IEnumerator doTimer()
		{
				// The count drops and redraws once per second, so the display ends at 00. A time
				// of 0 goes straight to the explosion.
				while(totleTime > 0)
				{
						Debug.Log("totleTime="+totleTime);
						totleTime--;
						setBomoTime();
						yield return new WaitForSeconds(1F);			
				}

				GameObject xiaoguo = Instantiate(Resources.Load<GameObject>("Prefab/Pool/npc_bomb"),Vector3.zero,Quaternion.identity) as GameObject;
				xiaoguo.transform.parent = this.transform;
				// Parented to the bomb and placed 1.5 units below it.
				xiaoguo.transform.position = new Vector3(this.transform.position.x,this.transform.position.y - 1.5F,0f);
				xiaoguo.transform.localScale = new Vector3(1,1,1);
		
				StartCoroutine(DestroyEvent());
		}

		private IEnumerator DestroyEvent()
		{
				yield return new WaitForSeconds(1F);
				// The blast radius of 5.68 is wider than the 3-unit trigger window.
				if(AngleManager.anglePosition.x <= this.transform.position.x + 5.68F)
				{
						if( AngleManager.anglePosition.x >= this.transform.position.x - 5.68F)
						{
								Singleton<GameSceneManager>.Instance.angleManager.health = 0;
								Singleton<GameSceneManager>.Instance.topManager.setAngleHealth(0);
								Singleton<GameSceneManager>.Instance.topManager.setAngleEnergy(0);
						}
				}
				// Runs whether or not the angle was hit.
				npcController.npcDeath();
		}


}
