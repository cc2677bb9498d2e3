/*
 * Runs a three-reel slot machine. Each frame Update starts either a ball step-up coroutine or the
 * StartSlot coroutine; StartSlot uses one stock and picks a target symbol for each reel. Update
 * then scrolls the reels, slows them and stops them in the order reel 0, reel 2, reel 1. In the
 * frame the last reel stops it starts slotHit or sleep: slotHit pays medals, gives a ball, changes
 * mode or loads another level depending on the matched centre symbol, and sleep clears
 * isSlotRunning so the next spin can begin. The static slotMode, pmTotalMedals and isSlotRunning
 * outlive level loads, and Start reads the static isPMStart and isPMFinish flags to enter or close
 * PremiumMode. Guard flags on StartSlot, toStepUp, sleep and slotHit make a repeated start of any
 * of them exit at once.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Analytics;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Expects three child objects named Reel1, Reel2 and Reel3. initSlot fills each of them with five
/// sprite items.
/// </summary>
public class SlotController : MonoBehaviour
{
    /// <summary>
    /// Values 0 to 5 are positions in each yakuProb and yakuProb_kakuhen row, because getYaku casts
    /// the chosen index straight to this enum. None (-1) is what getYaku returns in any mode it has
    /// no table for.
    /// </summary>
    public enum SlotYaku
    {
        None = -1,
        Even = 0,
        Odd = 1,
        Ball = 2,
        Lucky = 3,
        Direct = 4,
        Seven = 5
    }
    /// <summary>
    /// Values 0 to 3 match the four entries of yakuProb_pm, which getYakuPM casts directly.
    /// </summary>
    public enum SlotYakuPM
    {
        None = -1,
        Medal = 0,
        Num = 1,
        Ball = 2,
        Direct = 3
    }
    /// <summary>
    /// StartSlot sets Reach1 when reels 0 and 2 share a target, and Update then uses the reach stop
    /// sequence. sleep puts it back to Normal.
    /// </summary>
    public enum SlotState
    {
        Normal = 0,
        Reach1 = 1,
        Reach2 = 2
    }
    /// <summary>
    /// Held in a static field, so the mode survives loading another level and returning.
    /// </summary>
    public enum SlotMode
    {
        Normal = 0,
        Kakuhen = 1,
        PremiumMode = 2
    }

    /// <summary>
    /// Used for symbols 10 to 12 (indexes 9 to 11) outside PremiumMode; spriteImageList_sp_pm
    /// serves the same symbols inside it.
    /// </summary>
    [SerializeField]
    private UnityEngine.Sprite[] spriteImageList_sp;
    [SerializeField]
    private UnityEngine.Sprite[] spriteImageList_sp_pm;
    /// <summary>
    /// Digit sprites, indexed by symbol minus one. Outside PremiumMode red or blue follows the
    /// digit's parity; inside it follows the FCController pocket state.
    /// </summary>
    [SerializeField]
    private UnityEngine.Sprite[] spriteImageList_num_r;
    [SerializeField]
    private UnityEngine.Sprite[] spriteImageList_num_b;
    /// <summary>
    /// Replaces the red sprite for digit 7 outside PremiumMode.
    /// </summary>
    [SerializeField]
    private UnityEngine.Sprite sprite_num_7_gold;
    [SerializeField]
    private SlotStockManager slotStockManager;
    [SerializeField]
    private SlotStepManager slotStepManager;
    /// <summary>
    /// Visible only while slotMode is Kakuhen; Start and changeSlotMode keep it in step with the
    /// mode.
    /// </summary>
    [SerializeField]
    private Text text_kakuhen;
    /// <summary>
    /// Label and text for the running PremiumMode total, shown only while that mode is active.
    /// </summary>
    [SerializeField]
    private Text text_pmtotal;
    [SerializeField]
    private GameObject label_pmtotal;
    /// <summary>
    /// Logos shown just before a level load: jpc before JPC, bc before BC, lc before LC, and fc
    /// before FC.
    /// </summary>
    [SerializeField]
    private Texture texture_jpc;
    [SerializeField]
    private Texture texture_bc;
    [SerializeField]
    private Texture texture_lc;
    [SerializeField]
    private Texture texture_fc;
    [SerializeField]
    private Texture texture_pm;

    /// <summary>
    /// Counts ball step-ups; three or more in toStepUp send play to the FC level.
    /// </summary>
    [SerializeField]
    private BallStepManager ballStepManager;

    /// <summary>
    /// Number of symbols per reel, 1 to 12. reelNumber wraps from 12 back to 1, and 12 is also the
    /// symbol for the Lucky and Medal outcomes.
    /// </summary>
    private const int slotLength = 12;
    /// <summary>
    /// Medal amounts that slotHit adds to GameController.medal_win for each winning outcome.
    /// </summary>
    private const int evenWin = 50;
    private const int oddWin = 50;
    private const int pm_numWin = 50;
    private const int pm_medalWin = 30;

    private SlotState slotState = SlotState.Normal;

    /// <summary>
    /// Guards that stop a second slotHit or toStepUp from running while one is active.
    /// </summary>
    private bool isSlotHitRunning = false;
    private bool isToStepUpRunning = false;

    /// <summary>
    /// Stays false until Start has finished its intro waits, so StartSlot cannot begin a spin
    /// during them.
    /// </summary>
    private bool canSlotStart = false;

    /// <summary>
    /// The Even and Odd outcomes pick one entry with Range(0,4). 7 is absent from oddNum because
    /// slotHit treats a centre 7 as a separate outcome.
    /// </summary>
    private int[] evenNum = { 2, 4, 6, 8 };
    private int[] oddNum = { 1, 3, 5, 9 };

    /// <summary>
    /// Read and cleared in Start when the level loads; nothing in this class sets them to true.
    /// </summary>
    public static bool isPMStart = false;
    public static bool isPMFinish = false;

    /// <summary>
    /// Static so they keep their values across level loads. pmTotalMedals accumulates wins during
    /// PremiumMode, including those added from outside through addPMTotalWinForFC.
    /// </summary>
    private static SlotMode slotMode = SlotMode.Normal;
    private static int pmTotalMedals = 0;

    /// <summary>
    /// scale multiplies every reel speed. itemWidth and itemHeight set the drawn size of each
    /// symbol, and speedMax and speedMin bound the range setRotateSpeed interpolates over.
    /// </summary>
    [SerializeField]
    private float scale = 1.0f;
    [SerializeField]
    private float itemWidth = 1.0f;
    [SerializeField]
    private float itemHeight = 1.0f;
    [SerializeField]
    private float speedMax = 1.0f;
    [SerializeField]
    private float speedMin = 0.1f;

    /// <summary>
    /// Derived once in initSlot. scaleY / reelY is the spacing between items in reel-local units,
    /// and transPointY is the point at which an item is recycled.
    /// </summary>
    private float scaleX;
    private float scaleY;
    private float reelY;
    private float transPointY;

    /// <summary>
    /// Selects the row of yakuProb and yakuProb_kakuhen. It is private and never changed here, so
    /// row 1 is the one used.
    /// </summary>
    private int slotLevel = 1;
    /// <summary>
    /// In each row the column index equals the SlotYaku value. Column 2 (Ball) is overwritten by
    /// changeYakuBallProb according to how many balls are in play.
    /// </summary>
    private int[][] yakuProb = {
        new int[] { 30, 20, 100, 4, 2, 1 },
        new int[] { 75, 30, 100, 15, 7, 5 },
        new int[] { 75, 50, 100, 12, 4, 3 }
    };

    /// <summary>
    /// Table used instead of yakuProb while slotMode is Kakuhen; it has the same layout and the
    /// same Ball column overwrite.
    /// </summary>
    private int[][] yakuProb_kakuhen = {
        new int[] { 50, 75, 100, 4, 2, 1 },
        new int[] { 50, 100, 100, 15, 7, 5 },
        new int[] { 50, 100, 100, 12, 4, 3 }
    };

    /// <summary>
    /// Entry index equals the SlotYakuPM value; entry 2 (Ball) is replaced from ballProb_pm.
    /// </summary>
    private int[] yakuProb_pm = { 300, 275, 100, 50 };

    /// <summary>
    /// Indexed by the ball count clamped to 0 to 3. For example, no balls gives 300 and three or
    /// more gives 10.
    /// </summary>
    private int[] ballProb = {
        300, 75, 30, 10
    };

    private int[] ballProb_pm = {
        400, 150, 50, 30
    };

    private bool isSleepRunning = false;
    private bool isStartSlotRunning = false;

    /// <summary>
    /// True from the moment StartSlot commits a spin until sleep finishes. Other classes read it
    /// through getSlotRunning.
    /// </summary>
    private static bool isSlotRunning = false;

    /// <summary>
    /// True between spins. StartSlot sets it false, and Update sets it true once all three reels
    /// have stopped.
    /// </summary>
    private bool isSlotEnd = true;

    /// <summary>
    /// Set by toStepUp; StartSlot refuses to start a spin while it is true.
    /// </summary>
    private bool ballStepRunning = false;
    /// <summary>
    /// Makes normal-mode spins alternate between the "boot" and "jin8" tracks.
    /// </summary>
    private bool slotStartBgmFlag = false;

    /// <summary>
    /// Set by showReach once the reach message has finished. In Reach1 it lets the middle reel
    /// begin slowing.
    /// </summary>
    private bool isFinishReachText = false;

    private GameObject[] reel = new GameObject[3];
    private GameObject[,] reelSprite = new GameObject[3, 5];
    private Transform[,] reelSpriteTransform = new Transform[3, 5];
    /// <summary>
    /// Symbol visible in each of a reel's five slots, from bottom (0) to top (4). Slot 2 is the
    /// centre line, which is read as the result; the starting window 1 to 5 matches the sprites
    /// initSlot assigns.
    /// </summary>
    private int[,] reelNumber = new int[,]{
		{ 1, 2, 3, 4, 5 },
		{ 1, 2, 3, 4, 5 },
		{ 1, 2, 3, 4, 5 }
	};
    private SpriteRenderer[,] spriteRendererArray = new SpriteRenderer[3, 5];

    /// <summary>
    /// Which of the five child items is currently highest and lowest on each reel. Items are
    /// recycled from bottom to top, so both indexes cycle through 0 to 4.
    /// </summary>
    private int[] topItemNum = { 4, 4, 4 };
    private int[] bottomItemNum = { 0, 0, 0 };
    private int[] previousNumber = { 3, 3, 3 };
    /// <summary>
    /// Items recycled per reel since the last sleep. These counts drive the staggered reel starts
    /// and the minimum number of steps before stopping.
    /// </summary>
    private int[] reelRotateCount = { 0, 0, 0 };
    /// <summary>
    /// Target centre symbol for each reel in the current spin, written by StartSlot.
    /// </summary>
    private int[] number = { 0, 0, 0 };

    /// <summary>
    /// canRotateReel marks which reels are moving. isSpeedDown marks a reel that has slowed to
    /// minimum speed and may stop when its target reaches the centre.
    /// </summary>
    private bool[] canRotateReel = { false, false, false };
    private bool[] isSpeedDown = { false, false, false };

    private float[] rotateSpeed = { 0.0f, 0.0f, 0.0f };

    /// <summary>
    /// Required by Update before it starts toStepUp.
    /// </summary>
    private bool canStepUp = true;

    /// <summary>
    /// Unity runs this as a coroutine. initSlot comes first because everything after it touches the
    /// reels. canSlotStart is set only at the end, so no spin begins during the intro messages,
    /// which can last 6.5 s (2.5 + 4).
    /// </summary>
    private IEnumerator Start()
    {
        initSlot();
        AudioManager.Instance.loadBGM(AudioManager.AUDIO_SCENE.MAIN);

        // Entering PremiumMode: the total is zeroed only when the mode was not already
        // PremiumMode, so a resumed session keeps its count.
        if (isPMStart)
        {
            isPMStart = false;
            AudioManager.Instance.PlayBGM("PM_BGM", 0.9f);

            FCController.resetPMPocketState();

            if (slotMode != SlotMode.PremiumMode)
            {
                FCController.resetPMPocketState();
                changeSlotMode(SlotMode.PremiumMode);
                pmTotalMedals = 0;
            }

            // The total label is shown and redrawn from the static pmTotalMedals.
            label_pmtotal.SetActive(true);
            text_pmtotal.gameObject.SetActive(true);
            reloadPMTotal();

            yield return new WaitForSeconds(2.5f);
            SingletonMonoBehaviour<MessageManager>.Instance.showText("PREMIUM MODE！", 4.0f);
            yield return new WaitForSeconds(4.0f);
        }
        else if (isPMFinish)
        {
            // Leaving PremiumMode. The total is copied into a local first because it is cleared
            // before the final message shows it.
            isPMFinish = false;
            slotMode = SlotMode.Normal;

            //Analytics Start--------------------------------------------------
            int total = pmTotalMedals;
            // Sends the finished session's total as a Unity Analytics custom event.
            Dictionary<string, object> eventData = new Dictionary<string, object>();
            eventData.Add("TOTAL", total);
            Analytics.CustomEvent("PM_RESULT", eventData);
            //Analytics End----------------------------------------------------

            //write save start-------------------------------------------------
            int topPM = SaveData.GetInt("SAVE_RECORD_TOP_PM_MEDALS", 0);
            // The stored best is updated only when this session's total is higher than it.
            if (topPM < total)
            {
                SaveData.SetInt("SAVE_RECORD_TOP_PM_MEDALS", total);
                SaveData.Save();
            }
            //write save end---------------------------------------------------

            pmTotalMedals = 0;
            label_pmtotal.SetActive(false);
            text_pmtotal.gameObject.SetActive(false);

            yield return new WaitForSeconds(2.5f);
            SingletonMonoBehaviour<MessageManager>.Instance.showText("PREMIUM MODE\nTOTAL\n" + total + " WIN", 4.0f);
            yield return new WaitForSeconds(4.0f);
        }
        else if (slotMode == SlotMode.PremiumMode)
        {
            // Returning to a level already in PremiumMode with neither flag set. The PremiumMode
            // BGM is not started in Jp game mode.
            if (GameController.gameMode != GameController.GameMode.Jp)
            {
                AudioManager.Instance.PlayBGM("PM_BGM", 0.9f);
            }

            label_pmtotal.SetActive(true);
            text_pmtotal.gameObject.SetActive(true);
            reloadPMTotal();
        }

        // Syncs the Kakuhen label with the static mode, which may have been set during an earlier
        // visit to this level.
        if (slotMode == SlotMode.Kakuhen)
        {
            this.text_kakuhen.gameObject.SetActive(true);
        }
        else
        {
            this.text_kakuhen.gameObject.SetActive(false);
        }

        //ballProb
        changeYakuBallProb();

        // isSlotRunning is static and must be cleared here, because the slotHit branches that load
        // another level never run sleep.
        canSlotStart = true;
        isSlotRunning = false;

        this.canStepUp = true;
    }

    /// <summary>
    /// Builds five sprite items per reel, stacked from -2 to +2 item spacings around the centre.
    /// Item j shows symbol j+1, which matches the initial reelNumber row.
    /// </summary>
    private void initSlot()
    {
        for (int i = 0; i < 3; i++)
        {
            reel[i] = transform.FindChild("Reel" + (i + 1)).gameObject;
        }
        // Items are positioned in the reel's local space, so offsets are divided by the reel's own
        // y scale (relative to scale) to keep the visible spacing equal to scaleY.
        reelY = reel[0].transform.localScale.y / scale;

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                reelSprite[i, j] = new GameObject("SlotItem" + j);
                reelSpriteTransform[i, j] = reelSprite[i, j].transform;

                reelSpriteTransform[i, j].parent = reel[i].transform;

                spriteRendererArray[i, j] = reelSprite[i, j].AddComponent<SpriteRenderer>();
                changeReelSprite(i, j, j);

                // The scale factors are measured once from the first sprite's bounds and reused
                // for all 15 items.
                if (i == 0 && j == 0)
                {
                    SpriteRenderer spriteRenderer = reelSprite[i, j].GetComponent<SpriteRenderer>();
                    scaleX = itemWidth / spriteRenderer.bounds.size.x;
                    scaleY = itemHeight / spriteRenderer.bounds.size.y;
                }
                reelSpriteTransform[i, j].localScale = new Vector3(scaleX, scaleY, 1);
                // For example, j = 0 is placed at -2 spacings, j = 2 at the centre, and j = 4 at
                // +2.
                reelSpriteTransform[i, j].localPosition = new Vector3(0, scaleY * (j - 2) / reelY, 0);
            }
        }

        // One spacing below the lowest resting slot. When a reel's bottom item reaches this point,
        // Update moves it to the top.
        transPointY = -(scaleY * 3 / reelY);
    }

    /// <summary>
    /// index is the symbol minus one. The reelY parameter is the item index within the reel and
    /// hides the field of the same name inside this method.
    /// </summary>
    private void changeReelSprite(int reelX, int reelY, int index)
    {
        if (slotMode == SlotMode.PremiumMode)
        {
            if (index <= 8)
            {
                // In PremiumMode a digit's colour follows FCController's pocket state for that
                // digit (index + 1): red when the state is 0, blue otherwise.
                if (FCController.getPMPocketState(index + 1) == 0)
                { //redmini
                    spriteRendererArray[reelX, reelY].sprite = spriteImageList_num_r[index];
                }
                else
                { //bluemini
                    spriteRendererArray[reelX, reelY].sprite = spriteImageList_num_b[index];
                }
            }
            else
            {
                // Indexes 9 to 11 are symbols 10 to 12, mapped onto the first three special
                // sprites.
                spriteRendererArray[reelX, reelY].sprite = spriteImageList_sp_pm[index - 9];
            }
        }
        else {
            if (index <= 8)
            {
                // An even index is an odd digit. Index 6 (digit 7) uses the gold sprite instead of
                // the red one.
                if (index % 2 == 0)
                { //redmini
                    if (index == 6)
                    { //7
                        spriteRendererArray[reelX, reelY].sprite = sprite_num_7_gold;
                    }
                    else
                    {
                        spriteRendererArray[reelX, reelY].sprite = spriteImageList_num_r[index];
                    }
                }
                else
                { //bluemini
                    spriteRendererArray[reelX, reelY].sprite = spriteImageList_num_b[index];
                }
            }
            else
            {
                spriteRendererArray[reelX, reelY].sprite = spriteImageList_sp[index - 9];
            }
        }
    }

    public static bool getSlotRunning()
    {
        return isSlotRunning;
    }

    /// <summary>
    /// Started every frame by Update, but the guard lets only one instance run. After 0.35 s it
    /// rechecks every start condition and, if they hold, commits a spin and fills number[] with the
    /// targets.
    /// </summary>
    private IEnumerator StartSlot()
    {
        if (this.isStartSlotRunning)
        {
            yield break;
        }

        this.isStartSlotRunning = true;

        yield return new WaitForSeconds(0.35f);

        // Needs a stock, no step-up in progress, no running spin, the previous spin fully stopped,
        // the intro finished, and GameController's permission.
        if (slotStockManager.getCount() > 0 && (!ballStepRunning) && (!isSlotRunning) && isSlotEnd && canSlotStart && GameController.getCanSlotRunning())
        {
            isSlotRunning = true;
            this.isSlotEnd = false;

            // Only reel 0 starts now; Update enables reels 1 and 2 after the reel before each has
            // recycled two items.
            canRotateReel[0] = true;
            setRotateSpeed(3, 1);

            // Consumes one stock for this spin.
            int slotPoint = slotStockManager.Pop();

            /*-*-*-*-*- PM -*-*-*-*-*/
            if (slotMode == SlotMode.PremiumMode)
            {
                SlotYakuPM yaku = getYakuPM();
                if (yaku == SlotYakuPM.Medal)
                {
                    // Medal shows a triple 12, which slotHit pays as pm_medalWin.
                    number[0] = slotLength;
                    number[1] = slotLength;
                    number[2] = slotLength;
                }
                else if (yaku == SlotYakuPM.Num)
                {
                    // Range(1,10) yields 1 to 9, so any digit can come up as a triple.
                    int digit = UnityEngine.Random.Range(1, 10);
                    number[0] = digit;
                    number[1] = digit;
                    number[2] = digit;
                }
                else if (yaku == SlotYakuPM.Ball)
                {
                    number[0] = 10;
                    number[1] = 10;
                    number[2] = 10;
                }
                else if (yaku == SlotYakuPM.Direct) {
                    number[0] = 11;
                    number[1] = 11;
                    number[2] = 11;
                }
                else if (MyRandom.RandomBool(25))
                {
                    number[0] = UnityEngine.Random.Range(1, 13);
                    number[2] = number[0];
                    if (number[0] == slotLength)
                    {
                        if (MyRandom.RandomBool()) {
                            number[1] = 11;
                        }
                        else {
                            number[1] = 1;
                        }
                    }
                    else if (number[0] == 1)
                    {
                        if (MyRandom.RandomBool())
                        {
                            number[1] = 2;
                        }
                        else {
                            number[1] = slotLength;
                        }
                    }
                    else {
                        if (MyRandom.RandomBool())
                        {
                            number[1] = number[0] + 1;
                        }
                        else {
                            number[1] = number[0] - 1;
                        }
                    }
                }
                else {
                    // Three independent draws from 1 to 12. They can match by chance, and Update
                    // pays any triple on the centre line.
                    number[0] = UnityEngine.Random.Range(1, 13);
                    number[1] = UnityEngine.Random.Range(1, 13);
                    number[2] = UnityEngine.Random.Range(1, 13);
                }
            }

            /*-*-*-*-*- normal -*-*-*-*-*/
            else
            {
                SlotYaku yaku = getYaku();
                if (yaku == SlotYaku.Even)
                {
                    // Range(0,4) gives 0 to 3, one of the four entries of evenNum.
                    int index = UnityEngine.Random.Range(0, 4);
                    number[0] = evenNum[index];
                    number[1] = evenNum[index];
                    number[2] = evenNum[index];
                }
                else if (yaku == SlotYaku.Odd)
                {
                    int index = UnityEngine.Random.Range(0, 4);
                    number[0] = oddNum[index];
                    number[1] = oddNum[index];
                    number[2] = oddNum[index];
                }
                else if (yaku == SlotYaku.Seven)
                {
                    number[0] = 7;
                    number[1] = 7;
                    number[2] = 7;
                }
                else if (yaku == SlotYaku.Ball)
                {
                    number[0] = 10;
                    number[1] = 10;
                    number[2] = 10;
                }
                else if (yaku == SlotYaku.Direct) {
                    number[0] = 11;
                    number[1] = 11;
                    number[2] = 11;
                }
                else if (yaku == SlotYaku.Lucky) {
                    number[0] = slotLength;
                    number[1] = slotLength;
                    number[2] = slotLength;
                }
                else if (MyRandom.RandomBool(15))
                {
                    number[0] = UnityEngine.Random.Range(1, 13);
                    number[2] = number[0];
                    if (number[0] == slotLength)
                    {
                        if (MyRandom.RandomBool())
                        {
                            number[1] = 11;
                        }
                        else {
                            number[1] = 1;
                        }
                    }
                    else if (number[0] == 1)
                    {
                        if (MyRandom.RandomBool())
                        {
                            number[1] = 2;
                        }
                        else {
                            number[1] = slotLength;
                        }
                    }
                    else {
                        if (MyRandom.RandomBool())
                        {
                            number[1] = number[0] + 1;
                        }
                        else {
                            number[1] = number[0] - 1;
                        }
                    }
                }
                else {
                    number[0] = UnityEngine.Random.Range(1, 13);
                    number[1] = UnityEngine.Random.Range(1, 13);
                    number[2] = UnityEngine.Random.Range(1, 13);
                }

                // Set only on this normal branch, so PremiumMode spins never use the reach
                // sequence. Winning triples and near misses both satisfy this test.
                if (number[0] == number[2])
                {
                    slotState = SlotState.Reach1;
                }

                if (slotStartBgmFlag)
                {
                    AudioManager.Instance.PlaySBGM("boot", 0.9f);
                    slotStartBgmFlag = false;
                }
                else
                {
                    AudioManager.Instance.PlaySBGM("jin8", 0.9f);
                    slotStartBgmFlag = true;
                }
            }
        }
        // Cleared whether or not a spin started, so the coroutine Update starts in a later frame
        // can check again.
        this.isStartSlotRunning = false;
    }



    /// <summary>
    /// Begins when reel 2 stops during Reach1. It sets isFinishReachText 2.6 s later (0.95 + 1.65),
    /// which is when the middle reel may start slowing.
    /// </summary>
    private IEnumerator showReach(float duration)
    {
        AudioManager.Instance.stopSBGM(2.00f);
        yield return new WaitForSeconds(0.95f);
        AudioManager.Instance.PlaySBGM("hit", 0.9f);
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            SingletonMonoBehaviour<MessageManager>.Instance.showText("リーチ！", 1.65f);
        }
        else
        {
            SingletonMonoBehaviour<MessageManager>.Instance.showText("One more to go! ", 1.65f);
        }
        yield return new WaitForSeconds(1.65f);
        isFinishReachText = true;
    }

    /// <summary>
    /// Blocks spins with ballStepRunning, records one step in ballStepManager, and after 2 s either
    /// loads the FC level once three steps are reached or hands control back to the slot.
    /// </summary>
    private IEnumerator toStepUp()
    {
        if (this.isToStepUpRunning)
        {
            yield break;
        }

        this.isToStepUpRunning = true;
        this.ballStepRunning = true;

        yield return new WaitForSeconds(0.3f);

        GameController.setCanSlotRunning(false);

        // Pops a value and pushes the same value back.
        int type = ballStepManager.Pop();

        SingletonMonoBehaviour<MessageManager>.Instance.showText("BALL STEP UP!", 2.0f);
        ballStepManager.Push(type);

        yield return new WaitForSeconds(2f);

        // On this path the guard flags stay set; the coroutine ends by saving and loading the FC
        // level.
        if (ballStepManager.Count() >= 3)
        {
            GameController.setOdds(ballStepManager.getOdds());
            SingletonMonoBehaviour<MessageManager>.Instance.showLogo(this.texture_fc, 540, 360, 1.0f, 3.0f);
            yield return new WaitForSeconds(0.9f);
            AudioManager.Instance.PlaySE("shakin", 0.0f);
            ballStepManager.Reset();
            yield return new WaitForSeconds(1.5f);
            SaveManager.Instance.saveAll();
            FadeManager.Instance.LoadLevel("FC", 1.0f);
        }
        else
        {
            // Restores spin permission and releases both flags so Update can start StartSlot or
            // another step-up.
            GameController.setCanSlotRunning(true);
            this.ballStepRunning = false;
            this.isToStepUpRunning = false;
        }
    }



    /// <summary>
    /// The step-up branch needs no running spin and GameController.GameMode.Normal. Otherwise
    /// StartSlot is started, and its own guard and conditions decide whether anything happens.
    /// </summary>
    void Update()
    {
        if (ballStepManager.getBallStockCount() > 0 && GameController.getCanSlotRunning() && canStepUp && !isSlotRunning && GameController.gameMode == GameController.GameMode.Normal)
        {
            StartCoroutine(toStepUp());
        }
        else {
            StartCoroutine(StartSlot());
        }

        /*-*-*-*-*- 回転開始時のcanRotateを直列化 -*-*-*-*-*/
        if (canRotateReel[0] && isSlotRunning)
        {
            // Staggered start: reel 1 begins after reel 0 has recycled two items, and reel 2 after
            // reel 1 has done the same.
            if (!canRotateReel[1])
            {
                if (reelRotateCount[0] > 1)
                {
                    canRotateReel[1] = true;
                }
            }
            else if (canRotateReel[1] && !canRotateReel[2])
            {
                if (reelRotateCount[1] > 1)
                {
                    canRotateReel[2] = true;
                }
            }
        }

        /*-*-*-*-*- リール回転 -*-*-*-*-*/
        if (isSlotRunning && !isSlotEnd)
        {
            // Moves each enabled reel's five items down by speed times frame time. When the bottom
            // item would pass transPointY, that item is recycled to the top.
            for (int i = 0; i < 3; i++)
            {
                if (canRotateReel[i])
                {
                    float heightToMove = -Time.deltaTime * rotateSpeed[i];

                    /*-*-*-*-*- 移動量 -*-*-*-*-*/
                    if (reelSpriteTransform[i, bottomItemNum[i]].localPosition.y + heightToMove <= transPointY)
                    {
                        // The step is clamped so the bottom item lands exactly on transPointY,
                        // which keeps the recycling position the same whatever the frame time.
                        heightToMove = transPointY - reelSpriteTransform[i, bottomItemNum[i]].localPosition.y;
                        for (int j = 0; j < 5; j++)
                        {
                            reelSpriteTransform[i, j].Translate(0, heightToMove, 0);
                        }

                        /*-*-*-*-*- 数字情報更新 -*-*-*-*-*/
                        reelNumber[i, 0] = reelNumber[i, 1];
                        // The window shifts down one slot and the new top symbol is one above the
                        // old top, wrapping 12 to 1. For example, {8,9,10,11,12} becomes
                        // {9,10,11,12,1}.
                        reelNumber[i, 1] = reelNumber[i, 2];
                        reelNumber[i, 2] = reelNumber[i, 3];
                        reelNumber[i, 3] = reelNumber[i, 4];
                        if (reelNumber[i, 4] == slotLength)
                        {
                            reelNumber[i, 4] = 1;
                        }
                        else
                        {
                            reelNumber[i, 4]++;
                        }
                        reelRotateCount[i]++;

                        /*-*-*-*-*- 数字画像更新 -*-*-*-*-*/
                        changeReelSprite(i, bottomItemNum[i], reelNumber[i, 4] - 1);

                        /*-*-*-*-*- 描画位置更新 -*-*-*-*-*/
                        Vector3 topPos = reelSpriteTransform[i, topItemNum[i]].localPosition;
                        // The recycled item is placed one spacing above the current top item, and
                        // it becomes the new top.
                        reelSpriteTransform[i, bottomItemNum[i]].localPosition = new Vector3(topPos.x, topPos.y + scaleY / reelY, topPos.z);
                        topItemNum[i] = bottomItemNum[i];

                        /*-*-*-*-*- 次に回転するアイテムの格納 -*-*-*-*-*/
                        if (bottomItemNum[i] == 4)
                        {
                            // The bottom index wraps from 4 to 0 because the five items are reused
                            // in a ring.
                            bottomItemNum[i] = 0;
                        }
                        else
                        {
                            bottomItemNum[i]++;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            reelSpriteTransform[i, j].Translate(0, heightToMove, 0);
                        }
                    }
                }
            }
        }

        /*-*-*-*-*- 減速開始・停止処理 -*-*-*-*-*/
        if (!isSlotEnd)
        {
            // -*-*-*-*- 通常時停止とリーチ1 -*-*-*-*-
            if (slotMode == SlotMode.Normal || slotMode == SlotMode.Kakuhen)
            {
                // Once reel 2 has made 15 steps, each reel in turn (0, then 2, then 1) goes to
                // half speed when its target enters slot 4, to minimum speed when it enters slot
                // 3, and stops and snaps when it reaches the centre. For example, with speedMax 1,
                // speedMin 0.1 and scale 1 the speeds are 0.55 and then 0.1.
                if (slotState == SlotState.Normal)
                {
                    if (reelRotateCount[2] >= 15)
                    {
                        if (canRotateReel[0] && canRotateReel[1] && canRotateReel[2])
                        {
                            if (reelNumber[0, 2] == number[0] && isSpeedDown[0])
                            {
                                canRotateReel[0] = false;
                                isSpeedDown[0] = false;
                                setCorrectPos(0);
                                AudioManager.Instance.PlaySE("SlotStop", 0.0f);
                            }
                            else if (reelNumber[0, 3] == number[0])
                            {
                                setRotateSpeed(0, 0);
                                isSpeedDown[0] = true;
                            }
                            else if (reelNumber[0, 4] == number[0])
                            {
                                setRotateSpeed(0, 0.5f);
                            }
                        }
                        // Reel 2 is handled only after reel 0 has stopped and while reel 1 is
                        // still moving.
                        if (!canRotateReel[0] && canRotateReel[1] && canRotateReel[2])
                        {
                            if (reelNumber[2, 2] == number[2] && isSpeedDown[2])
                            {
                                canRotateReel[2] = false;
                                isSpeedDown[2] = false;
                                setCorrectPos(2);
                                AudioManager.Instance.PlaySE("SlotStop", 0.0f);
                            }
                            else if (reelNumber[2, 3] == number[2])
                            {
                                setRotateSpeed(2, 0);
                                isSpeedDown[2] = true;
                            }
                            else if (reelNumber[2, 4] == number[2])
                            {
                                setRotateSpeed(2, 0.5f);
                            }
                        }
                        // The middle reel stops last.
                        if (!canRotateReel[0] && canRotateReel[1] && !canRotateReel[2])
                        {
                            if (reelNumber[1, 2] == number[1] && isSpeedDown[1])
                            {
                                canRotateReel[1] = false;
                                isSpeedDown[1] = false;
                                setCorrectPos(1);
                                AudioManager.Instance.PlaySE("SlotStop", 0.0f);
                            }
                            else if (reelNumber[1, 3] == number[1])
                            {
                                setRotateSpeed(1, 0);
                                isSpeedDown[1] = true;
                            }
                            else if (reelNumber[1, 4] == number[1])
                            {
                                setRotateSpeed(1, 0.5f);
                            }
                        }
                        // All three reels at rest ends the spin; the result check below runs in
                        // this same frame.
                        if (!canRotateReel[0] && !canRotateReel[1] && !canRotateReel[2])
                        {
                            isSlotEnd = true;
                        }
                    }

                }
                else if (slotState == SlotState.Reach1)
                {
                    // Reach sequence: reels 0 and 2 stop the same way as in Normal, but their
                    // isSpeedDown flags stay set until all three reels have stopped.
                    if (reelRotateCount[2] >= 15)
                    {
                        if (canRotateReel[0] && canRotateReel[1] && canRotateReel[2])
                        {
                            if (reelNumber[0, 2] == number[0] && isSpeedDown[0])
                            {
                                canRotateReel[0] = false;
                                setCorrectPos(0);
                                AudioManager.Instance.PlaySE("SlotStop", 0.0f);
                            }
                            else if (reelNumber[0, 3] == number[0])
                            {
                                setRotateSpeed(0, 0);
                                isSpeedDown[0] = true;
                            }
                            else if (reelNumber[0, 4] == number[0])
                            {
                                setRotateSpeed(0, 0.5f);
                            }
                        }
                        if (!canRotateReel[0] && canRotateReel[1] && canRotateReel[2])
                        {
                            if (reelNumber[2, 2] == number[2] && isSpeedDown[2])
                            {
                                canRotateReel[2] = false;
                                setCorrectPos(2);
                                AudioManager.Instance.PlaySE("SlotStop", 0.0f);
                                // The reach message starts when the second matching reel stops.
                                StartCoroutine(showReach(0.4f));
                            }
                            else if (reelNumber[2, 3] == number[2])
                            {
                                setRotateSpeed(2, 0f);
                                isSpeedDown[2] = true;
                            }
                            else if (reelNumber[2, 4] == number[2])
                            {
                                setRotateSpeed(2, 0.5f);
                            }
                        }
                        if (!canRotateReel[0] && canRotateReel[1] && !canRotateReel[2])
                        {
                            // reelRotateCount[1] > 0 requires at least one more step after slowing
                            // before the middle reel may stop.
                            if (this.reelNumber[1, 2] == this.number[1] && isSpeedDown[1] && this.reelRotateCount[1] > 0)
                            {
                                this.canRotateReel[1] = false;
                                setCorrectPos(1);
                                AudioManager.Instance.PlaySE("SlotStop", 0.0f);
                            }
                            else if (this.reelNumber[1, 0] == this.number[0] && this.isFinishReachText)
                            {
                                // The middle reel keeps its full speed until the reach text is
                                // done and its bottom slot shows reel 0's target. Then it drops to
                                // minimum speed and its step count restarts from zero.
                                this.setRotateSpeed(1, 0f);
                                this.isSpeedDown[1] = true;
                                this.isFinishReachText = false;
                                this.reelRotateCount[1] = 0;
                            }
                        }
                        if (!canRotateReel[0] && !canRotateReel[1] && !canRotateReel[2])
                        {
                            // The reach stops above do not clear these flags individually, so they
                            // are all cleared here before the spin ends.
                            isSpeedDown[0] = false;
                            isSpeedDown[1] = false;
                            isSpeedDown[2] = false;
                            isSlotEnd = true;
                        }
                    }
                }
                // -*-*-*-*- PM -*-*-*-*-
            }
            else if (reelRotateCount[2] >= 10)
            {
                // PremiumMode sequence: it begins after 10 steps of reel 2, and the minimum speed
                // factor is 0.05 instead of 0.
                if (canRotateReel[0] && canRotateReel[1] && canRotateReel[2])
                {
                    if (reelNumber[0, 2] == number[0] && isSpeedDown[0])
                    {
                        canRotateReel[0] = false;
                        isSpeedDown[0] = false;
                        setCorrectPos(0);
                        AudioManager.Instance.PlaySE("SlotStop", 0.0f);
                    }
                    else if (reelNumber[0, 3] == number[0])
                    {
                        setRotateSpeed(0, 0.05f);
                        isSpeedDown[0] = true;
                    }
                    else if (reelNumber[0, 4] == number[0])
                    {
                        setRotateSpeed(0, 0.5f);
                    }
                }
                if (!canRotateReel[0] && canRotateReel[1] && canRotateReel[2])
                {
                    if (reelNumber[2, 2] == number[2] && isSpeedDown[2])
                    {
                        canRotateReel[2] = false;
                        isSpeedDown[2] = false;
                        setCorrectPos(2);
                        AudioManager.Instance.PlaySE("SlotStop", 0.0f);
                    }
                    else if (reelNumber[2, 3] == number[2])
                    {
                        setRotateSpeed(2, 0.05f);
                        isSpeedDown[2] = true;
                    }
                    else if (reelNumber[2, 4] == number[2])
                    {
                        setRotateSpeed(2, 0.5f);
                    }
                }
                if (!canRotateReel[0] && canRotateReel[1] && !canRotateReel[2])
                {
                    if (reelNumber[1, 2] == number[1] && isSpeedDown[1])
                    {
                        canRotateReel[1] = false;
                        isSpeedDown[1] = false;
                        setCorrectPos(1);
                        AudioManager.Instance.PlaySE("SlotStop", 0.0f);
                    }
                    else if (reelNumber[1, 3] == number[1])
                    {
                        setRotateSpeed(1, 0.05f);
                        isSpeedDown[1] = true;
                    }
                    else if (reelNumber[1, 4] == number[1])
                    {
                        setRotateSpeed(1, 0.5f);
                    }
                }
                if (!canRotateReel[0] && !canRotateReel[1] && !canRotateReel[2])
                {
                    isSlotEnd = true;
                }
            }

            // Runs only in the frame where isSlotEnd has just become true, because the enclosing
            // block requires it to be false on entry. That frame starts slotHit or sleep exactly
            // once.
            if (isSlotRunning && isSlotEnd)
            {
                // A win is three equal centre symbols, whatever outcome StartSlot chose.
                if (reelNumber[0, 2] == reelNumber[1, 2] && reelNumber[1, 2] == reelNumber[2, 2])
                {
                    if (slotMode == SlotMode.PremiumMode)
                    {
                        // The delay before the payout is 1.0 s in PremiumMode and 2.2 s otherwise.
                        StartCoroutine(slotHit(1.0f));
                    }
                    else
                    {
                        StartCoroutine(slotHit(2.2f));
                    }
                }
                else {
                    StartCoroutine(sleep(2.0f));
                }
            }
        }
    }

    /// <summary>
    /// Re-lays the reel from its bottom item upward at -2 to +2 spacings, removing any drift left
    /// from the last partial step. For example, with bottomItemNum 3 the items 3, 4, 0, 1, 2 go to
    /// -2, -1, 0, 1, 2.
    /// </summary>
    private void setCorrectPos(int i)
    {
        for (int j = 0; j < 5; j++)
        {
            int itemNum = bottomItemNum[i] + j;
            if (itemNum >= 5)
            {
                itemNum -= 5;
            }
            reelSpriteTransform[i, itemNum].localPosition = new Vector3(0, scaleY * (j - 2) / reelY, 0);
        }
    }

    /// <summary>
    /// Ends a spin: it records the centre symbols, resets the step counts, waits, then returns
    /// slotState to Normal and clears isSlotRunning so StartSlot can begin the next spin.
    /// </summary>
    private IEnumerator sleep(float time)
    {
        if (this.isSleepRunning)
        {
            yield break;
        }

        this.isSleepRunning = true;

        previousNumber[0] = reelNumber[0, 2];
        previousNumber[1] = reelNumber[1, 2];
        previousNumber[2] = reelNumber[2, 2];

        // The counts must start from zero for the next spin's staggered start and its minimum
        // steps before stopping.
        reelRotateCount[0] = 0;
        reelRotateCount[1] = 0;
        reelRotateCount[2] = 0;

        yield return new WaitForSeconds(time);
        slotState = SlotState.Normal;
        isSlotRunning = false;

        this.isSleepRunning = false;
    }

    /// <summary>
    /// Maps a 0 to 1 factor onto speedMin to speedMax, then multiplies by scale. For example,
    /// speedMax 1, speedMin 0.1, scale 2 and speed 0.5 give (0.9 * 0.5 + 0.1) * 2 = 1.1. A factor
    /// of 1 or more gives speedMax * scale.
    /// </summary>
    private void setRotateSpeed(int pos, float speed)
    {
        float realSpeed = 0;
        if (speed >= 1)
        {
            realSpeed = speedMax * scale;
        }
        else {
            realSpeed = ((speedMax - speedMin) * speed + speedMin) * scale;
        }

        // pos 3 sets all three reels; any value other than 0 to 3 is ignored.
        if (pos == 3)
        {
            rotateSpeed[0] = realSpeed;
            rotateSpeed[1] = realSpeed;
            rotateSpeed[2] = realSpeed;
        }
        else if (pos == 0 || pos == 1 || pos == 2)
        {
            rotateSpeed[pos] = realSpeed;
        }
    }

    /// <summary>
    /// Sets speed to exactly zero, unlike setRotateSpeed(pos, 0), which leaves the reel moving at
    /// speedMin * scale.
    /// </summary>
    private void setRotateSpeedZero(int pos)
    {
        if (pos == 3)
        {
            rotateSpeed[0] = 0;
            rotateSpeed[1] = 0;
            rotateSpeed[2] = 0;
        }
        else if (pos == 0 || pos == 1 || pos == 2)
        {
            rotateSpeed[pos] = 0;
        }
    }

    /// <summary>
    /// Reads the result from reel 1's centre slot, since a hit means all three centres are equal.
    /// Each branch either ends with sleep or saves and loads another level.
    /// </summary>
    private IEnumerator slotHit(float time)
    {
        if (isSlotHitRunning)
        {
            yield break;
        }

        this.isSlotHitRunning = true;

        yield return new WaitForSeconds(time);

        //PM
        if (slotMode == SlotMode.PremiumMode)
        {
            // PremiumMode digits 1 to 9 pay pm_numWin and add it to the session total.
            if (reelNumber[1, 2] >= 1 && reelNumber[1, 2] <= 9)
            {
                SingletonMonoBehaviour<MessageManager>.Instance.showText(pm_numWin + "WIN!", 2.0f);
                yield return new WaitForSeconds(2.0f);
                GameController.medal_win += pm_numWin;
                addPMTotalWin(pm_numWin);



                //ランプがつく場合
                if (FCController.getPMPocketState(reelNumber[1, 2]) != 0)
                {
                    // When the digit's pocket state is not 0, the state is reset to 0 and the
                    // digit's centre sprite is redrawn on all three reels, so it turns red.
                    yield return new WaitForSeconds(2.3f);
                    FCController.setPMPocketState(reelNumber[1, 2], 0);
                    for (int j = 0; j < 3; j++)
                    {
                        // The centre item is bottomItemNum + 2, wrapped into 0 to 4. For example,
                        // bottom 3 gives 0, bottom 4 gives 1, and bottom 1 gives 3.
                        int itemNum = bottomItemNum[j];
                        if (bottomItemNum[j] > 2)
                        {
                            itemNum -= 3;
                        }
                        else
                        {
                            itemNum += 2;
                        }
                        changeReelSprite(j, itemNum, reelNumber[1, 2] - 1);
                    }
                    if (Application.systemLanguage == SystemLanguage.Japanese)
                    {
                        SingletonMonoBehaviour<MessageManager>.Instance.showText(reelNumber[1, 2] + ": 終了 → 継続 !", 2.5f);
                    }
                    else {
                        SingletonMonoBehaviour<MessageManager>.Instance.showText(reelNumber[1, 2] + ": END → CONTINUE !", 2.5f, true, 48);
                    }                    
                    yield return new WaitForSeconds(1.0f);
                }

                // The 2.5 s rest lets the message finish before the next spin can begin.
                StartCoroutine(sleep(2.5f));
            }
            else if (reelNumber[1, 2] == 10)
            { //ball獲得演出
                // Symbol 10 adds one ball to GameController.ball.
                SingletonMonoBehaviour<MessageManager>.Instance.showText("BALL GET!", 2.0f);
                yield return new WaitForSeconds(2.0f);
                GameController.ball++;
                StartCoroutine(sleep(3.0f));
            }
            else if (reelNumber[1, 2] == 11)
            { //ボナンザチャレンジ
                SingletonMonoBehaviour<MessageManager>.Instance.showLogo(this.texture_fc, 540, 360, 1.0f, 3.0f);
                yield return new WaitForSeconds(0.9f);
                AudioManager.Instance.PlaySBGM("shakin", 0.9f);
                yield return new WaitForSeconds(2.0f);

                // isDirect is set before saving so the FC level can read it after the load.
                GameController.isDirect = true;

                SaveManager.Instance.saveAll();
                FadeManager.Instance.LoadLevel("FC", 1.0f);
            }
            else if (reelNumber[1, 2] == slotLength)
            { //medalPM
                // Symbol 12 in PremiumMode pays pm_medalWin.
                SingletonMonoBehaviour<MessageManager>.Instance.showText(pm_medalWin + "WIN!", 2.0f);
                yield return new WaitForSeconds(2.0f);
                GameController.medal_win += pm_medalWin;
                addPMTotalWin(pm_medalWin);
                StartCoroutine(sleep(1.0f));
            }
            // Normal
        }
        else if (reelNumber[1, 2] == 2 || reelNumber[1, 2] == 4 || reelNumber[1, 2] == 6 || reelNumber[1, 2] == 8)
        { //偶
            // Even digits pay evenWin, add one bonus step, and return Kakuhen to Normal.
            AudioManager.Instance.PlaySBGM("sharan", 0.9f);
            SingletonMonoBehaviour<MessageManager>.Instance.showText(evenWin + "WIN!", 2.0f);
            GameController.medal_win += evenWin;
            yield return new WaitForSeconds(3.0f);
            SingletonMonoBehaviour<MessageManager>.Instance.showText("BONUS STEP UP!", 3.0f);
            yield return new WaitForSeconds(2f);
            slotStepManager.slotStepPlus();
            changeSlotMode(SlotMode.Normal);

            // Seven or more steps reset the step counter and load the BC level instead of resting.
            if (slotStepManager.Count() >= 7)
            {
                yield return new WaitForSeconds(2f);
                SingletonMonoBehaviour<MessageManager>.Instance.showText("BONUS STEP MAX!", 2.0f);
                yield return new WaitForSeconds(2f);
                SingletonMonoBehaviour<MessageManager>.Instance.showLogo(this.texture_bc, 540, 360, 1.0f, 3.0f);
                yield return new WaitForSeconds(0.9f);
                AudioManager.Instance.PlaySBGM("shakin", 0.9f);
                yield return new WaitForSeconds(2.0f);
                slotStepManager.resetSlotStep();
                SaveManager.Instance.saveAll();
                FadeManager.Instance.LoadLevel("BC", 1.0f);
            }
            else
            {
                StartCoroutine(sleep(5.0f));
            }
        }
        else if (reelNumber[1, 2] == 1 || reelNumber[1, 2] == 3 || reelNumber[1, 2] == 5 || reelNumber[1, 2] == 9)
        { //奇
            // Odd digits other than 7 pay oddWin and switch to Kakuhen, which uses the
            // yakuProb_kakuhen table.
            AudioManager.Instance.PlaySBGM("sharan", 0.9f);
            SingletonMonoBehaviour<MessageManager>.Instance.showText(oddWin + "WIN!", 2.0f);
            yield return new WaitForSeconds(2.0f);
            GameController.medal_win += oddWin;
            changeSlotMode(SlotMode.Kakuhen);
            StartCoroutine(sleep(5.0f));
        }
        else if (reelNumber[1, 2] == 7)
        { //７
            // A triple 7 sets isDirect, saves and loads the JPC level.
            SingletonMonoBehaviour<MessageManager>.Instance.showLogo(this.texture_jpc, 540, 360, 1.0f, 3.0f);
            yield return new WaitForSeconds(0.9f);
            AudioManager.Instance.PlaySE("den", 0.0f);
            yield return new WaitForSeconds(2.0f);

            GameController.isDirect = true;

            SaveManager.Instance.saveAll();
            FadeManager.Instance.LoadLevel("JPC", 1.0f);
        }
        else if (reelNumber[1, 2] == 10)
        { //ball獲得演出
            AudioManager.Instance.PlaySBGM("sharan", 0.9f);
            SingletonMonoBehaviour<MessageManager>.Instance.showText("BALL GET!", 2.0f);
            yield return new WaitForSeconds(2.0f);
            GameController.ball++;
            StartCoroutine(sleep(3.0f));
        }
        else if (reelNumber[1, 2] == 11)
        { //ボナンザチャレンジ
            SingletonMonoBehaviour<MessageManager>.Instance.showLogo(this.texture_fc, 540, 360, 1.0f, 3.0f);
            yield return new WaitForSeconds(0.9f);
            AudioManager.Instance.PlaySBGM("shakin", 0.9f);
            yield return new WaitForSeconds(2.0f);

            GameController.isDirect = true;

            SaveManager.Instance.saveAll();
            FadeManager.Instance.LoadLevel("FC", 1.0f);
        }
        else if (reelNumber[1, 2] == slotLength)
        { //lucky
            // Symbol 12 outside PremiumMode saves and loads the LC level.
            SingletonMonoBehaviour<MessageManager>.Instance.showLogo(this.texture_lc, 540, 360, 1.0f, 3.0f);
            yield return new WaitForSeconds(0.9f);
            AudioManager.Instance.PlaySBGM("shakin", 0.9f);
            yield return new WaitForSeconds(2.0f);

            SaveManager.Instance.saveAll();
            FadeManager.Instance.LoadLevel("LC", 1.0f);
        }

        // Also reached after a level load has been requested, so the guard does not stay set.
        this.isSlotHitRunning = false;
    }

    /// <summary>
    /// Picks a row index with Prob.GetRandomIndex and casts it to SlotYaku. In any mode other than
    /// Normal and Kakuhen it returns None; StartSlot calls it only outside PremiumMode.
    /// </summary>
    private SlotYaku getYaku()
    {
        int yaku = -1;

        if (slotMode == SlotMode.Normal)
        {
            yaku = Prob.GetRandomIndex(this.yakuProb[this.slotLevel]);
        }
        else if (slotMode == SlotMode.Kakuhen)
        {
            yaku = Prob.GetRandomIndex(this.yakuProb_kakuhen[this.slotLevel]);
        }
        return (SlotYaku)yaku;
    }

    /// <summary>
    /// Uses the single PremiumMode table; the index is cast to SlotYakuPM.
    /// </summary>
    private SlotYakuPM getYakuPM()
    {
        return (SlotYakuPM)Prob.GetRandomIndex(this.yakuProb_pm);
    }

    /// <summary>
    /// Rewrites the Ball column of every table from the current ball count, so more balls in play
    /// change that outcome's entry. For example, 2 balls puts 30 into each normal and Kakuhen row
    /// and 50 into the PremiumMode table.
    /// </summary>
    public void changeYakuBallProb()
    {
        int ballnum = BallPool.instance.countBall();
        // Counts above 3 share the last entry of ballProb and ballProb_pm.
        if (ballnum > 3)
        {
            ballnum = 3;
        }

        Debug.Log("BallCount:" + ballnum);

        this.yakuProb[0][2] = this.ballProb[ballnum];
        this.yakuProb[1][2] = this.ballProb[ballnum];
        this.yakuProb[2][2] = this.ballProb[ballnum];

        this.yakuProb_kakuhen[0][2] = this.ballProb[ballnum];
        this.yakuProb_kakuhen[1][2] = this.ballProb[ballnum];
        this.yakuProb_kakuhen[2][2] = this.ballProb[ballnum];

        this.yakuProb_pm[2] = this.ballProb_pm[ballnum];
    }

    private void reloadPMTotal()
    {
        // Pads to five digits; for example, 80 is shown as "00080".
        text_pmtotal.text = pmTotalMedals.ToString("00000");
    }

    private void addPMTotalWin(int medals)
    {
        pmTotalMedals += medals;
        reloadPMTotal();
    }

    /// <summary>
    /// Static, so it cannot reach the label. The new value appears the next time reloadPMTotal
    /// runs, for example in Start.
    /// </summary>
    public static void addPMTotalWinForFC(int medals)
    {
        pmTotalMedals += medals;
    }

    public static int getPMTotalWin()
    {
        return pmTotalMedals;
    }

    public static SlotMode getSlotMode()
    {
        return slotMode;
    }

    /// <summary>
    /// Switching to the current mode does nothing. Otherwise the Kakuhen label is shown only when
    /// moving from Normal to Kakuhen, and hidden when leaving Kakuhen for Normal or when entering
    /// PremiumMode.
    /// </summary>
    private void changeSlotMode(SlotMode newMode)
    {
        if (newMode == slotMode)
        {
            return;
        }

        if (newMode == SlotMode.Normal)
        {

            if (slotMode == SlotMode.Kakuhen)
            {
                this.text_kakuhen.gameObject.SetActive(false);
            }
        }
        else if (newMode == SlotMode.Kakuhen)
        {

            if (slotMode == SlotMode.Normal)
            {
                this.text_kakuhen.gameObject.SetActive(true);
            }
        }
        else if (newMode == SlotMode.PremiumMode)
        {

            if (slotMode == SlotMode.Normal || slotMode == SlotMode.Kakuhen)
            {
                this.text_kakuhen.gameObject.SetActive(false);
            }
        }

        slotMode = newMode;
    }

    /// <summary>
    /// Clears only the static mode and total. It does not touch the labels and does not record the
    /// session as the isPMFinish path in Start does.
    /// </summary>
    public static void finishPremiumModeForcibly()
    {

        slotMode = SlotMode.Normal;
        pmTotalMedals = 0;
    }
}
