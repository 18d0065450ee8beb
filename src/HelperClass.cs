/*
 * Static helpers shared across the game: cached zero and one vectors, flipping buttons and
 * toggles, disabling 2D colliders and later re-enabling just those, a tablet check based on
 * physical screen size, an array RemoveAt extension, ordinal string prefix, suffix and substring
 * tests, and an enum equality comparer. DisableCollidersOnScene and EnableCollidersOnScene share
 * the static name dictionary, so they are meant to be called as a pair on the same objects.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;

public static class HelperClass {
    public static readonly Vector3 vec3_one = Vector3.one;
    public static readonly Vector3 vec3_zero = Vector3.zero;

    public static readonly Vector2 vec2_one = Vector2.one;
    public static readonly Vector2 vec2_zero = Vector2.zero;
    /// <summary>
    /// Names of objects whose colliders DisableCollidersOnScene turned off; objects sharing a name
    /// share one entry.
    /// </summary>
    private static readonly Dictionary<string, GameObject> dict = new Dictionary<string, GameObject>();

    /// <summary>
    /// Flips each button's state instead of setting it, so two calls restore the original states.
    /// </summary>
    public static void EnableOrDisableButtonsInteractivityInMenu(GameObject menu, GameObject taskBarMenu = null) {
        var buttons = menu.GetComponentsInChildren<Button>();
        for (var i = 0; i < buttons.Length; i++) {
            buttons[i].interactable = !buttons[i].interactable;
        }

        if (taskBarMenu != null) {
            var taskBarButtons = taskBarMenu.GetComponentsInChildren<Button>();
            for (var i = 0; i < taskBarButtons.Length; i++) {
                taskBarButtons[i].interactable = !taskBarButtons[i].interactable;
            }
        }
    }

    /// <summary>
    /// Assumes the currently selected UI object exists and has a Button component.
    /// </summary>
    public static void DisableCurrentButton() {
        UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<Button>().interactable =
            false;
    }

    public static void ChangeToggleValue(Toggle checkbox) {
        checkbox.isOn = !checkbox.isOn;
    }

    /// <summary>
    /// Clears the previous record, then disables each enabled collider and records its object by
    /// name; colliders already off are not recorded, so the enable pass leaves them off.
    /// </summary>
    public static void DisableCollidersOnScene(GameObject[] arrayOfHiddenObjectsInThisGame) {
        if (dict.Count != 0) {
            dict.Clear();
        }

        if (arrayOfHiddenObjectsInThisGame != null) {
            for (var i = 0; i < arrayOfHiddenObjectsInThisGame.Length; i++) {
                if (!arrayOfHiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled) {
                    continue;
                }

                dict[arrayOfHiddenObjectsInThisGame[i].name] = arrayOfHiddenObjectsInThisGame[i];
                arrayOfHiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled = false;
            }
        }
    }

    public static void EnableCollidersOnScene(GameObject[] arrayOfHiddenObjectsInThisGame) {
        if (arrayOfHiddenObjectsInThisGame != null) {
            for (var i = 0; i < arrayOfHiddenObjectsInThisGame.Length; i++) {
                // Re-enables only colliders that are currently off and whose object name was
                // recorded by the last disable pass.
                if (arrayOfHiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled ||
                    dict.Count == 0 ||
                    !dict.TryGetValue(arrayOfHiddenObjectsInThisGame[i].name, out var gameObject) ||
                    !gameObject.name.Equals(arrayOfHiddenObjectsInThisGame[i].name))
                {
                    continue;
                }

                arrayOfHiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled = true;
            }
        }
    }

    public static bool IsTablet() {
        try {
            if (Screen.dpi <= 0) {
                return false;
            }

            // Pixels divided by dpi give inches: 1080x1920 at 420 dpi is about 2.57 by 4.57
            // inches, a 5.2-inch diagonal, so not a tablet.
            var x = Screen.width / Screen.dpi;
            var y = Screen.height / Screen.dpi;

            // Calculate the Diagonal using Pythagoras' Theorem:
            double diagonal = Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(y, 2));

            // If the Diagonal is less than 6 inches, it's a phone
            return diagonal >= 6.0;
        } catch (UnityException) {
            return false;
        }
    }

    /// <summary>
    /// Returns a new array one element shorter, copying the parts before and after index; {a, b, c}
    /// with index 1 gives {a, c}. index must lie within 0..Length-1, and source is left unchanged.
    /// </summary>
    public static T[] RemoveAt<T>(this T[] source, int index) {
        var dest = new T[source.Length - 1];
        if (index > 0) {
            Array.Copy(source, 0, dest, 0, index);
        }

        if (index < source.Length - 1) {
            Array.Copy(source, index + 1, dest, index, source.Length - index - 1);
        }

        return dest;
    }

    public static bool StartsWithExtension(this string s1, string s2) {
        return StartsWithExtension(s1, s2, 0);
    }

    /// <summary>
    /// Ordinal character comparison of s2 against s1 starting at startIndex; null or empty on
    /// either side gives false. For "abcdef", "cd" and start 2, the check 5 - 2 ≥ 1 passes and
    /// s1[2..3] is compared.
    /// </summary>
    public static bool StartsWithExtension(this string s1, string s2, int startIndex) {
        if (string.IsNullOrEmpty(s1) || string.IsNullOrEmpty(s2)) {
            return false;
        }

        var s1Length = s1.Length - 1;
        var s2Length = s2.Length - 1;
        if (s1Length - startIndex < s2Length) {
            return false;
        }

        for (var i = 0; i <= s2Length; i++) {
            if (s1[startIndex + i] != s2[i]) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Compares characters backward from the ends of both strings, so "file.png" ends with ".png".
    /// </summary>
    public static bool EndsWithExtension(this string s1, string s2) {
        if (string.IsNullOrEmpty(s1) || string.IsNullOrEmpty(s2)) {
            return false;
        }

        var s1Length = s1.Length - 1;
        var s2Length = s2.Length - 1;

        if (s1Length < s2Length) {
            return false;
        }

        for (var i = 0; i <= s2Length; i++) {
            if (s1[s1Length - i] != s2[s2Length - i]) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Empty s1 gives false even for an empty s2, while an empty s2 counts as contained in any
    /// non-empty s1.
    /// </summary>
    public static bool ContainsExtension(this string s1, string s2) {
        if (string.IsNullOrEmpty(s1)) {
            return false;
        }

        if (string.IsNullOrEmpty(s2)) {
            return true;
        }

        var s1Length = s1.Length - 1;
        var s2Length = s2.Length - 1;
        var s2charIndex = 0;
        var found = false;

        // The upper bound keeps every candidate start within reach of s2's full length, so the
        // inner loop never indexes past s1.
        for (var i = 0; i <= s1Length - s2Length; i++) {
            if (s1[i] != s2[0]) {
                continue;
            }

            found = true;
            for (s2charIndex = 0; s2charIndex <= s2Length; s2charIndex++) {
                if (s1[i + s2charIndex] == s2[s2charIndex]) {
                    continue;
                }

                found = false;
                break;
            }

            if (found) {
                return true;
            }
        }

        return false;
    }

    public static bool Vector3Equals(Vector3 a, Vector3 b) {
        // Squared distance below 1e-8 means the points are less than 1e-4 apart.
        return Vector3.SqrMagnitude(a - b) < 0.00000001;
    }

    /// <summary>
    /// Compares and hashes enum values by their int value through a conversion delegate compiled
    /// once per enum type.
    /// </summary>
    public struct EnumIntEqComp<TEnum> : IEqualityComparer<TEnum> where TEnum : struct {
        public bool Equals(TEnum firstEnum, TEnum secondEnum) {
            return BoxAvoidance.ToInt(firstEnum) == BoxAvoidance.ToInt(secondEnum);
        }

        public int GetHashCode(TEnum firstEnum) {
            return BoxAvoidance.ToInt(firstEnum);
        }

        public static class BoxAvoidance {
            public static readonly Func<TEnum, int> _wrapper;

            static BoxAvoidance() {
                var input = Expression.Parameter(typeof(TEnum));
                // A checked conversion makes values that don't fit in int throw instead of
                // wrapping.
                var conversion = Expression.ConvertChecked(input, typeof(int));
                var lamba = Expression.Lambda<Func<TEnum, int>>(conversion, input);
                _wrapper = lamba.Compile();
            }

            public static int ToInt(TEnum enu) {
                return _wrapper(enu);
            }
        }
    }
}
