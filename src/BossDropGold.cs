/*
 * Animates a dropped coin. It drifts sideways in the facing direction at a random per-frame speed
 * while popping up, then bounces down, rolls, and rests three seconds. After that it flies to a
 * point fixed relative to the camera's x while shrinking to half size, adds 40 to 60 gold and
 * despawns itself to the prefab pool. initInfo resets the scale because the last phase leaves it
 * at half size and the object comes back from a pool. moveLeft and moveRight mirror each other.
 */
using UnityEngine;
using System.Collections;

public class BossDropGold : MonoBehaviour {

		private float off_x = 0.08F;

		void Update () {
	
		}

		public void initInfo(bool faceRight)
		{
				transform.localScale = new Vector3(1,1,1);
				if(faceRight)
				{
						StartCoroutine(moveRight());
				}else{
						StartCoroutine(moveLeft());
				}

		}

		IEnumerator moveLeft()
		{	
				// int Random.Range excludes the maximum, so rom is 1 to 9. The sideways step is
				// then 0.04*(1.1..1.9), that is 0.044 to 0.076 units per frame rather than per
				// second.
				int rom= Random.Range(1,10);
				float i = 0;
				float time = 0.8f;
				// rate is 1/0.8 = 1.25, so i reaches 0.4 after about 0.32 s.
				double rate = 1d/time;
				while (i < 0.4F) 
				{
					i += Time.deltaTime * (float)rate;
					
					// Each frame lerps from the current position toward y=0.5. Only y is taken
					// from the lerp, and x is stepped by hand.
					this.transform.position = new Vector3(this.transform.position.x - 0.04f * (1+rom/10.0F),Vector3.Lerp(this.transform.position,new Vector3(0,0.5f,0),Tween.easeOutBack(0,1,i)).y,this.transform.position.z);
					yield return 0;
				}

				
				i = 0.0f;
				time = 1.0f;
				rate = 1d/time;
				// The bounce lerps from this frozen start toward y=-2.5 over about one second.
				Vector3 startPosition = this.transform.position;
				while (i < 1.0f) 
				{	
						i+= Time.deltaTime * (float)rate;
						this.transform.position = new Vector3(this.transform.position.x - 0.04f * (1+rom/10.0F),Vector3.Lerp(startPosition,new Vector3(0,-2.5f,0),Tween.easeOutBounceStyle1(0,1,i)).y,this.transform.position.z);
						yield return 0;
				}
			
				
				i = 0.0f;
				time = 1.0f;
				// time is reassigned but unused, so rate stays 1.0. The coin rotates 5 degrees and
				// slides 0.02 units per frame for about a second.
				while (i < 1.0f) {
						i+=Time.deltaTime * (float)rate;
						this.transform.eulerAngles = new Vector3(0,0,this.transform.eulerAngles.z + 5F);
						this.transform.position = new Vector3(this.transform.position.x  - 0.02F,this.transform.position.y,this.transform.position.z);
						yield return 0;
				}

				yield return new WaitForSeconds(3);

				
				i = 0.0f;          
				time = 1.0f;          
				startPosition = this.transform.position;          
				while (i <0.6F) {
						i += Time.deltaTime * (float)rate;
						// The target is 3.44 to the right of the camera's x at y 2.93. It is
						// recomputed each frame, so it follows a moving camera.
						this.transform.position =  Vector3.Lerp(startPosition,new Vector3(3.44F + Singleton<GameSceneManager>.Instance.camTransform.position.x,2.93F,startPosition.z),Tween.easeOutBack(0,1,i));
						this.transform.localScale = Vector3.Lerp(new Vector3(1,1,1),new Vector3(0.5F,0.5F,1),Tween.easeOutBack(0,1,i));
						yield return 0;         
				}
					
				// The loop stops at i of 0.6 or more, not at 1, so the final position is set
				// directly here.
				this.transform.position = new Vector3(3.44F+ Singleton<GameSceneManager>.Instance.camTransform.position.x,2.93F,startPosition.z);
			yield return 0;
				
				// Random.Range(40,61) gives 40 to 60 inclusive. The amount goes into the saved
				// gold and to the scene manager before the despawn.
				rom = Random.Range(40,61);
				AngleInfo.Angle.Gold += rom;
				Singleton<GameSceneManager>.Instance.UpdateGetGold(rom);

				Singleton<GamePrefabPoolManager>.Instance.spawnPool.Despawn(transform);
				
		}

		/// <summary>
		/// Mirrors moveLeft with +x steps and -5 degree rotation. Its pop phase ends at i 0.5
		/// (about 0.4 s), and its fly phase also ends at 0.5.
		/// </summary>
		IEnumerator moveRight()
		{	
				int rom = Random.Range(1,10);
				float i = 0;
				float time = 0.8f;
				double rate = 1d/time;
				while (i < 0.5F) {
						i += Time.deltaTime * (float)rate;
						this.transform.position = new Vector3(this.transform.position.x + 0.04F* (1+rom/10.0F),Vector3.Lerp(this.transform.position,new Vector3(0,0.5F,0),Tween.easeOutBack(0,1,i)).y,this.transform.position.z);
						yield return 0;
				}
				
				
				i = 0.0f;          
				time = 1.0f;          
				rate = 1d/time;
				Vector3 startPosition = this.transform.position;          
				while (i < 1.0f) {          
						i += Time.deltaTime * (float)rate;
						this.transform.position = new Vector3(this.transform.position.x + 0.04F* (1+rom/10.0F),Vector3.Lerp(startPosition,new Vector3(0,-2.5F,0),Tween.easeOutBounceStyle1(0,1,i)).y,this.transform.position.z);
						yield return 0;         
				}
				
				
				i = 0.0f;          
				time = 1.0f;          
				while (i < 1.0f) {          
						i+=Time.deltaTime * (float)rate;
						this.transform.eulerAngles = new Vector3(0,0,this.transform.eulerAngles.z - 5F);
						this.transform.position = new Vector3(this.transform.position.x + 0.02F,this.transform.position.y,this.transform.position.z);
						yield return 0;         
				}
				
				yield return new WaitForSeconds(3);
				
				i = 0.0f;          
				time = 1.0f;          
				startPosition = this.transform.position;          
				while (i <0.5F) {
						i += Time.deltaTime * (float)rate;
						this.transform.position =  Vector3.Lerp(startPosition,new Vector3(3.44F+ Singleton<GameSceneManager>.Instance.camTransform.position.x,2.93F,startPosition.z),Tween.easeOutBack(0,1,i));
						this.transform.localScale = Vector3.Lerp(new Vector3(1,1,1),new Vector3(0.5F,0.5F,1),Tween.easeOutBack(0,1,i));
						yield return 0;         
				}
				
				// Unlike moveLeft, the gold is awarded on the same frame as the final snap.
				this.transform.position = new Vector3(3.44F + Singleton<GameSceneManager>.Instance.camTransform.position.x,2.93F,startPosition.z);
				
				rom = Random.Range(40,61);
				AngleInfo.Angle.Gold += rom;
				Singleton<GameSceneManager>.Instance.UpdateGetGold(rom);
				Singleton<GamePrefabPoolManager>.Instance.spawnPool.Despawn(transform);
				
		}
}
