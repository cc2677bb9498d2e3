/*
 * Keeps a three-slot ball step and a queue of stocked balls in static fields, so all instances
 * share the values and the values outlive each instance. Awake restores both from SaveData, and
 * Start then paints each slot's renderer. Push fills the next empty slot, and getOdds and Count
 * read the slots. ballStockPlus and Pop add to and take from the stock in first-in, first-out
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallStepManager : MonoBehaviour 
{
	[SerializeField]
	private Renderer[] ballStep = new Renderer[3];
	[SerializeField]
	private Material material_off;
	[SerializeField]
	private Material material_green;
    [SerializeField]
	private Material material_gold;

	/// <summary>
	/// Slot values are 0 empty, 1 green and 2 gold, and the index matches ballStep.
	/// </summary>
	private static int[] ballStepArray = new int [3];
	private static List<int> ballStock = new List<int>();
	private static bool isBallStepRunning = false;

	// Use this for initialization
	void Awake () 
	{
		loadBallStepManager();
	}

	void Start ()
	{
		setLump();
	}

	public static bool getBallStepRunning()
	{
		return isBallStepRunning;
	}

	private void setLump()
	{
		for(int i = 0; i < ballStepArray.Length; i++)
		{
			// Values other than 0, 1 and 2 leave that renderer's material unchanged.
			if(ballStepArray[i] == 0)
			{
				ballStep[i].sharedMaterial = material_off;
			}
			else if(ballStepArray[i] == 1)
			{
				ballStep[i].sharedMaterial = material_green;
			}
			else if(ballStepArray[i] == 2)
			{
				ballStep[i].sharedMaterial = material_gold;
			}
		}
	}

	/// <summary>
	/// Writes type into the first empty slot; when all three slots are filled, the call changes
	/// nothing.
	/// </summary>
	public void Push(int type)
	{
		for(int i = 0; i < ballStep.Length; i++)
		{
			if(ballStepArray[i] == 0)
			{
				ballStepArray[i] = type;
				setLump();
				break;
			}
		}
	}

	public int Pop()
	{
		// On an empty stock the List indexer throws ArgumentOutOfRangeException; getBallStockCount
		// gives the count to test first.
		int ret = ballStock[0];
		ballStock.RemoveAt(0);
		return ret;
	}

	public void Reset()
	{
		for(int i = 0; i < ballStepArray.Length; i++)
		{
			ballStepArray[i] = 0;
		}
	}

	public int getOdds()
	{
		// Starts at 1 and adds one for each gold slot, so slots [2, 1, 2] give 3.
		int odds = 1;
		for(int i = 0; i < ballStepArray.Length; i++)
		{
			if(ballStepArray[i] == 2)
			{
				odds++;
			}
		}

		return odds;
	}

	public void ballStockPlus(int type)
	{
		ballStock.Add(type);
	}

	public int getBallStep()
	{
		return ballStep.Length;
	}

	public int getBallStockCount()
	{
		return ballStock.Count;
	}

	public int Count()
	{
		int ret = 0;
		for(int i = 0; i < ballStepArray.Length; i++)
		{
			if(ballStepArray[i] != 0)
			{
				ret++;
			}
		}
		return ret;
	}

	public static void saveBallStepManager()
	{
		SaveData.SetInt("SAVE_BALLSTEP_ARRAY_0", ballStepArray[0]);
		SaveData.SetInt("SAVE_BALLSTEP_ARRAY_1", ballStepArray[1]);
		SaveData.SetInt("SAVE_BALLSTEP_ARRAY_2", ballStepArray[2]);
		SaveData.SetList<int>("SAVE_BALL_STOCK", ballStock);
	}

	private void loadBallStepManager()
	{
		ballStepArray[0] = SaveData.GetInt("SAVE_BALLSTEP_ARRAY_0", 0);
		ballStepArray[1] = SaveData.GetInt("SAVE_BALLSTEP_ARRAY_1", 0);
		ballStepArray[2] = SaveData.GetInt("SAVE_BALLSTEP_ARRAY_2", 0);
		ballStock = SaveData.GetList<int>("SAVE_BALL_STOCK", new List<int>());
	}
}
