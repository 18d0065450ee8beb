/*
 * Resets a UI Text to a configured font size, then one frame later shrinks it proportionally if
 * its rect is wider than a margin-reduced screen width.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextScaler : MonoBehaviour
{
    private float textContainerSize;
    public float marginsInPercent;

    public int fontSize;

    // Use this for initialization
    void Start()
    {
        GetComponent<Text>().fontSize = (fontSize);

        // Margins count on both sides: 5 gives 1080 × 0.9 × 800/1920 = 405 on a 1080×1920 screen.
        textContainerSize = Screen.width * (1 - marginsInPercent * 0.02f) * (800F / Screen.height);

        AdjustText();
    }

    public void AdjustText()
    {
        GetComponent<Text>().fontSize = (fontSize);
        StartCoroutine(AjustTextNextFrame());
    }

    IEnumerator AjustTextNextFrame()
    {
        yield return null;
        if (GetComponent<RectTransform>().sizeDelta.x > textContainerSize)
        {
            GetComponent<Text>().fontSize = (int)(GetComponent<Text>().fontSize *
                                                    textContainerSize / GetComponent<RectTransform>().sizeDelta.x);
        }
    }
}
