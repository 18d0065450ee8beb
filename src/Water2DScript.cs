/*
 * Scrolls the renderer's main texture offset every frame to animate a water surface.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Water2DScript : MonoBehaviour
{
    public float WaveSpeedX, WaveSpeedY;

    float waveSpeedX, waveSpeedY;
    float textureOffsetX, textureOffsetY;
    Vector2 textureOffset;
    Renderer rend;
    Material mat;

    void Awake()
    {
        rend = GetComponent<Renderer>();
        // Renderer.material gives this object its own material instance, so offsets do not affect
        // other renderers.
        mat = rend.material;

        // The speeds are doubled once at startup, into copies: the serialized speeds stay as set,
        // however often Awake runs in edit mode.
        waveSpeedX = WaveSpeedX * 2;
        waveSpeedY = WaveSpeedY * 2;

    }

    void LateUpdate()
    {
        textureOffsetX += waveSpeedX * Time.deltaTime;
        textureOffsetY += waveSpeedY * Time.deltaTime;

        // An offset that reaches ±1 resets to 0. For example, a speed of 0.25 becomes 0.5 after
        // doubling and resets every 2 seconds.
        if (textureOffsetX >= 1 || textureOffsetX <= -1)
            textureOffsetX = 0;

        if (textureOffsetY >= 1 || textureOffsetY <= -1)
            textureOffsetY = 0;
        
        textureOffset = new Vector2(textureOffsetX, textureOffsetY);
        mat.SetTextureOffset("_MainTex", textureOffset);
    }
}
