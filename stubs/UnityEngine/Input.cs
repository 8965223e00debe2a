// Stand-in for the Unity engine's devices (not Unity itself): one finger, keys and what is under
// the finger are set by the host's typed commands; there is no mouse.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    public enum KeyCode { Escape = 27, A = 97, B = 98, Y = 121 }

    public static class Input
    {
        static Touch touch;
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static int touchCount { get; private set; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        /// <summary>The host's finger: one touch in this phase until ClearTouch.</summary>
        public static void SetTouch(TouchPhase phase, Vector2 deltaPosition)
        {
            touch = new Touch { phase = phase, deltaPosition = deltaPosition };
            touchCount = 1;
        }
        public static void ClearTouch() { touchCount = 0; }
        public static Touch GetTouch(int index) { return touch; }

        /// <summary>The key is down during the next frame only.</summary>
        public static void PressKey(KeyCode key) { pressed.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        internal static void EndFrame() { pressed.Clear(); }

        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static float GetAxis(string axisName) { return 0; }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get; } = new Camera();
        public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = position }; }
    }

    public static class Physics
    {
        /// <summary>What is under the finger, set by the host; every ray hits it.</summary>
        public static Transform Under;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { transform = Under };
            return Under != null;
        }
    }

    public struct LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Card" };
        public int value;
        public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; } = new EventSystem();
        public bool IsPointerOverGameObject() { return Physics.Under != null; }
        public bool IsPointerOverGameObject(int pointerId) { return Physics.Under != null; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
