// Stands in for the Unity engine: Input (touches given by the player, no location service on this device).
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public struct LocationInfo
    {
        public float latitude, longitude, altitude, horizontalAccuracy, verticalAccuracy;
        public double timestamp;
    }

    public class LocationService
    {
        public bool isEnabledByUser { get { return false; } }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get { return new LocationInfo(); } }
        public void Start(float desiredAccuracyInMeters = 10f, float updateDistanceInMeters = 10f) { status = LocationServiceStatus.Failed; }
        public void Stop() { status = LocationServiceStatus.Stopped; }
    }

    public static class Input
    {
        static Touch? touch;
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
        public static Touch GetTouch(int index) { return touch ?? throw new System.ArgumentException("Index out of bounds."); }
        public static LocationService location { get; } = new LocationService();

        /// <summary>Stand-in helper: one finger in that phase from the next frame (null lifts it). After a frame,
        /// Began becomes Stationary and Ended/Canceled lift the finger, as on a device.</summary>
        public static void SetTouch(TouchPhase? phase, float x = 640, float y = 360)
        {
            touch = phase.HasValue ? new Touch { phase = phase.Value, position = new Vector2(x, y) } : (Touch?)null;
        }

        /// <summary>Stand-in helper: as SetTouch(phase), with the finger over `over` (NGUI's UICamera.hoveredObject).</summary>
        public static void SetTouch(GameObject over, TouchPhase? phase) { UICamera.hoveredObject = over; SetTouch(phase); }

        internal static void EndFrame()
        {
            if (!touch.HasValue) return;
            var p = touch.Value.phase;
            if (p == TouchPhase.Ended || p == TouchPhase.Canceled) touch = null;
            else if (p == TouchPhase.Began || p == TouchPhase.Moved) SetTouch(TouchPhase.Stationary, touch.Value.position.x, touch.Value.position.y);
        }
    }
}
