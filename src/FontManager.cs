/*
 * Hands the scene's six normal fonts and their six Thai counterparts (same order) to TextExtender.
 */
using UnityEngine;

public class FontManager : MonoBehaviour
{
    public static Font[] NormalFonts;
    public static Font[] ThaiFonts;
    public Font[] normalFonts;
    public Font[] thaiFonts;

    private void Awake()
    {
        NormalFonts = normalFonts;
        ThaiFonts = thaiFonts;
    }
}
