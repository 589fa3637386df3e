/*
 * A falling target that tracks a shared speed and the game state in start's static fields, and
 * scores or ends the game when hit by an object whose name starts with "miss". It becomes hittable
 * only after touching an object named "new", which also spawns a random blue or black target at
 * height 20. On the right half (x > 0) blue targets score and black ones end the game, and on the
 * left half this is reversed. Each target removes itself after ten seconds, when the game returns
 * home, or once the game-over panel appears.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class move : MonoBehaviour {
	public static float speed;

	public Text score;

	/// <summary>
	/// Set to 1 on the first contact with "new", so targets react to hits only after that.
	/// </summary>
	public int visible;
	public Transform black;
	public Transform blue;
	public Transform cam;
	public AudioClip gameover;
	public AudioClip fire;

	public Transform e;
	public Transform ee;
	// Use this for initialization
	IEnumerator Start () {
	visible = 0;
	yield return new WaitForSeconds (10);
	Destroy (gameObject);
	}
	
	void OnTriggerEnter (Collider o) {
if(start.pos==1){
		
	if (o.transform.name == "new") {
		int i=20;
		visible = 1;
		// Values 0 to 49 of the integer range 0 to 99 pick blue, giving even odds.
		if(Random.Range (0,100)<50)
		Instantiate(blue,new Vector3(transform.position.x,i,0),Quaternion.Euler(0,0,0));
		else
		Instantiate(black,new Vector3(transform.position.x,i,0),Quaternion.Euler(0,0,0));
	}
	
	if (transform.position.x>0) {
	        if(o.transform.name.StartsWith("miss") &&visible==1 && transform.name.StartsWith("blue")){
					cam.GetComponent<AudioSource>().PlayOneShot(fire);
				start.score=start.score+1;
				// Speed rises by 0.5 every 20 points while below 15; starting from 8, it reaches
				// 15 at score 280 and then stops.
				if(start.score%20==0 && move.speed<15)
					speed=speed+0.5f;
				score.text=string.Empty+start.score;
				Destroy(o.gameObject);
				Destroy(gameObject);
			}
			
	         if(o.transform.name.StartsWith("miss") && visible==1 && transform.name.StartsWith("black")){
						GetComponent<AudioSource>().PlayOneShot(gameover);
				GetComponent<Animation>().Play("big");
				Instantiate(e,transform.position,Quaternion.Euler(0,0,0));
				Instantiate(ee,transform.position,Quaternion.Euler(0,0,0));
				// Setting both to 2 makes start.Update run its game-over block once.
				start.npos=start.pos=2;
				Destroy(o.gameObject);
			}
	} else {
		
		          if(o.transform.name.StartsWith("miss") &&visible==1 && transform.name.StartsWith("black")){
					cam.GetComponent<AudioSource>().PlayOneShot(fire);
				start.score=start.score+1;
				if(start.score%20==0 && move.speed<15)
					speed=speed+0.5f;
				score.text=string.Empty+start.score;
				Destroy(o.gameObject);
				Destroy(gameObject);
			}
			
	         if(o.transform.name.StartsWith("miss") && visible==1 && transform.name.StartsWith("blue")){
						GetComponent<AudioSource>().PlayOneShot(gameover);
						Instantiate(e,transform.position,Quaternion.Euler(0,0,0));
				Instantiate(ee,transform.position,Quaternion.Euler(0,0,0));
				GetComponent<Animation>().Play("big");
				start.npos=start.pos=2;
				Destroy(o.gameObject);
			}
	}
		}
	}
	
	
	void Update () {
		// npos becomes 5 when start.wait shows the game-over panel.
		if(start.pos==0 || start.npos==5)
			Destroy(gameObject);
		if(start.pos==1)
	transform.Translate(Vector3.down*Time.deltaTime*speed);
	}
}
