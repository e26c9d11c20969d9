/*
 * Drives LuCamCooling's fan and cooler calls against the simulated camera, then reads back each
 * property's stored value and flags to check what was written. Each test opens its own handle, so
 * every property starts at 0 with no flags and no test depends on another. Failures are checked
 * through the returned lucamError, since a thrown exception would fail the test.
 */
using System;
using CoolingAppNote;
using Lumenera.USB;
using Xunit;
using LucamError = Lumenera.USB.dll.LucamError;
using LucamProperty = Lumenera.USB.dll.LucamProperty;
using LucamPropertyFlag = Lumenera.USB.dll.LucamPropertyFlag;

namespace CoolingAppNote.Tests
{
    public class LuCamCoolingTests
    {
        /// <summary>
        /// The read is asserted to succeed, so a handle that is not open fails the test here
        /// instead of returning the zero defaults.
        /// </summary>
        static (float value, LucamPropertyFlag flags) Read(IntPtr cam, LucamProperty property)
        {
            Assert.True(dll.LucamGetProperty(cam, property, out float value, out LucamPropertyFlag flags));
            return (value, flags);
        }

        [Fact]
        public void FanTogglesTheUseFlag() // F5
        {
            IntPtr cam = api.CameraOpen(1);
            Assert.Equal(LucamError.LUCAM_SUCCESS, LuCamCooling.CoolingFanEnable(cam, true).lucamError);
            Assert.Equal(LucamPropertyFlag.USE, Read(cam, LucamProperty.LUCAM_PROP_COOLER_FAN).flags);

            LuCamCooling.CoolingFanEnable(cam, false);
            Assert.Equal((LucamPropertyFlag)0, Read(cam, LucamProperty.LUCAM_PROP_COOLER_FAN).flags);
        }

        [Fact]
        public void CoolingOnlyWritesTheTargetWithUse() // F6
        {
            IntPtr cam = api.CameraOpen(1);
            LuCamCooling.CoolingEnable(cam, 10f, true);
            Assert.Equal((10f, LucamPropertyFlag.USE), Read(cam, LucamProperty.LUCAM_PROP_COOLER));
            // The fan flags stay 0, so CoolingEnable by itself leaves the fan untouched.
            Assert.Equal((LucamPropertyFlag)0, Read(cam, LucamProperty.LUCAM_PROP_COOLER_FAN).flags);

            LuCamCooling.CoolingEnable(cam, 10f, false);
            Assert.Equal((LucamPropertyFlag)0, Read(cam, LucamProperty.LUCAM_PROP_COOLER).flags);
        }

        [Fact]
        public void AllCoolingTurnsFanAndCoolerOnAtTheTarget() // F7, and F2's re-enable
        {
            IntPtr cam = api.CameraOpen(1);
            Assert.Equal(LucamError.LUCAM_SUCCESS, LuCamCooling.EnableCooling(cam, 5f, true).lucamError);
            Assert.Equal(LucamPropertyFlag.USE, Read(cam, LucamProperty.LUCAM_PROP_COOLER_FAN).flags);
            Assert.Equal((5f, LucamPropertyFlag.USE), Read(cam, LucamProperty.LUCAM_PROP_COOLER));
            // The simulated camera hands back the value last written, so reading the cooler gives
            // the target of 5.
            Assert.Equal(5f, api.GetProperty(cam, LucamProperty.LUCAM_PROP_COOLER)); // F4's display
        }

        [Fact]
        public void ExitTurnsBothOffAndKeepsTheTarget() // ESC
        {
            IntPtr cam = api.CameraOpen(1);
            LuCamCooling.EnableCooling(cam, -5f, true);

            Assert.Equal(LucamError.LUCAM_SUCCESS, LuCamCooling.EnableCooling(cam, false).lucamError);
            Assert.Equal((LucamPropertyFlag)0, Read(cam, LucamProperty.LUCAM_PROP_COOLER_FAN).flags);
            // Disabling clears the flag to 0 but keeps the stored target of -5.
            Assert.Equal((-5f, (LucamPropertyFlag)0), Read(cam, LucamProperty.LUCAM_PROP_COOLER));
        }

        [Fact]
        public void ErrorsOnAClosedCameraAreReturnedNotThrown()
        {
            // Only index 1 has a camera, so index 2 yields IntPtr.Zero; the calls below must
            // report a non-success error rather than throw.
            IntPtr cam = api.CameraOpen(2);
            Assert.False(api.IsCameraValid(cam));
            Assert.NotEqual(LucamError.LUCAM_SUCCESS, LuCamCooling.CoolingFanEnable(cam, true).lucamError);
            Assert.NotEqual(LucamError.LUCAM_SUCCESS, LuCamCooling.EnableCooling(cam, 10f, true).lucamError);
        }
    }
}
