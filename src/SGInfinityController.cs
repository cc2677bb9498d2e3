/*
 * Runs a spinning bonus wheel in which a ball lands in one of six numbered pockets, each reported
 * through its own OnTriggerEnter_n handler that forwards to In. Start sets up audio, the odds
 * label and a random starting angle, then activates the ball after five seconds. Update turns the
 * wheel every frame, drives the blinking of the pocket that was hit, and starts a watcher that
 * respawns a ball that has come to rest. Pockets 2 to 6 add a fixed win to a running total and
 * relaunch the ball, while pocket 1 multiplies the total by the odds, may store a new record and
 * loads the main scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class SGInfinityController : MonoBehaviour {

	[SerializeField]
	private Material material_red;
	[SerializeField]
	private Material material_green;
	[SerializeField]
	private Material material_blue;
	[SerializeField]
	private Material material_white;
	[SerializeField]
	private Material material_off;

	[SerializeField]
	private GameObject[] lights = new GameObject[6];
	/// <summary>
	/// Colour code per light: 0 is off, or white when lit singly by setLump(int); 1 is green, 2 is
	/// blue, anything else is red.
	/// </summary>
	private int[] light_colors = new int[6]{ 0, 1, 2, 3, 2, 1 };

	[SerializeField]
	private float guruguruSpeed = 1.0f;
	private bool isLumpTika;
	private bool isLumpOn;
	/// <summary>
	/// One-based pocket number; the light index is this minus one.
	/// </summary>
	private int lumpTikaNum;
	private float lumpTikaTime;
	private float delta;

	[SerializeField]
	private GameObject ball;
	private Vector3 ball_pos;
	private Rigidbody ball_rb;

	/// <summary>
	/// Update starts sleepBallCo every frame, so this flag makes every start but one exit at once.
	/// </summary>
	private bool isSleepBallRunning;

	[SerializeField]
	private Text text_total;
	[SerializeField]
	private Text text_odds;

	private int totalWin;

	void Awake(){
		ball_pos = ball.transform.position;
		ball_rb = ball.GetComponent<Rigidbody>();
	}

	IEnumerator Start(){
		AdMobBannerManager.Instance.hideBanner ();

		AudioManager.Instance.loadBGM (AudioManager.AUDIO_SCENE.LC);
		AudioManager.Instance.PlayBGM ("Breakon", 0.9f);

		SingletonMonoBehaviour<MessageManager>.Instance.setObject();
		text_odds.text = "ODDS : ×" + GameController.getOdds ();

		float initY = Random.value * 360f;
		this.transform.Rotate (0f, initY, 0f);
		ball_pos = ball.transform.position;
		ball_rb = ball.GetComponent<Rigidbody>();
		setLump ();

		yield return new WaitForSeconds (2f);
		SingletonMonoBehaviour<MessageManager>.Instance.showText ("INFINITY GAME", 3f, true);
		yield return new WaitForSeconds (3f);
		ball.SetActive (true);
	}

	private void shotBall(){
		ball.transform.position = ball_pos;
		// Only linear velocity is cleared; spin is kept.
		ball_rb.velocity = Vector3.zero;
	}

	void OnDestroy(){
		if (AudioManager.Instance != null) {
			AudioManager.Instance.stopBGM ();
		}
	}

	void Update(){
		this.transform.Rotate (0f, guruguruSpeed, 0f);

		if (isLumpTika) {
			lumpTikaTime -= Time.deltaTime;
			delta += Time.deltaTime;
			// When the blink time runs out, the light is left lit steadily, whatever phase the
			// toggle was in.
			if (lumpTikaTime <= 0f) {
				this.setLump (lumpTikaNum - 1);
				isLumpTika = false;
				return;
			}
			// Toggles every 0.08 s, so a blink of 1 s flips the light about 12 times.
			if (delta >= 0.08f) {
				delta = 0f;
				if (isLumpOn) {
					this.setLumpOff (lumpTikaNum - 1);
					isLumpOn = false;
				} else {
					this.setLump (lumpTikaNum - 1);
					isLumpOn = true;
				}
			}
		}
		StartCoroutine (sleepBallCo ());
	}

	IEnumerator sleepBallCo(){
		if (isSleepBallRunning) {
			yield break;
		}
		isSleepBallRunning = true;
		yield return new WaitForSeconds (2f);
		// Checked once per 2 s cycle; a resting ball waits 1 s more, then returns to its start
		// point.
		if (ball_rb.IsSleeping ()) {
			yield return new WaitForSeconds (1f);
			ball.transform.position = ball_pos;
			ball_rb.WakeUp ();
		}
		isSleepBallRunning = false;
	}

	/// <summary>
	/// Paints all six lights from light_colors; colour 0 gives the off material here.
	/// </summary>
	private void setLump(){
		Material mat;
		for (int i = 0; i < lights.Length; i++) {
			if(light_colors [i] == 0){
				mat = material_off;
			}else if(light_colors [i] == 1){
				mat = material_green;
			}else if(light_colors [i] == 2){
				mat = material_blue;
			}else{
				mat = material_red;
			}
			// The material goes on each child renderer, not on the light object itself.
			foreach (Transform child in lights [i].transform) {
				child.gameObject.GetComponent<Renderer>().material = mat;
			}		
		}
	}

	//num -> 0~5
	private void setLump(int num){
		Material mat;
		if(light_colors [num] == 0){
			mat = material_white;
		}else if(light_colors [num] == 1){
			mat = material_green;
		}else if(light_colors [num] == 2){
			mat = material_blue;
		}else{
			mat = material_red;
		}
		foreach (Transform child in lights [num].transform) {
			child.gameObject.GetComponent<Renderer>().material = mat;
		}
	}

	private void setLumpOff(int num){
		foreach (Transform child in lights [num].transform) {
			child.gameObject.GetComponent<Renderer>().material = material_off;
		}
	}

	private void tikaLump(int num, float time){
		// Accepts pocket numbers 1 to 6 only; anything else is logged and ignored.
		if (num < 1 || num > 6) {
			Debug.Log ("tikaLump numおかしい");
			return;
		}
		lumpTikaNum = num;
		lumpTikaTime = time;
		delta = 0f;
		isLumpTika = true;
	}

	private void stopTikaLump(){
		isLumpTika = false;
	}

	private void Common(){
		FadeManager.Instance.LoadLevel("MainScene", 1.0f);
	}

	private void In(int num){
		StartCoroutine (InCo (num));
	}

	IEnumerator InCo(int num){
		tikaLump (num, 10f);
		yield return new WaitForSeconds (2f);

		if (num == 1) {
			GameController.rouletResult = GameController.RouletResult.SG_WIN;
			// For example, a total of 120 at odds 3 gives 360.
			GameController.sg_win = totalWin * GameController.getOdds ();
			string analyticsKey = "SG_INFINITY_RESULT";
			Analytics.CustomEvent(analyticsKey, new Dictionary<string, object>() {
				{"TOTAL",GameController.sg_win}
				}); 
			// The record key defaults to 0, so any positive first result is saved.
			if (GameController.sg_win > SaveData.GetInt ("SAVE_RECORD_TOP_SG_INFINITY_MEDALS", 0)) {
				SaveData.SetInt ("SAVE_RECORD_TOP_SG_INFINITY_MEDALS", GameController.sg_win);
				SaveData.Save ();
			}
			SingletonMonoBehaviour<MessageManager>.Instance.showText (totalWin + " × " + GameController.getOdds () + "\nTOTAL " + GameController.sg_win + " WIN", 3f, true);
			yield return new WaitForSeconds (3f);
			Common ();
		} else {
			int win;
			// Wins follow the colour map: green pockets 2 and 6 pay 20, blue 3 and 5 pay 30, red 4
			// pays 50.
			if (num == 2 || num == 6) {
				win = 20;
			} else if (num == 3 || num == 5) {
				win = 30;
			} else {
				win = 50;
			}
			totalWin += win;
			SingletonMonoBehaviour<MessageManager>.Instance.showText (win + " WIN", 3f, true);
			yield return new WaitForSeconds (3f);
			// Padded to four digits, so 80 shows as 0080.
			text_total.text = "TOTAL : " + totalWin.ToString ("0000");
			// The blink began with 10 s, but it is stopped here after 5 to 6.5 s and the light is
			// set to steady before the ball relaunches.
			float rtime = Random.Range (0f, 1.5f);
			yield return new WaitForSeconds (rtime);
			stopTikaLump ();
			setLump (num - 1);
			shotBall ();
		}
	}

	void OnTriggerEnter_1(Collider collider) {
		In (1);
	}

	void OnTriggerEnter_2(Collider collider) {
		In (2);
	}

	void OnTriggerEnter_3(Collider collider) {
		In (3);
	}

	void OnTriggerEnter_4(Collider collider) {
		In (4);
	}

	void OnTriggerEnter_5(Collider collider) {
		In (5);
	}

	void OnTriggerEnter_6(Collider collider) {
		In (6);
	}
}
