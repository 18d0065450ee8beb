/*
 * Extends the UI text component so its content and font follow the chosen language. Text passed to
 * Set, or stored earlier and applied on each enable, is first broken into rows that fit the
 * RectTransform and then reshaped by ArabicFixer when the language is Arabic. Every Set then
 * checks whether the font has to move between the normal and Thai font sets. The component
 * remembers whether it last applied Thai, so fonts are swapped only when the language crosses into
 * or out of Thai.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;
using System;
using Object = System.Object;


public class TextExtender : Text
{
    /// <summary>
    /// Cached in OnEnable from the Outline on the same object, and used there to tell the separate
    /// shadow apart.
    /// </summary>
    Outline outline;

    Shadow shadow;
    /// <summary>
    /// Only ever holds the English or the Thai string, and starts as English so the first Thai Set
    /// swaps fonts.
    /// </summary>
    string previousLanguage = LanguageManager.EnglishString;
    string textOnEnable = string.Empty;
    
    void OnValidate()
    {
        if (!string.IsNullOrEmpty(gameObject.scene.name))
        {
            if (resizeTextForBestFit)
            {
            }
        }
    }

    /// <summary>
    /// Write-only. The stored text goes through Set on every enable, so language handling uses
    /// whatever language is current at that moment; a text already enabled shows it at once.
    /// </summary>
    public string TextOnEnable
    {
        set
        {
            textOnEnable = value;
            if (isActiveAndEnabled)
            {
                Set(value);
            }
        }
    }

    protected override void OnEnable()
    {
        // The effects are looked up before the pending text is applied, so the shadow search can
        // exclude the outline.
        outline = GetComponent<Outline>();

        shadow = GetShadowComponent(this);

        if (!string.IsNullOrEmpty(textOnEnable))
        {
            Set(textOnEnable);
        }

        // The text is assigned before the base enable runs, so the base enable starts from the new
        // content.
        base.OnEnable();
    }

    public void Set(string text) {
     
        this.text = text;
        if (LanguageManager.choosenLanguage ==  LanguageManager.ArabicString)
        {
            // Rows are split to the rect size before ArabicFixer reshapes the text, so the
            // reshaping works on the rows that were already broken.
            this.text = LanguageManager.SplitRowsManuely(this.text, GetComponent<RectTransform>().rect.size, GetComponent<TextExtender>());

            this.text = ArabicFixer.Fix(this.text, false, false);
        }
        ChangeFont();
    }

    /// <summary>
    /// Outline derives from Shadow, so GetComponents&lt;Shadow&gt; also returns the outline. This
    /// returns the first shadow that is not the cached outline, and returns null whenever no
    /// outline was found.
    /// </summary>
    Shadow GetShadowComponent(Text text)
    {
        var shadows = text.GetComponents<Shadow>();

        foreach (var item in shadows)
        {
            if (outline != null && (item.GetInstanceID() != outline.GetInstanceID()))
            {
                return item;
            }
        }
        return null;
    }

    void AdjustOultineAndShadow()
    {
        if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
        {
            outline.effectDistance = new Vector2(2f, 2f);
            shadow.effectDistance = new Vector2(0f, -4f);
        }
        else if (LanguageManager.choosenLanguage == LanguageManager.HindiString)
        {
            outline.effectDistance = new Vector2(2f, 0f);
            shadow.effectDistance = new Vector2(0f, -4f);
        }
        else if (LanguageManager.choosenLanguage == LanguageManager.ThaiString)
        {
            outline.effectDistance = new Vector2(2f, 1f);
            shadow.effectDistance = new Vector2(2f, -6f);
        }
        else
        {
            outline.effectDistance = new Vector2(3f, 3f);
            shadow.effectDistance = new Vector2(1f, -6f);
        }
    }

    public void ChangeFont()
    {
        // Returns early unless the language moves into or out of Thai. For example, English to
        // Arabic skips the swap, while English to Thai or Thai to Arabic goes on.
        if (LanguageManager.choosenLanguage == previousLanguage ||
            (LanguageManager.choosenLanguage != LanguageManager.ThaiString && previousLanguage != LanguageManager.ThaiString))
            return;
        

        // Each font is mapped by its index, so NormalFonts[2] becomes ThaiFonts[2]. A font found
        // in neither set falls back to index 4.
        if (LanguageManager.choosenLanguage == LanguageManager.ThaiString)
        {
            //swaping Language
            this.previousLanguage = LanguageManager.ThaiString;

            if (this.font == FontManager.NormalFonts[0])
            {
                this.font = FontManager.ThaiFonts[0];
            }
            else if (this.font == FontManager.NormalFonts[1])
            {
                this.font = FontManager.ThaiFonts[1];
            }
            else if (this.font == FontManager.NormalFonts[2])
            {
                this.font = FontManager.ThaiFonts[2];
            }
            else if (this.font == FontManager.NormalFonts[3])
            {
               
                this.font = FontManager.ThaiFonts[3];
            }
            else if (this.font == FontManager.NormalFonts[4])
            {
                this.font = FontManager.ThaiFonts[4];
            }
            else if (this.font == FontManager.NormalFonts[5])
            {
                
                this.font = FontManager.ThaiFonts[5];
            }
            else
            {
                this.font = FontManager.ThaiFonts[4];
            }
        }

        else
        {
            //swaping Language
            this.previousLanguage = LanguageManager.EnglishString;

            if (this.font == FontManager.ThaiFonts[0])
            {
                this.font = FontManager.NormalFonts[0];
            }
            else if (this.font == FontManager.ThaiFonts[1])
            {
                this.font = FontManager.NormalFonts[1];
            }
            else if (this.font == FontManager.ThaiFonts[2])
            {
                this.font = FontManager.NormalFonts[2];
            }
            else if (this.font == FontManager.ThaiFonts[3])
            {
               
                this.font = FontManager.NormalFonts[3];
            }
            else if (this.font == FontManager.ThaiFonts[4])
            {
                this.font = FontManager.NormalFonts[4];
            }
            else if (this.font == FontManager.ThaiFonts[5])
            {
                
                this.font = FontManager.NormalFonts[5];
            }
            else
            {
                this.font = FontManager.NormalFonts[4];
            }
        }
       
    }
}
