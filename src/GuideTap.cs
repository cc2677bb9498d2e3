/*
 * Shows a pulsing tap hint only until the first tap. A saved PlayerPrefs flag removes the hint on
 * later starts, and tapping fades it out, destroys it and stores that flag.
 */
using UnityEngine;

using DG.Tweening;
using UnityEngine.UI;

public class GuideTap : MonoBehaviour {
	const string SAVE_GUIDE_TAP_KEY = "SAVE_GUIDE_TAP_KEY";

	private Image image;
	private Tween pulse;
	void Start () {
		int guideTap = PlayerPrefs.GetInt(SAVE_GUIDE_TAP_KEY, 0);
		if (guideTap != 0) {
			Destroy(gameObject);
			return;
		}
		image = transform.GetComponent<Image>();
		// Pulses alpha up to 1 and back, looping until the tap or the object's end.
		pulse = DOTween.ToAlpha(
			() => image.color,
			color => image.color = color,
			1f,       // 変更後の透過度
			1.2f             // アニメーション完了までの時間（秒）
		).SetLoops(-1, LoopType.Yoyo);
	}

	public void Tap () {
		// The looping pulse must be stopped first, or it would keep raising the alpha against the
		// fade-out.
		pulse.Kill();
		DOTween.ToAlpha(
			() => image.color,
			color => image.color = color,
			0f,			// 変更後の透過度
			0.3f        // アニメーション完了までの時間（秒）
		).OnComplete(() =>
			{
				Destroy(gameObject);
			}
		);
		PlayerPrefs.SetInt(SAVE_GUIDE_TAP_KEY,1);
		PlayerPrefs.Save();
	}

	void OnDestroy () {
		if (pulse != null)
			pulse.Kill();
	}
}
