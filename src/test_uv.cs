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
		// The frame time is used, so the scroll speed is the same at any frame rate.
		v2.x += Time.deltaTime * xspeed;
		v2.y += Time.deltaTime * yspeed;
		renderer.materials [0].mainTextureOffset = v2;
	}
}
