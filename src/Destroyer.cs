/*
 * Trigger that credits what falls in: a medal returns to its pool and adds one to
 * GameController.medal, while a Ball or SPBall returns to BallPool, adds stock type 1 or 2 and
 * calls changeYakuBallProb.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    [SerializeField]
    BallStepManager ballStepManager;
    [SerializeField]
    SlotController sc;

    /// <summary>
    /// DestroyerにMedalが触れたら破壊してMedalを1枚プラス
    /// </summary>
    /// <param name="other">触れた物体</param>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Medal")) //Medalに触れたら処理
        {
            MedalPool.instance.ReleaseGameObject(other.gameObject);
            GameController.medal++;
            GameController.topMedalsCheck();
            AudioManager.Instance.PlaySE("medal", 0);
        }
        else if(other.gameObject.CompareTag("Ball")) //Ball
        {
            // Type 1 is a plain ball and type 2 an SPBall; BallStepManager shows 2 as gold, and
            // each gold slot raises its odds by one.
            ballStepManager.ballStockPlus(1);
            BallPool.instance.ReleaseGameObject(other.gameObject);
            sc.changeYakuBallProb();
        }
        else if(other.gameObject.CompareTag("SPBall")) //SPBall
        {
            ballStepManager.ballStockPlus(2);
            BallPool.instance.ReleaseGameObject(other.gameObject);
            sc.changeYakuBallProb();
        }
    }
}
