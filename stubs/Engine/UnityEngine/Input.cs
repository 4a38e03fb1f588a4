// Stands in for the Unity engine: Input (touches given by the player; the location service's position from a setting).
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum LocationServiceStatus { Initializing, Running, Failed, Stopped }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public struct LocationInfo
    {
        public float latitude, longitude, altitude, horizontalAccuracy, verticalAccuracy;
        public double timestamp;
    }

    // The device's position is the setting UNITY_LOCATION=LAT,LON (decimal degrees); without it the service is off; a value that isn't two numbers fails it.
    public class LocationService
    {
        static string Setting { get { return System.Environment.GetEnvironmentVariable("UNITY_LOCATION"); } }
        public bool isEnabledByUser { get { return Setting != null; } }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get; private set; }
        public void Start(float desiredAccuracyInMeters = 10f, float updateDistanceInMeters = 10f)
        {
            string setting = Setting;
            if (setting == null) { status = LocationServiceStatus.Failed; return; }
            string[] p = setting.Split(',');
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            var number = System.Globalization.NumberStyles.Float;
            if (p.Length != 2 || !float.TryParse(p[0], number, inv, out float lat) || !float.TryParse(p[1], number, inv, out float lon)) { status = LocationServiceStatus.Failed; return; }
            lastData = new LocationInfo { latitude = lat, longitude = lon, timestamp = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
            status = LocationServiceStatus.Running;
        }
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
