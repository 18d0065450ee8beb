/*
 * Shows recent log messages in an on-screen IMGUI panel. While enabled it subscribes HandleLog to
 * Application.logMessageReceived and keeps at most maxLines entries in a static queue, and
 * exceptions add their stack trace as a second entry. The displayed string is rebuilt after each
 * message, and OnGUI draws it on the left third of the screen with Hide and Clear Log buttons, or
 * shows only a Show button.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System;
using UnityEngine;

public class MyLog : MonoBehaviour {
    /// <summary>
    /// Static, so every instance shares one queue and one display string.
    /// </summary>
    private static readonly Queue myLogQueue = new Queue();

    private bool hidden = true;
    public int maxLines = 50;
    private static string myLog;
    public string output = string.Empty;
    private Vector2 scrollPos;
    public string stack = string.Empty;

    private void OnEnable() {
        Application.logMessageReceived += HandleLog;
    }

    private void OnDisable() {
        Application.logMessageReceived -= HandleLog;

        ResetParams();
    }

    private void ResetParams() {
        myLog = output = stack = string.Empty;
        myLogQueue.Clear();
    }

    private void HandleLog(string logString, string stackTrace, LogType type) {
        output = logString;
        stack = stackTrace;

        var newLog = "\n [" + type + "] : " + output;
        myLogQueue.Enqueue(newLog);

        if (type == LogType.Exception) {
            newLog = "\n" + stackTrace;
            myLogQueue.Enqueue(newLog);
        }

        // An exception adds two entries, so with 49 queued and maxLines 50 the oldest entry is
        // dropped.
        while (myLogQueue.Count > maxLines) {
            myLogQueue.Dequeue();
        }

        // The whole display string is rebuilt from the queue on every message.
        myLog = string.Empty;
        foreach (var log in myLogQueue) {
            myLog += log;
        }
    }

    private void OnGUI() {
        if (!hidden) {
            GUI.TextArea(new Rect(0, 0, Screen.width / 3, Screen.height), myLog);
            if (GUI.Button(new Rect(Screen.width - 120, 10, 100, 50), "Hide")) {
                hide(true);
            }

            if (GUI.Button(new Rect(Screen.width - 120, 70, 100, 50), "Clear Log")) {
                ResetParams();
            }
        } else {
            if (GUI.Button(new Rect(Screen.width - 120, 10, 100, 50), "Show")) {
                hide(false);
            }
        }
    }

    public void hide(bool shouldHide) {
        hidden = shouldHide;
    }

    /// <summary>
    /// Looks up the editor's internal LogEntries type by name and calls its static Clear method
    /// through reflection.
    /// </summary>
    private void ClearLog() {
        var logEntries = Type.GetType("UnityEditorInternal.LogEntries,UnityEditor.dll");
        var clearMethod = logEntries.GetMethod("Clear", BindingFlags.Static | BindingFlags.Public);
        clearMethod.Invoke(null, null);
    }
}
