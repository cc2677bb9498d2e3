using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MessageManager : SingletonMonoBehaviour<MessageManager> {
	[SerializeField] private Text text;
	[SerializeField] private RawImage image;
	[SerializeField] private int normalFontSize = 40;
	[SerializeField] private int bigFontSize = 64;

	// Each show bumps its counter, so an older timer does not hide a newer message.
	private int textCount = 0;
	private int logoCount = 0;

	public void setObject () {
		text.gameObject.SetActive(false);
		image.gameObject.SetActive(false);
	}

	public void showText (string message, float seconds, bool big = false, float fontSize = 0) {
		text.text = message;
		if (fontSize > 0) {
			text.fontSize = (int)fontSize;
		} else if (big) {
			text.fontSize = bigFontSize;
		} else {
			text.fontSize = normalFontSize;
		}
		text.gameObject.SetActive(true);
		textCount++;
		StartCoroutine(hideTextCo(textCount, seconds));
	}

	public void showText (string message, bool big, float seconds) {
		showText(message, seconds, big);
	}

	private IEnumerator hideTextCo (int count, float seconds) {
		yield return new WaitForSeconds(seconds);
		if (count == textCount) {
			text.gameObject.SetActive(false);
		}
	}

	public void showLogo (Texture tex, int width, int height, float fadeSeconds, float seconds, float posY = 0) {
		image.texture = tex;
		image.transform.localScale = new Vector3(width, height, 1);
		Vector3 pos = image.transform.localPosition;
		pos.y = posY;
		image.transform.localPosition = pos;
		setAlpha(0f);
		image.gameObject.SetActive(true);
		logoCount++;
		StartCoroutine(logoCo(logoCount, fadeSeconds, seconds));
	}

	private IEnumerator logoCo (int count, float fadeSeconds, float seconds) {
		// Fades in, stays for seconds, then hides.
		for (float time = 0; time < fadeSeconds; time += Time.deltaTime) {
			if (count != logoCount) {
				yield break;
			}
			setAlpha(time / fadeSeconds);
			yield return null;
		}
		if (count != logoCount) {
			yield break;
		}
		setAlpha(1f);
		yield return new WaitForSeconds(seconds);
		if (count == logoCount) {
			image.gameObject.SetActive(false);
		}
	}

	private void setAlpha (float alpha) {
		Color color = image.color;
		color.a = alpha;
		image.color = color;
	}
}
