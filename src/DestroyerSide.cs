/*
 * Returns medals to MedalPool and Ball or SPBall objects to BallPool with no medal credit or ball
 * stock, unlike Destroyer.
 */
using UnityEngine;

public class DestroyerSide : MonoBehaviour
{
    /// <summary>
    /// DestroyerSideにMedalやBallが触れたら破壊
    /// </summary>
    /// <param name="other">触れた物体</param>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Medal") //Medalに触れたら処理
        {
            MedalPool.instance.ReleaseGameObject(other.gameObject);
        }
        else if (other.gameObject.tag == "Ball" || other.gameObject.tag == "SPBall") //Ballに触れたら処理
        {
            BallPool.instance.ReleaseGameObject(other.gameObject);
        }
    }
}
