// Stand-in for an outside debug script: counts frames and shows the frames per second through GUI.
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;
    float accumulated, timeLeft;
    int frames;
    public float fps { get; private set; }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        accumulated += 1 / Time.deltaTime;
        frames++;
        if (timeLeft > 0) return;
        fps = accumulated / frames;
        timeLeft = updateInterval;
        accumulated = 0;
        frames = 0;
    }

    void OnGUI() => GUI.Label(new Rect(5, 5, 100, 25), fps.ToString("F2") + " FPS");
}
