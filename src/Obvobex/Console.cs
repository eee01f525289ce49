/*
 * The shared store that ObvobexConsoleRuntime draws. Entries are groups keyed by the group's name;
 * each group holds its messages keyed by the message text. Log creates or updates the group and
 * the message, stamping both with the current time and color, and puts the new value at the front
 * of the message's history. ColorExtensions gives a color with another alpha.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Obvobex
{
    public static class Console
    {
        public static Dictionary<object, ConsoleEntry> entries = new Dictionary<object, ConsoleEntry>();

        public static void Log(object group, string key, string value, Color color)
        {
            ConsoleEntry entry;

            // A group made here is a plain one, with no MonoBehaviour owner.
            if (!entries.TryGetValue(group, out entry))
            {
                entry = new ConsoleEntry();
                entry.noMonobeh = true;
                entries.Add(group, entry);
            }

            var now = DateTime.Now;
            entry.lastTime = now;
            entry.color = color;

            var messages = entry.GetMessageHolder();
            ConsoleMessage message;

            if (!messages.TryGetValue(key, out message))
            {
                message = new ConsoleMessage();
                messages.Add(key, message);
            }

            message.lastTime = now;
            message.color = color;
            message.Value = value;

            // Newest first.
            var item = new ConsoleHistoryItem();
            item.lastTime = now;
            item.Value = value;
            message.history.Insert(0, item);
        }

        public static void ClearAll()
        {
            entries.Clear();
        }
    }

    public class ConsoleEntry
    {
        public DateTime lastTime;
        public Color color;
        public MonoBehaviour owner;
        public bool noMonobeh;
        public bool open;

        private Dictionary<string, ConsoleMessage> _messages = new Dictionary<string, ConsoleMessage>();

        public Dictionary<string, ConsoleMessage> GetMessageHolder()
        {
            return _messages;
        }

        public void RemoveEntry(string key)
        {
            _messages.Remove(key);
        }
    }

    public class ConsoleMessage
    {
        public string Value;
        public DateTime lastTime;
        public Color color;
        public bool open;
        public Vector2 scroll;
        public List<ConsoleHistoryItem> history = new List<ConsoleHistoryItem>();
    }

    public class ConsoleHistoryItem
    {
        public DateTime lastTime;
        public string Value;
    }

    public static class ColorExtensions
    {
        public static Color A(this Color c, float alpha)
        {
            c.a = alpha;
            return c;
        }
    }
}
