/*
 * Pulses the attached Text's alpha forever, unaffected by time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TweenText : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Loop count -1 repeats endlessly; Yoyo fades back to the starting alpha; true ignores
        // Time.timeScale.
        GetComponent<Text>().DOFade(0.2f, 0.5f).SetLoops(-1,LoopType.Yoyo).SetUpdate(UpdateType.Normal, true);
    }
}
