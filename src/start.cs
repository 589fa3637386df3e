/*
 * Drives the game through the static pos and npos fields. pos 0 is home, 1 is playing and 2 is a
 * game over set by move; npos gates one-time steps, moving to 3 after results are recorded and 5
 * once the panel is shown. While playing, each touch fires mred from the gun on the touched half
 * of the screen. The best score is kept in PlayerPrefs under "hs".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class start : MonoBehaviour {
public static int pos;

	public int i;
	public static int npos;
	public static int score;
	public Text scoret;
	public Text highscore;
	public Text goscore;
	public Transform mred;
	public GameObject ob;
	public GameObject homescreen;

	public GameObject gameover;
	public GameObject gunl;
	public GameObject gunr;
	public GameObject nhs;

	 public AudioClip fire;
	 public AudioClip tick1; 
	 public GameObject tap;

	void Start () {
		// Both set to 0 so Update performs its one-time reset on the next frame.
		pos=npos=0;
	}

	public void rate ()
 {
 PlayerPrefs.SetInt("rated", 1);
 Application.OpenURL("market://details?id=YOUR_APP_ID");
 }

 	public void more ()
 {
 Application.OpenURL("market://details?id=YOUR_OTHER_APP_ID");
 }
	
	public void tapf(){

		GetComponent<AudioSource>().PlayOneShot(tick1);
		 tap.gameObject.GetComponent<Animation>().Play();
		StartCoroutine(tapp());
	}

	/// <summary>
	/// Waits half a second so the tap animation can play, then clones ob and enters play.
	/// </summary>
	public IEnumerator tapp(){
		yield return new WaitForSeconds(0.5f);
	GameObject x=(GameObject)Instantiate(ob,new Vector3(ob.transform.position.x,ob.transform.position.y,ob.transform.position.z),Quaternion.Euler(0,0,0));
	x.active=true;
	scoret.gameObject.active=true;
	homescreen.active=false;
		pos=1;
		}
		
		public void retry(){
		GetComponent<AudioSource>().PlayOneShot(tick1);
		 tap.gameObject.GetComponent<Animation>().Play();
						StartCoroutine(retryy());}

	/// <summary>
	/// Repeats the reset done for pos 0, because a retry goes straight to pos 1 without passing
	/// through home.
	/// </summary>
	public IEnumerator retryy(){
		yield return new WaitForSeconds(0.5f);
		GameObject x=(GameObject)Instantiate(ob,new Vector3(ob.transform.position.x,ob.transform.position.y,ob.transform.position.z),Quaternion.Euler(0,0,0));
				x.active=true;
					nhs.active=false;
					gameover.active=false;
		scoret.gameObject.active=true;
scoret.text="0";
		npos=1;
		pos=1;
		score=0;
		move.speed=8;
		}
		
		public void lboard(){
		StartCoroutine(lboardd());
		}
	
		public IEnumerator lboardd(){
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("lboard");
		}
	
		public void homef(){
		Application.LoadLevel("game");
		}
	// Update is called once per frame

	
	void Update () {
	if(pos==0 && npos==0){
	scoret.text="0";
		// npos set to 1 so this reset runs only once.
		npos=1;
		score=0;
		move.speed=8;
	}
	
	
		if(pos==1){
		if(Input.touchCount > 0)
		{
			// Every touch that began this frame fires; multiple fingers can fire together.
			for(i=0;i<Input.touchCount;i++)
			{
				Touch touch = Input.touches[i];
				if(touch.phase == TouchPhase.Began)
				{
						GetComponent<AudioSource>().PlayOneShot(fire);
					// The screen halves match move's x > 0 split: the right side spawns at x 3,
					// the left at x -3, both at y -5.
					if(touch.position.x>= Screen.width/2)
					{
					Instantiate(mred,new Vector3(3,-5,0),Quaternion.Euler(0,0,0));
					 gunr.gameObject.GetComponent<Animation>().Play("recoil");
					}
					else
						{
							Instantiate(mred,new Vector3(-3,-5,0),Quaternion.Euler(0,0,0));
					 gunl.gameObject.GetComponent<Animation>().Play("recoil");
						}
				}
			}
		}
		}
		
		if(pos==2 && npos==2){
		
		// Saved only when strictly greater than the stored best, which defaults to 0.
		if(PlayerPrefs.GetInt("hs",0)<score)
		{
		nhs.active=true;
		PlayerPrefs.SetInt("hs",score);
		}
		
		StartCoroutine(wait());
		
		goscore.text=string.Empty+score;
		highscore.text=string.Empty+PlayerPrefs.GetInt("hs",0);
	

	// Advancing to 3 stops this block from repeating while wait runs.
	npos=3;
}
		
		
	}
	
	public IEnumerator wait(){
	yield return new WaitForSeconds(2);
	scoret.gameObject.active=false;
	gameover.active=true;
	// npos 5 makes every remaining move target destroy itself.
	npos=5;
	
	}
}
