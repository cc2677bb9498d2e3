/*
 * Runs the roulette field. Start gives pockets 1 to 9 a prize, or a used or unused state in
 * premium mode, fixes pocket 10 to JPC and colours every lamp. Update spins the field, drives lamp
 * blinking and returns a lost or resting ball to its start. Each OnTriggerEnterFC method passes
 * its 1-based pocket number to fcIn, which takes only the first hit until ballSpawn reopens it.
 * fcInCo blinks the pocket, then pays by writing GameController results and loading a scene
 * through FadeManager, or enters three-ball jackpot-plus mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FCController : MonoBehaviour
{
    #region 定数
    const int sgPercent = 30;
    #endregion

    #region foward宣言
    /// <summary>
    /// WIN100 is -1 so that JPUR, SG and JPC take the values 0, 1 and 2, the indices that getFCYaku
    /// casts from its weight table.
    /// </summary>
    enum FC_YAKU
    {
        WIN100 = -1,
        JPUR,
        SG,
        JPC
    }
    enum SG
    {
        NEXT,
        INFINITY,
    }
    private enum FCMode
    {
        Normal,
        Jpup,
        Rwin
    }
    /// <summary>
    /// Static, so it outlives this scene; for pockets 1 to 10 at index num - 1, 0 means not yet
    /// used in premium mode and 1 means used.
    /// </summary>
    static int[] pmPocketState = new int[10];
    #endregion

    #region インスペクターで表示
    [SerializeField]
    Material material_gold;
    [SerializeField]
    Material material_red;
    [SerializeField]
    Material material_blue;
    [SerializeField]
    Material material_purple;
    [SerializeField]
    Material material_white;
    [SerializeField]
    Material material_off;
    [SerializeField]
    Renderer[] pocket = new Renderer[10];
    [SerializeField]
    float speed = 1;
    [SerializeField]
    Texture tex_jpc;
    [SerializeField]
    Texture tex_jpur;
    [SerializeField]
    Texture tex_sg;
    [SerializeField]
    GameObject text_jpup;
    [SerializeField]
    Text text_odds;
    [SerializeField]
    GameObject board;
    [SerializeField]
    GameObject board_pm;
    [SerializeField]
    GameObject ball;
    #endregion

    #region キャッシュ
    Rigidbody ball_rb;
    Vector3 ball_pos;
    Transform ball_transform;
    #endregion

    #region プライベート変数
    bool isSleepBallRunning;
    /// <summary>
    /// Colour codes for setLump, one per pocket; Start overwrites indices 0 to 8, while index 9
    /// (pocket 10) keeps 1, gold, until jpPlusRouletCo clears all to white.
    /// </summary>
    int[] pocket_colors = new int[] { 0, 0, 2, 0, 0, 0, 2, 0, 0, 1 };
    FC_YAKU[] fc_yakuArray = new FC_YAKU[10];
    /// <summary>
    /// Weights for JPUR, SG and JPC; row 1 is chosen at Start when MyRandom.RandomBool(20) is true.
    /// JPC has weight 0 in both rows because pocket 10 gets it directly.
    /// </summary>
    int[][] fc_yaku_prob = new int[][]{
        new int[] { 90, 90, 0 }, //普通
        new int[] { 175, 175, 0 }
    };
    FCMode fcMode;
    /// <summary>
    /// Counts balls landed in jackpot-plus mode; 0, 1 and 2 pick which digit the next pocket sets.
    /// </summary>
    int ballCount;
    int rouletResult;
    int fc_yaku_prob_level;
    bool isLumpTika;
    bool isLumpOn;
    int lumpTikaNum;
    float lumpTikaTime;
    float delta;
    #endregion

    /// <summary>
    /// Cleared by fcIn on a hit and set again only by ballSpawn, so later triggers are ignored
    /// until the ball is respawned.
    /// </summary>
    private bool canCol = true;

    /// <summary>
    /// 起動時
    /// </summary>
    void Awake()
    {
        ball_transform = ball.transform;
        ball_pos = ball_transform.position;
        ball_rb = ball.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// 始動時
    /// </summary>
    void Start()
    {
        AdMobBannerManager.Instance.hideBanner();
        MessageManager.Instance.setObject();

        AudioManager.Instance.loadBGM(AudioManager.AUDIO_SCENE.FC);

        text_odds.text = "ODDS : ×" + GameController.getOdds().ToString();

        if (SlotController.getSlotMode() == SlotController.SlotMode.PremiumMode)
        {
            board.SetActive(false);
            board_pm.SetActive(true);

            // Runs to Length - 1, so pocket 10 keeps its gold colour; unused pockets show red and
            // used ones blue.
            for (int i = 0; i < pocket_colors.Length - 1; i++)
            {
                if (pmPocketState[i] == 0)
                {
                    pocket_colors[i] = 2;
                }
                else
                {
                    pocket_colors[i] = 3;
                }
            }
            setPocketLump(pocket_colors);

            AudioManager.Instance.PlayBGM("Generator", 0.9f);
        }
        else
        {
            fc_yaku_prob_level = MyRandom.RandomBool(20) ? 1 : 0;

            bool isAllWin100 = true;

            for (int i = 0; i < fc_yakuArray.Length - 1; i++)
            {
                fc_yakuArray[i] = getFCYaku();
                if (fc_yakuArray[i] != FC_YAKU.WIN100)
                {
                    isAllWin100 = false;
                }
            }

            // If none of pockets 1 to 9 rolled anything but WIN100, one or two of them become JPUR
            // or SG; Random.Range(0, 9) yields 0 to 8, and both picks may land on the same pocket.
            if (isAllWin100)
            {
                if (MyRandom.RandomBool(20))
                {
                    fc_yakuArray[Random.Range(0, 9)] = (MyRandom.RandomBool(50)) ? FC_YAKU.JPUR : FC_YAKU.SG;
                }
                else
                {
                    fc_yakuArray[Random.Range(0, 9)] = (MyRandom.RandomBool(50)) ? FC_YAKU.JPUR : FC_YAKU.SG;
                    fc_yakuArray[Random.Range(0, 9)] = (MyRandom.RandomBool(50)) ? FC_YAKU.JPUR : FC_YAKU.SG;
                }
            }

            fc_yakuArray[9] = FC_YAKU.JPC;

            // WIN100 pockets show white, JPUR red and SG purple.
            for (int i = 0; i < pocket_colors.Length - 1; i++)
            {
                if (fc_yakuArray[i] == FC_YAKU.WIN100)
                {
                    pocket_colors[i] = 0;
                }
                else if (fc_yakuArray[i] == FC_YAKU.JPUR)
                {
                    pocket_colors[i] = 2;
                }
                else
                {
                    pocket_colors[i] = 4;
                }
            }

            setPocketLump(pocket_colors);

            AudioManager.Instance.PlayBGM("FC_SIG", 0.9f);
        }

        // Starts the field at a random angle from 0 to 360 degrees.
        float r = Random.value * 360;
        this.transform.Rotate(0, r, 0);
    }

    /// <summary>
    /// Update starts this every frame, and the flag lets one copy run at a time. If the ball is
    /// still sleeping after 2 seconds, it is put back at its start one second later and woken.
    /// </summary>
    IEnumerator sleepBallCo()
    {
        if (isSleepBallRunning)
        {
            yield break;
        }

        isSleepBallRunning = true;

        yield return new WaitForSeconds(2f);

        if (ball_rb.IsSleeping())
        {
            yield return new WaitForSeconds(1f);

            ball.transform.position = ball_pos;
            ball_rb.WakeUp();
        }

        isSleepBallRunning = false;
    }

    void OnDestroy()
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.stopBGM();
        }
    }

    /// <summary>
    /// Casts the index chosen from the current weight row, so 0 gives JPUR, 1 SG and 2 JPC.
    /// </summary>
    FC_YAKU getFCYaku()
    {
        return (FC_YAKU)Prob.GetRandomIndex(fc_yaku_prob[fc_yaku_prob_level]);
    }

    void Update()
    {
        // Rotation is speed degrees per frame, not per second, so the spin rate follows the frame
        // rate.
        this.transform.Rotate(0, speed, 0);

        if (isLumpTika) //ひかってるかどうか
        {
            lumpTikaTime -= Time.deltaTime;
            delta += Time.deltaTime;

            // When the time runs out, the pocket's own colour is restored and blinking stops; the
            // return skips the ball checks for that frame.
            if (lumpTikaTime <= 0)
            {
                setLump(lumpTikaNum - 1, pocket_colors[lumpTikaNum - 1]);
                isLumpTika = false;
                return;
            }
            else
            {
                // Every 0.08 seconds the lamp toggles between code 99, which setLump maps to
                // material_off, and its pocket colour; lumpTikaNum is 1-based, hence the - 1.
                if (delta >= 0.08f)
                {
                    delta = 0;

                    if (isLumpOn)
                    {
                        setLump(lumpTikaNum - 1, 99);
                        isLumpOn = false;
                    }
                    else
                    {
                        setLump(lumpTikaNum - 1, pocket_colors[lumpTikaNum - 1]);
                        isLumpOn = true;
                    }
                }
            }
        }

        // A ball that falls below local y -5 is put back at its start with all motion cleared.
        if (ball_transform.localPosition.y < -5)
        {
            ball_transform.position = ball_pos;
            ball_rb.velocity = Vector3.zero;
            ball_rb.angularVelocity = Vector3.zero;
        }

        StartCoroutine(sleepBallCo());
    }

    /// <summary>
    /// num is 1-based; any nonzero state is stored as 1, so the array holds only 0 or 1.
    /// </summary>
    public static void setPMPocketState(int num,int state)
    {
        if(state == 0)
        {
            pmPocketState[num - 1] = state;
        }
        else
        {
            pmPocketState[num - 1] = 1;
        }
    }

    public static void resetPMPocketState()
    {
        for (int i = 0; i < pmPocketState.Length; i++)
        {
            pmPocketState[i] = 0;
        }
    }

    public static int getPMPocketState(int num)
    {
        return pmPocketState[num - 1];
    }

    void Common()
    {
        FadeManager.Instance.LoadLevel("MainScene", 1.0f);
    }

    #region ルーレット周り
    void setPocketLump(int[] colors) //ポケットのランプを一括で点灯
    {
        for (int i = 0; i < colors.Length; i++)
            setLump(i, colors[i]);
    }

    void setLump(int num, int color)
    {
        Material mate;
        switch (color)//様々な色のマテリアルを定義(0白 1金 2赤 3青 4紫 99オフ)
        {
            case 0:
                mate = material_white;
                break;
            case 1:
                mate = material_gold;
                break;
            case 2:
                mate = material_red;
                break;
            case 3:
                mate = material_blue;
                break;
            case 4:
                mate = material_purple;
                break;
            default:
                mate = material_off;
                break;
        }

        pocket[num].material = mate;//色変更
    }

    void tikaLump(int num, float time) //点滅するランプを決めて時間を指定
    {
        lumpTikaNum = num;
        lumpTikaTime = time;
        delta = 0;
        isLumpTika = true;
    }

    /// <summary>
    /// Unlike finishTikaLump, this leaves the lamp in whichever state the last toggle set.
    /// </summary>
    void stopTikaLump() //点滅を止める
    {
        isLumpTika = false;
    }

    void finishTikaLump() //点滅を終わらせる
    {
        // A negative time makes the next Update restore the pocket colour and end blinking.
        lumpTikaTime = -1;
    }
    #endregion

    #region JPルーレット
    /// <summary>
    /// Each landed ball sets one digit: first the ones, then the tens, then the hundreds. Pockets
    /// 3, 7 and 2 give 3 + 70 + 200 = 273; the first two balls respawn the ball, and the third
    /// starts JpPlusRouletFin by name.
    /// </summary>
    void JpPlusRouletIn(int num)
    {
        if (ballCount == 0)
        {
            ballCount = 1;
            rouletResult += num;
            ballSpawn();
        }
        else if (ballCount == 1)
        {
            ballCount = 2;
            rouletResult += num * 10;
            ballSpawn();
        }
        else if (ballCount == 2)
        {
            rouletResult += num * 100;
            StartCoroutine("JpPlusRouletFin");
        }

        text_jpup.GetComponent<Text>().text = "TOTAL : " + rouletResult.ToString("000");
    }

    IEnumerator JpPlusRouletFin()
    {
        // Computed before the waits from the odds at that moment; with 273 and odds 2 the jackpot
        // gains 546.
        int total = rouletResult * GameController.getOdds();

        yield return new WaitForSeconds(1f);

        // The result and amount are stored on GameController before the change to MainScene.
        GameController.rouletResult = GameController.RouletResult.JP_PLUS;
        GameController.jpPlus = total;

        yield return new WaitForSeconds(2f);

        AudioManager.Instance.PlaySE("shakin", 0);
        MessageManager.Instance.showText(rouletResult.ToString() + " × " + GameController.getOdds().ToString() + "\nJACKPOT + " + total.ToString(), 3, true, 0f);

        yield return new WaitForSeconds(3f);

        FadeManager.Instance.LoadLevel("MainScene", 1.0f);
    }

    IEnumerator StartJpPlusRoulet(int num)
    {
        MessageManager.Instance.showText(num.ToString(), true, 1f);

        yield return new WaitForSeconds(1f);

        JpPlusRouletIn(num);
    }
    #endregion

    #region FCで起きるもろもろ
    void win100()
    {
        GameController.rouletResult = GameController.RouletResult.WIN100;

        StartCoroutine(win100Co());
    }

    IEnumerator win100Co()
    {
        // With odds 3 the message shows 100 × 3 and TOTAL 300 WIN.
        int win = 100 * GameController.getOdds();
        MessageManager.Instance.showText("100 × " + GameController.getOdds().ToString() + "\nTOTAL " + win.ToString() + " WIN", 3f, true, 0f);
        AudioManager.Instance.PlaySE("shakin", 0);
        yield return new WaitForSeconds(3f);
        Common();
    }

    void jpPlusRoulet()
    {
        StartCoroutine(jpPlusRouletCo());
    }

    IEnumerator jpPlusRouletCo()
    {
        MessageManager.Instance.showLogo(tex_jpur, 540, 360, 1f, 3f, 60f);

        yield return new WaitForSeconds(0.9f);

        AudioManager.Instance.PlaySE("shakin", 0);

        yield return new WaitForSeconds(3f);

        text_jpup.SetActive(true); //テキストオン
        board.SetActive(false); //ボードオフ

        // Blinking is stopped, then every lamp, pocket 10 included, is set to white.
        stopTikaLump(); //ランプを止める

        for (int i = 0; i < pocket_colors.Length; i++) //ランプ
        {
            pocket_colors[i] = 0;
        }
        setPocketLump(pocket_colors);

        // ballSpawn also sets canCol, so the first jackpot-plus ball can register; ballCount
        // restarts at 0.
        ballSpawn();
        fcMode = FCMode.Jpup;
        ballCount = 0;
    }

    IEnumerator toSG()
    {
        MessageManager.Instance.showLogo(tex_sg, 540, 360, 1f, 4f, 60f);

        yield return new WaitForSeconds(0.9f);

        AudioManager.Instance.PlaySE("shakin", 0);

        yield return new WaitForSeconds(3f);

        Dictionary<SG, float> sgDict = new Dictionary<SG, float>()
        {
            { SG.NEXT, 50f },{ SG.INFINITY, 50f }
        };

        // Each of the two scenes has weight 50.
        SG sg = MyRandom.SelectFromDict<SG>(sgDict);

        switch (sg)
        {
            case SG.NEXT:
                FadeManager.Instance.LoadLevel("SG_NEXT", 1.0f);
                break;
            case SG.INFINITY:
                FadeManager.Instance.LoadLevel("SG_INFINITY", 1.0f);
                break;
        }
    }

    void ballSpawn()
    {
        // Ending the blink first lets the next Update restore the previous pocket's colour.
        finishTikaLump();
        ball_transform.position = ball_pos;
        ball_rb.velocity = Vector3.zero;
        ball_rb.angularVelocity = Vector3.zero;
        canCol = true;
    }

    void toJPC()
    {
        StartCoroutine(toJPCCo());
    }

    IEnumerator toJPCCo()
    {
        MessageManager.Instance.showLogo(tex_jpc, 540, 360, 1f, 4f, 60f);
        yield return new WaitForSeconds(0.9f);
        AudioManager.Instance.PlaySE("den", 0);
        yield return new WaitForSeconds(3f);
        FadeManager.Instance.LoadLevel("JPC", 1.0f);
    }

    void fcIn(int num)
    {
        if (canCol)
        {
            canCol = false;
            StartCoroutine(fcInCo(num));
        }
    }

    IEnumerator fcInCo(int num)
    {
        // Blinks for up to 10 seconds; a respawn ends it earlier through finishTikaLump.
        tikaLump(num, 10f);

        yield return new WaitForSeconds(2f);

        if (SlotController.getSlotMode() == SlotController.SlotMode.PremiumMode)
        {
            if (num == 10)
            {
                toJPC();
            }
            else
            {
                int win = 100 * GameController.getOdds();
                // The first prize from a given pocket keeps premium mode going; landing again in a
                // pocket already used ends it through SlotController.isPMFinish.
                if (pmPocketState[num - 1] == 0)
                {
                    pmPocketState[num - 1] = 1;
                    MessageManager.Instance.showText("PREMIUM MODE\nCONTINUED !\n" + win.ToString() + " WIN", 4f, true);
                }
                else
                {
                    MessageManager.Instance.showText("PREMIUM MODE\nEND\n" + win.ToString() + " WIN", 4f, true);
                    SlotController.isPMFinish = true;
                }
                GameController.rouletResult = GameController.RouletResult.WINPMFC;
                yield return new WaitForSeconds(4f);
                Common();
            }
        }
        else
        {
            if (fcMode == FCMode.Normal)
            {
                // num - 1 maps the 1-based pocket to the prize array; pocket 10 holds JPC from
                // Start.
                switch (fc_yakuArray[num - 1])
                {
                    case FC_YAKU.WIN100:
                        win100();
                        break;
                    case FC_YAKU.JPUR:
                        jpPlusRoulet();
                        break;
                    case FC_YAKU.SG:
                        StartCoroutine(toSG());
                        break;
                    case FC_YAKU.JPC:
                        toJPC();
                        break;
                }
            }
            else if (fcMode == FCMode.Jpup)
            {
                // Pocket 10 counts as digit 9, so three balls give totals from 111 to 999.
                if (num == 10)
                {
                    StartCoroutine(StartJpPlusRoulet(9));
                }
                else
                {
                    StartCoroutine(StartJpPlusRoulet(num));
                }
            }
        }
    }
    #endregion

    #region KariFC判定
    /// <summary>
    /// Each of these passes its fixed pocket number to fcIn; the collider argument is not used.
    /// </summary>
    void OnTriggerEnterFC1(Collider collider)
    {
        fcIn(1);
    }

    void OnTriggerEnterFC2(Collider collider)
    {
        fcIn(2);
    }

    void OnTriggerEnterFC3(Collider collider)
    {
        fcIn(3);
    }

    void OnTriggerEnterFC4(Collider collider)
    {
        fcIn(4);
    }

    void OnTriggerEnterFC5(Collider collider)
    {
        fcIn(5);
    }

    void OnTriggerEnterFC6(Collider collider)
    {
        fcIn(6);
    }

    void OnTriggerEnterFC7(Collider collider)
    {
        fcIn(7);
    }

    void OnTriggerEnterFC8(Collider collider)
    {
        fcIn(8);
    }

    void OnTriggerEnterFC9(Collider collider)
    {
        fcIn(9);
    }

    void OnTriggerEnterFC10(Collider collider)
    {
        fcIn(10);
    }
    #endregion
}
