// Stand-in for the camera's library Lumenera.USB and for the camera it drives, which can't be had
// here; written from its callers in src/ alone. One simulated camera is attached: each
// api.CameraOpen(1) gives a new handle to it, whose properties start at value 0 with no flags,
// until api.CameraClose releases it.
// The camera keeps, per property, the value and flags last set; it does not model the sensor
// warming or cooling, so the temperature read is the value last written.
using System;
using System.Collections.Generic;

namespace Lumenera.USB
{
    public static class dll
    {
        public enum LucamProperty
        {
            LUCAM_PROP_COOLER,
            LUCAM_PROP_COOLER_FAN
        }

        public enum LucamError
        {
            LUCAM_SUCCESS,
            LUCAM_NO_CAMERA // No camera at that index, or the handle is not an open camera.
        }

        [Flags]
        public enum LucamPropertyFlag
        {
            USE = 1
        }

        // Open handles, each with the value and flags last set per property.
        internal static readonly Dictionary<IntPtr, Dictionary<LucamProperty, (float value, LucamPropertyFlag flags)>> cameras = new();
        internal static LucamError lastError = LucamError.LUCAM_SUCCESS;

        public static bool LucamGetProperty(IntPtr cam, LucamProperty property, out float value, out LucamPropertyFlag flags)
        {
            value = 0;
            flags = 0;
            if (!cameras.TryGetValue(cam, out var properties))
            {
                lastError = LucamError.LUCAM_NO_CAMERA;
                return false;
            }
            if (properties.TryGetValue(property, out var stored))
                (value, flags) = stored;
            return true;
        }
    }

    public static class api
    {
        static int lastHandle;

        public static IntPtr CameraOpen(int index)
        {
            if (index != 1)
            {
                dll.lastError = dll.LucamError.LUCAM_NO_CAMERA;
                return IntPtr.Zero;
            }
            IntPtr cam = new IntPtr(++lastHandle);
            dll.cameras[cam] = new();
            return cam;
        }

        public static bool CameraClose(IntPtr cam)
        {
            if (dll.cameras.Remove(cam))
                return true;
            dll.lastError = dll.LucamError.LUCAM_NO_CAMERA;
            return false;
        }

        public static bool IsCameraValid(IntPtr cam)
        {
            return dll.cameras.ContainsKey(cam);
        }

        public static float GetProperty(IntPtr cam, dll.LucamProperty property)
        {
            if (!dll.LucamGetProperty(cam, property, out float value, out _))
                throw new LucamException(LastError(cam), "Could not get the property: the camera is not open.");
            return value;
        }

        public static void SetProperty(IntPtr cam, dll.LucamProperty property, float value, dll.LucamPropertyFlag flags)
        {
            if (!IsCameraValid(cam))
            {
                dll.lastError = dll.LucamError.LUCAM_NO_CAMERA;
                throw new LucamException(LastError(cam), "Could not set the property: the camera is not open.");
            }
            dll.cameras[cam][property] = (value, flags);
        }

        public static dll.LucamError LastError(IntPtr cam)
        {
            return dll.lastError;
        }
    }

    public class LucamException : Exception
    {
        public dll.LucamError lucamError;

        public LucamException(dll.LucamError error, string message) : base(message)
        {
            lucamError = error;
        }
    }
}
