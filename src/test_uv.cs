using UnityEngine;

public class test_uv : MonoBehaviour {

	public float xspeed; 
	public float yspeed; 

	private Vector2 v2;
	// Use this for initialization
	void Start () {
		v2 = Vector2.zero;
	}
	
	// Update is called once per frame
	void Update () {
		// The fixed timestep, not the frame time, is used, so scroll speed depends on frame rate.
		v2.x += Time.fixedDeltaTime * xspeed;
		v2.y += Time.fixedDeltaTime * yspeed;
		renderer.materials [0].mainTextureOffset = v2;
	}
}
