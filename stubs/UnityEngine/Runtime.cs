// Stand-in for the Unity engine: time, keyboard input, logging, the application, coroutine waits,
// scriptable objects and the inspector attributes.
using System;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The last frame's length, scaled by timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { Backspace, Return, Escape, KeypadEnter, LeftShift, RightShift, F1 }

    public static class Input
    {
        /// <summary>The text typed during the last frame.</summary>
        public static string inputString { get; internal set; } = "";
        public static bool GetKey(KeyCode key) { return Host.held.Contains(key) || Host.down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Host.down.Contains(key); }
    }

    /// <summary>Writes to the console's error stream, so the game's own output stays apart.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
    }

    public static class Application
    {
        public static string persistentDataPath { get { return Host.DataPath; } }

        /// <summary>Sends OnApplicationQuit to every live script; the host decides when to stop.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) Host.Call(b, "OnApplicationQuit", null);
        }
    }

    /// <summary>Suspends a coroutine for the given time, scaled by Time.timeScale.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public sealed class Sprite : Object { }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { }
}
