/*
 * Holds a process-wide logger slot; reading it while unset returns the shared no-op logger instead
 * of null.
 */
namespace Valvonix.WheelPickerCore
{
    public static class Config
    {
        private static ILogger nativeLogger;

        public static ILogger NativeLogger
        {
            get { return nativeLogger ?? NoLogger.Instance; }
            set { nativeLogger = value; }
        }

        public static bool HasNativeLogger => nativeLogger != null;
    }
}
