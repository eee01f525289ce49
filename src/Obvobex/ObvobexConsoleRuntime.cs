/*
 * Routes Unity log messages into the shared Obvobex Console store and draws that store as a
 * draggable IMGUI window that a key shows and hides. Start registers LogCallback, which colors
 * each message by log type and files it under the "UNITY DEBUG" group. OnGUI draws the window on
 * each GUI event, and ConsoleWindow walks every group and its messages, fading each by age and
 * optionally listing its history. Some items are removed only during Repaint, after enumeration
 * finishes: groups with no messages, groups that lost their owner, and, with Autoclear on,
 * messages idle past the death time. The Layout helpers wrap GUILayout begin and end calls in
 * disposable scopes so every group is closed.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Obvobex;
using Layout = Obvobex.Layout;
using Console = Obvobex.Console;

public class ObvobexConsoleRuntime : MonoBehaviour 
{
    /// <summary>
    /// Seconds a message stays bright after its last update; after that it is drawn at quarter
    /// alpha.
    /// </summary>
    private const float LifeTime = 10;
    /// <summary>
    /// Most history records listed per message; the int counter in the history loop is compared
    /// against it.
    /// </summary>
    private const float HistorySteps = 128;

    private Vector2 _scroll;
    private bool _show;

    public KeyCode openKey = KeyCode.BackQuote;
    public Rect position = new Rect(10,10,512,512);

    private bool _autoClear = false;
    /// <summary>
    /// Seconds since a message's last update after which Autoclear removes it, 180 here.
    /// </summary>
    private int _dethTime = 180;

    public void Start() 
    {
        Application.RegisterLogCallback(LogCallback);
    }

    private void OnDestroy()
    {
        Application.RegisterLogCallback(null);
    }

    #region Log System Entries

    private void LogCallback(string condition, string stackTrace, LogType type) 
    {
        // Log types not matched below keep white.
        var clr = Color.white;

        switch(type) 
        {
            case LogType.Log:
                clr = Color.white;
                break;

            case LogType.Assert:  
            case LogType.Error:
            case LogType.Exception :
                clr = Color.red;
                break;

            case LogType.Warning:
                clr = Color.yellow;
                break;
        }

        // The text is prefixed with the log type, for example "Warning : low ammo", and the stack
        // trace and color are passed along.
        Console.Log("UNITY DEBUG",string.Format("{0} : {1}", type, condition), stackTrace, clr);
    }

    #endregion

#region GUI

    private void OnGUI() 
    {
        if (!_show)
            return;

        // The returned rect is stored back so a drag moves the window on later frames.
        position = GUI.Window(3280704, position, ConsoleWindow, "Obvobex Console");
    }

    private void Update()
    {
        if (Input.GetKeyDown(openKey))
            _show = !_show;
    }

    private void ConsoleWindow(int windowID) 
    {
        if (Console.entries == null) 
        {
            Debug.Log("No Entries Dictionary");
            return;
        }

        DrawHeader();

        // The content area is a fixed 5000 units tall with an always-visible vertical scrollbar.
        _scroll = GUI.BeginScrollView(new Rect(5,45, position.width - 10,position.height - 50),_scroll, new Rect(0,5,position.width - 20,5000), false, true);

        // Keys to drop are gathered here and removed after the loop, so the entries collection is
        // not modified while it is enumerated.
        var emptyKeys = new List<object>();

        foreach (var entry in Console.entries) 
        {
            // Remaining time to expiry in hundredths of a second. A group updated 5 s ago has 5000
            // ms left, so len is 50 and the lerp factor 10 / 50 = 0.2 moves its color 20% toward
            // quarter alpha. Once less than one whole second remains, the Seconds check fails and
            // quarter alpha is used directly.
            var len = (entry.Value.lastTime.AddSeconds(LifeTime) - DateTime.Now).TotalMilliseconds * 0.01f;
            GUI.color = (entry.Value.lastTime.AddSeconds(LifeTime) - DateTime.Now).Seconds > 0 
                ? Color.Lerp(entry.Value.color, entry.Value.color.A(0.25f), (float)(LifeTime / len)) 
                    : entry.Value.color.A(0.25f);

            using (new Layout.Horizontal()) 
            {
                // A group whose owner is null while noMonobeh is false is queued for removal; the
                // same key can be queued again below, which the ContainsKey check at the end
                // tolerates.
                if (entry.Value.owner == null && !entry.Value.noMonobeh)
                    emptyKeys.Add(entry.Key);

                entry.Value.open = GUILayout.Toggle(entry.Value.open, 
                    string.Format("{0}, ({1}) (Events : {2})", entry.Key, (entry.Value.owner != null ? entry.Value.owner.name : "non MonoBehaviour"), entry.Value.GetMessageHolder().Count));
            }

            if (entry.Value.GetMessageHolder().Count == 0)
                emptyKeys.Add(entry.Key);

            // Stale messages are pruned only in the Repaint pass, so the Layout pass before it
            // sees the same controls. Their keys are collected first and removed after the loop so
            // the holder is not changed mid-enumeration. With the default 180, a message last
            // updated 200 s ago is removed.
            if (_autoClear && Event.current.type == EventType.Repaint) 
            {
                List<string> toRemove = null;

                foreach (var kvp in entry.Value.GetMessageHolder()) 
                {
                    if ((DateTime.Now - kvp.Value.lastTime).TotalSeconds > _dethTime) 
                    {
                        if (toRemove == null)
                            toRemove = new List<string>();

                        toRemove.Add(kvp.Key);
                    }
                }

                if (toRemove != null) 
                    foreach (var key in toRemove) 
                        entry.Value.RemoveEntry(key);
            }

            if (!entry.Value.open)
                continue;

            foreach (var n in entry.Value.GetMessageHolder()) 
            {
                GUI.color = Color.white;
                n.Value.open = GUILayout.Toggle(n.Value.open, 
                    new GUIContent(string.Format("Show History (messages : {0})", n.Value.history.Count), "Show last 128 records"));

                using (new Layout.Horizontal()) 
                {
                    // Time parts are not zero-padded, so 09:05:03.042 shows as 9:5:3:42.
                    var time = string.Format("{0}:{1}:{2}:{3}",
                        n.Value.lastTime.TimeOfDay.Hours.ToString(),
                        n.Value.lastTime.TimeOfDay.Minutes.ToString(),
                        n.Value.lastTime.TimeOfDay.Seconds.ToString(),
                        n.Value.lastTime.Millisecond.ToString());
                    GUILayout.Label(time, GUILayout.Width(90));
                    
                    len = (n.Value.lastTime.AddSeconds(LifeTime) - DateTime.Now).TotalMilliseconds * 0.01f;
                    GUI.color = (n.Value.lastTime.AddSeconds(LifeTime) - DateTime.Now).Seconds > 0 
                        ? Color.Lerp(n.Value.color, n.Value.color.A(0.25f), (float)(LifeTime / len)) 
                            : n.Value.color.A(0.25f);

                    GUILayout.Label(string.Format("{0}\n{1}", n.Key, n.Value.Value));
                    GUILayout.Space(-60);
                    GUI.color = Color.white;
                }

                if (n.Value.open) 
                {
                    n.Value.scroll = GUILayout.BeginScrollView(n.Value.scroll,
                        false, true,
                        GUI.skin.horizontalScrollbar,
                        GUI.skin.verticalScrollbar,
                        GUI.skin.textArea,
                        GUILayout.Width(position.width - 45),
                        GUILayout.MinHeight(256));

                    var i = 0;

                    // Only the first HistorySteps records are listed; the break sits inside the
                    // using block, so Dispose still closes the horizontal group.
                    foreach (var debugItem in n.Value.history) 
                    {
                        using (new Layout.Horizontal()) 
                        {
                            var time = string.Format("{0}:{1}:{2}:{3}",
                                debugItem.lastTime.TimeOfDay.Hours.ToString(),
                                debugItem.lastTime.TimeOfDay.Minutes.ToString(),
                                debugItem.lastTime.TimeOfDay.Seconds.ToString(),
                                debugItem.lastTime.Millisecond.ToString());
                            GUILayout.Label(time, GUILayout.Width(100));

                            GUILayout.TextArea(string.Format("{0}\n{1}", n.Key, debugItem.Value));

                            if (++i == HistorySteps)
                                break;
                        }
                    }

                    GUILayout.EndScrollView();
                    GUILayout.FlexibleSpace();
                }

                GUI.color = Color.white;
                // A full-width empty box serves as a divider between messages.
                GUILayout.Box(string.Empty, GUILayout.Height(-1), GUILayout.ExpandWidth(true));
            }

            GUI.color = Color.white;
        }

        // Group removal also waits for Repaint, keeping the Layout and Repaint passes of one frame
        // consistent.
        if (Event.current.type == EventType.Repaint && emptyKeys.Count > 0) 
        {
            foreach (var key in emptyKeys) 
            {
                if (Console.entries.ContainsKey(key))
                    Console.entries.Remove(key);
            }

            emptyKeys.Clear();
        }

        GUI.EndScrollView();
        // Called last so the controls above get mouse events before the window drag does.
        GUI.DragWindow();
    }

    /// <summary>
    /// Draws the title strip and the button row. Clear empties the whole console, Collapse folds
    /// every group and resets the scroll, Close hides the window and resets the scroll, and the
    /// toggle switches Autoclear.
    /// </summary>
    private void DrawHeader() 
    {
        GUI.Box(new Rect(0,0,position.width,18), string.Empty);

        using (new Layout.Horizontal()) 
        {
            // Left margin of 10 pixels, taken from LifeTime.
            GUILayout.Space(LifeTime);

            if (GUILayout.Button(new GUIContent("Clear","Clear all entries"), GUILayout.Width(60)))
                Console.ClearAll();

            if (GUILayout.Button(new GUIContent("Collapse", "Collaps all foldouts"), GUILayout.Width(70))) 
            {
                foreach (var t in Console.entries)
                    t.Value.open = false;

                _scroll = Vector2.zero;
            }

            if (GUILayout.Button(new GUIContent("Close","Close Obvobex Console"), GUILayout.Width(60))) 
            {
                _show = false;
                _scroll = Vector2.zero;
            }

            using (new Layout.Vertical()) 
            {
                GUILayout.Space(1f);

                using (new Layout.Horizontal()) 
                {
                   _autoClear = GUILayout.Toggle(_autoClear, "Autoclear");
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Disabling this component empties the console, so nothing logged earlier survives it.
    /// </summary>
    void OnDisable()
    {
        Console.ClearAll();
    }
}

#region Layout Section

namespace Obvobex 
{
    /// <summary>
    /// Disposable scopes for GUILayout groups: each constructor opens a group and Dispose closes it
    /// once. The _disposed flag stops a repeated Dispose from issuing a second end call that would
    /// unbalance the layout.
    /// </summary>
    public class Layout 
    {
        public class Horizontal : IDisposable 
        {
            private bool _disposed;

            public Horizontal() { GUILayout.BeginHorizontal(); }

            public void Dispose() 
            {
                if (_disposed)
                    return;

                GUILayout.EndHorizontal();
                _disposed = true;
            }
        }

        /// <summary>
        /// Places an expanding empty label before and after its contents, so inside a horizontal
        /// group the contents are pushed toward the middle.
        /// </summary>
        public class AlignToCenter : IDisposable 
        {
            private bool _disposed;

            public AlignToCenter() 
            {
                GUILayout.Label(string.Empty, GUILayout.ExpandWidth(true));
            }

            public void Dispose() 
            {
                if (_disposed)
                    return;

                GUILayout.Label(string.Empty, GUILayout.ExpandWidth(true));
                _disposed = true;
            }
        }

        public class Vertical : IDisposable 
        {
            private bool _disposed;

            public Vertical() { GUILayout.BeginVertical(); }

            public void Dispose() 
            {
                if (_disposed)
                    return;

                GUILayout.EndVertical();
                _disposed = true;
            }
        }

        /// <summary>
        /// Opens a layout area at a fixed rect; it must be disposed within the same GUI call that
        /// created it.
        /// </summary>
        public class Area : IDisposable 
        {
            private bool _disposed;

            public Area(Rect rect) 
            {
                GUILayout.BeginArea(rect);
            }

            public void Dispose() 
            {
                if (_disposed)
                    return;

                GUILayout.EndArea();
                _disposed = true;
            }
        }
    }
}

#endregion
