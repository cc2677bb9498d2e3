/*
 * Enables the attached button only while a rewarded ad is loaded and the saved last daily-bonus
 * date falls on a different calendar day from a newly constructed MyDateData.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Button))]
public class DailyBonus : MonoBehaviour
{
	private Button button;
	private bool isCheckDailyBonusAvailableRunning = false;
	private WaitForSeconds wait;

	void Awake ()
	{
		button = transform.GetComponent<Button>();
		wait = new WaitForSeconds(1.0f);
	}
	
	void Update () 
	{
		// Started every frame, but the running flag makes extra copies exit at once, so the check
		// runs at most about once per second.
		StartCoroutine(checkDailyBonusAvailable());
	}

	void OnDisable ()
	{
		// Deactivation stops the waiting check: let the next one run.
		isCheckDailyBonusAvailableRunning = false;
	}

	private IEnumerator checkDailyBonusAvailable()
	{
		if(isCheckDailyBonusAvailableRunning)
		{
			yield break;
		}
		isCheckDailyBonusAvailableRunning = true;
		yield return wait;
		if(AdMobRewardManager.Instance.isLoaded() && checkTime())
		{
			button.interactable = true;
		}
		else
		{
			button.interactable = false;
		}
		isCheckDailyBonusAvailableRunning = false;
	}

	private bool checkTime()
	{
		MyDateData lastData = SaveData.GetClass<MyDateData>("SAVE_LAST_DAILY_BONUS_GOT_DAY", new MyDateData(2000, 1, 1, 0, 0, 0));
		MyDateData currentData = new MyDateData();

		// Only year, month and day are compared; hours, minutes and seconds play no part.
		if(currentData.year != lastData.year || currentData.month != lastData.month || currentData.day != lastData.day)
		{
			return true;
		}

		return false;
	}
}
