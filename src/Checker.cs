/*
 * Trigger at the slot checker: each medal that enters goes back to MedalPool, adds one slot stock
 * through SlotStockManager.Push and plays the checker sound.
 */
using UnityEngine;

public class Checker : MonoBehaviour
{
    [SerializeField]
    SlotStockManager slotStockManager;

    /// <summary>
    /// CheckerにMedalが触れたら破壊してスロットのストックを1つプラス
    /// </summary>
    /// <param name="other">触れた物体</param>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Medal")
        {
            MedalPool.instance.ReleaseGameObject(other.gameObject);
            slotStockManager.Push();
            AudioManager.Instance.PlaySE("checker", 0);
        }
    }
}
