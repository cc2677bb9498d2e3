/*
 * Runs a spinning bonus wheel with six pockets. At start each pocket gets a random bonus, shown by
 * its light colour. When the ball enters a pocket, its light flashes, the reward is announced or
 * its scene loaded, and play fades back to MainScene. A watchdog resets the ball when it comes to
 * rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BCController : MonoBehaviour {

	[SerializeField]
	private float guruguruSpeed=1f;
	[SerializeField]
	private GameObject[] lights = new GameObject[6];
	[SerializeField]
	private Material material_gold;
	[SerializeField]
	private Material material_orange;
	[SerializeField]
	private Material material_green;
	[SerializeField]
	private Material material_red;
	[SerializeField]
	private Material material_white;
	[SerializeField]
	private Material material_off;

	[SerializeField]
	private Texture texture_jpc;
	[SerializeField]
	private Texture texture_fc;

	[SerializeField]
	private GameObject ball;
	private Rigidbody ball_rb;
	private Vector3 ball_pos;

	/// <summary>
	/// The explicit value makes DJPC through BALL3 equal 0 through 3, matching the indices into
	/// bonus_prob, while WIN100 is -1.
	/// </summary>
	enum Bonus{
		WIN100=-1,DJPC,DFC,SPBALL,BALL3
	}

	/// <summary>
	/// One bonus per light: index i belongs to lights[i] and to pocket number i + 1.
	/// </summary>
	private Bonus[] bonus_list = new Bonus[6];
	private int[] bonus_prob = {30,100,200,200};

	private bool isLumpTika = false;
	private bool isLumpOn = false;
	private int lumpTikaNum = 0;
	private float lumpTikaTime = 0;
	private float delta = 0;

	private bool isSleepBallRunning = false;

	void Awake(){
		ball_pos = ball.transform.position;
		ball_rb = ball.GetComponent<Rigidbody> ();
	}

	// Use this for initialization
	void Start () {

		AdMobBannerManager.Instance.hideBanner ();

		AudioManager.Instance.loadBGM (AudioManager.AUDIO_SCENE.BC);
		AudioManager.Instance.PlayBGM("timebend",0.9f);

		SingletonMonoBehaviour<MessageManager>.Instance.setObject ();

		// A random starting angle, for example 90 degrees, so the pockets do not begin in the same
		// place each time.
		float randDeg = Random.value * 360;
		this.transform.Rotate (0, randDeg, 0);

		for (int i = 0; i < bonus_list.Length; i++) {
			bonus_list [i] = getBonus ();
		}

		setLump ();
	}

    private void OnDestroy()
    {
		if (AudioManager.Instance != null) {
			AudioManager.Instance.stopBGM ();
		}
    }

    // Update is called once per frame
    void Update () {
		// Rotates by guruguruSpeed degrees per frame, so the spin speed follows the frame rate.
		this.transform.Rotate (0, guruguruSpeed, 0);

		if (isLumpTika) {
			lumpTikaTime -= Time.deltaTime;
			delta += Time.deltaTime;

			// When the flash time runs out, the pocket is left lit in its bonus colour rather than
			// in whatever state the last toggle left.
			if (lumpTikaTime <= 0) {
				setLump (lumpTikaNum - 1,bonus_list[lumpTikaNum - 1]);
				isLumpTika = false;
				return;
			} else if (delta >= 0.08f) {
				delta = 0;
				if (isLumpOn) {
					setLumpOff (lumpTikaNum - 1);
					isLumpOn = false;
				} else {
					setLump (lumpTikaNum - 1,bonus_list[lumpTikaNum - 1]);
					isLumpOn = true;
				}
			}
		}

		// Started every frame, but sleepBallCo exits at once while an earlier run is pending, so
		// at most one check is active at a time.
		StartCoroutine (sleepBallCo());
	}

	private IEnumerator sleepBallCo(){
		if (isSleepBallRunning) {
			yield break;
		}

		isSleepBallRunning = true;

		yield return new WaitForSeconds (2f);

		// A ball still resting after the 2 s wait gets one more second, then is put back at its
		// Awake position and woken.
		if (ball_rb.IsSleeping ()) {
			yield return new WaitForSeconds (1f);
			ball.transform.position = ball_pos;
			ball_rb.WakeUp ();
		}


		isSleepBallRunning = false;
	}

	private void setLump(){
		for (int i = 0; i < lights.Length; i++) {
			Material material;

			// Maps each bonus to a colour, and the default off material covers any other value.
			switch (bonus_list [i]) {
			case Bonus.WIN100:
				material = material_white;
				break;
			case Bonus.DJPC:
				material = material_gold;
				break;
			case Bonus.DFC:
				material = material_red;
				break;
			case Bonus.SPBALL:
				material = material_orange;
				break;
			case Bonus.BALL3:
				material = material_green;
				break;
			default:
				material = material_off;
				break;
			}

			foreach (Transform child in lights [i].transform) {
				child.gameObject.GetComponent<Renderer> ().material = material;
			}
		}
	}

	/// <summary>
	/// Colours one light from bonus_list[num], with num zero-based, and falls back to white rather
	/// than off.
	/// </summary>
	private void setLump(int num,Bonus bonus){

		Material material;

		switch (bonus_list [num]) {
		case Bonus.WIN100:
			material = material_white;
			break;
		case Bonus.DJPC:
			material = material_gold;
			break;
		case Bonus.DFC:
			material = material_red;
			break;
		case Bonus.SPBALL:
			material = material_orange;
			break;
		case Bonus.BALL3:
			material = material_green;
			break;
		default:
			material = material_white;
			break;
		}

		foreach (Transform child in lights [num].transform) {
			child.gameObject.GetComponent<Renderer> ().material = material;
		}
	}

	private void setLumpOff(int num){
		foreach (Transform child in lights [num].transform) {
			child.gameObject.GetComponent<Renderer> ().material = material_off;
		}
	}

	private Bonus getBonus(){
		// The weighted index is cast straight to Bonus, so for example index 2 becomes SPBALL.
		return (Bonus)Prob.GetRandomIndex (bonus_prob);
	}

	private void tikaLump(int num ,float time){

		// num is one-based, 1 to 6, and is stored that way; Update subtracts one when indexing.
		if (num < 1 || num > 6) {
			Debug.Log ("tikaLump numおかしい");
			return;
		}

		lumpTikaNum = num;
		lumpTikaTime = time;
		delta = 0;
		isLumpTika = true;
	}

	private void Common(){
		FadeManager.Instance.LoadLevel("MainScene",1f);
	}

	private void bcIn(int num){
		StartCoroutine (bcInCo (num));
	}

	/// <summary>
	/// Flashes the pocket for 10 s, waits 2 s, then acts on its bonus. Every branch then waits 3 s
	/// and calls Common, which fades to MainScene.
	/// </summary>
	private IEnumerator bcInCo(int num){
		tikaLump (num,10f);

		yield return new WaitForSeconds (2f);

		switch (bonus_list [num - 1]) {
		case Bonus.WIN100:
			SingletonMonoBehaviour<MessageManager>.Instance.showText("100WIN",3f,true);
			// The plain bonuses only record a value in GameController.rouletResult. The two logo
			// bonuses instead set isDirect and load their own scene.
			GameController.rouletResult = GameController.RouletResult.WIN100;
			break;
		case Bonus.DJPC:
			SingletonMonoBehaviour<MessageManager>.Instance.showLogo(texture_jpc,540,360,1f,3f,60f);
			yield return new WaitForSeconds (0.9f);
			AudioManager.Instance.PlaySBGM ("den",0.9f);
			yield return new WaitForSeconds (2f);
			GameController.isDirect = true;
			FadeManager.Instance.LoadLevel("JPC",1f);
			break;
		case Bonus.DFC:
			SingletonMonoBehaviour<MessageManager>.Instance.showLogo(texture_fc,540,360,1f,3f,60f);
			yield return new WaitForSeconds (0.9f);
			AudioManager.Instance.PlaySBGM ("shakin",0.9f);
			yield return new WaitForSeconds (2f);
			GameController.isDirect = true;
			FadeManager.Instance.LoadLevel("FC",1f);
			break;
		case Bonus.SPBALL:
			SingletonMonoBehaviour<MessageManager>.Instance.showText("SPECIAL BALL GET !",3f,true,54);
			GameController.rouletResult = GameController.RouletResult.SP_BALL_PLUS;
			break;
		case Bonus.BALL3:
			SingletonMonoBehaviour<MessageManager>.Instance.showText("BALL x3 GET !",3f,true);
			GameController.rouletResult = GameController.RouletResult.BALL_PLUS3;
			break;
		default:
			break;
		}

		yield return new WaitForSeconds (3f);
		Common ();
	}

	/// <summary>
	/// Each pocket trigger forwards its fixed one-based number, so pocket n reads bonus_list[n -
	/// 1].
	/// </summary>
	private void OnTriggerEnterBC_1(Collider collider){
		bcIn (1);
	}
	private void OnTriggerEnterBC_2(Collider collider){
		bcIn (2);
	}
	private void OnTriggerEnterBC_3(Collider collider){
		bcIn (3);
	}
	private void OnTriggerEnterBC_4(Collider collider){
		bcIn (4);
	}
	private void OnTriggerEnterBC_5(Collider collider){
		bcIn (5);
	}
	private void OnTriggerEnterBC_6(Collider collider){
		bcIn (6);
	}
}
