using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar shown by the fill of its Image, from 0 (empty) to 1 (full).
/// </summary>
public class UIProgressBar : MonoBehaviour {
	public Image bar;

	public float fillAmount {
		get { return bar.fillAmount; }
		set { bar.fillAmount = value; }
	}
}
