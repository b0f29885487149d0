using UnityEngine;

public class UI_Animator : MonoBehaviour {

	Animation animation;
	public float time;//持续的队列时间都一样
	private float elapsed;
	
	// Use this for initialization
	void Start () {
		animation = GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update () {
		elapsed += Time.deltaTime;
		// Replays the clip every `time` seconds; with time 2 it restarts at 2, 4, 6 seconds.
		if(elapsed >= time)
		{
			elapsed = 0;
			animation.Play();
		}
	}
}
