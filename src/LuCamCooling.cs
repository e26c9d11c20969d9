using System;

using Lumenera.USB;
using LucamError = Lumenera.USB.dll.LucamError;
using LucamProperty = Lumenera.USB.dll.LucamProperty;
using LucamPropertyFlag = Lumenera.USB.dll.LucamPropertyFlag;

namespace CoolingAppNote
{
    /// <summary>
    /// Each method returns a LucamException instead of throwing; lucamError equal to LUCAM_SUCCESS
    /// means every step succeeded.
    /// </summary>
    public class LuCamCooling
    {
        #region Simple sample
        //
        //    The following code is a very basic sample of how cooling can be enable.
        //
        //
        /// <summary>
        /// Enable of disable the camera cooling fan.
        /// </summary>
        /// <param name="cam">Handle to the camera</param>
        /// <param name="enable">True to enable cooling, false otherwose</param>
        /// <returns></returns>
        public static LucamException CoolingFanEnable(IntPtr cam, bool enable)
        {
            // The value read back is written unchanged; only the USE flag decides whether the fan
            // runs.
            float fan;
            // A LUCAM_SUCCESS instance is the "no error" result returned when nothing fails.
            LucamException lucamException = new LucamException(LucamError.LUCAM_SUCCESS, null);

            try
            {
                LucamPropertyFlag lucamPropertyFlag;
                // Reading first keeps the camera's current value and flags so that enabling adds
                // USE to them instead of replacing them.
                if (!dll.LucamGetProperty(cam,       // Handle to the Lucam object to use
                                      LucamProperty.LUCAM_PROP_COOLER_FAN,            // Property ID to be retrieved
                                      out fan,
                                      out lucamPropertyFlag)
                    )
                {
                    // Failed to read the value from the camera:
                    throw new LucamException(api.LastError(cam),
                                             "Could not get the status of the fan.");
                }

                // Set the cooling flag:
                if (enable)
                    api.SetProperty(cam, LucamProperty.LUCAM_PROP_COOLER_FAN, fan, lucamPropertyFlag | LucamPropertyFlag.USE);
                else
                    api.SetProperty(cam, LucamProperty.LUCAM_PROP_COOLER_FAN, fan, 0);
            }
            catch (LucamException e)
            {
                // Errors come back as the return value rather than being rethrown, so callers must
                // check lucamError.
                lucamException = e;
            }

            return lucamException;
        }

        /// <summary>
        /// Enable or disable the cooling of the camera
        /// </summary>
        /// <param name="cam">Handle to the camera</param>
        /// <param name="enable">True to enable cooling, false otherwose</param>
        /// <returns></returns>
        public static LucamException CoolingEnable(IntPtr cam, bool enable)
        {
            float cooler;
            LucamException lucamException = new LucamException(LucamError.LUCAM_SUCCESS, null);

            try
            {
                LucamPropertyFlag lucamPropertyFlag;
                // The current cooler value is kept, so this overload leaves the target as it is on
                // the camera.
                if (!dll.LucamGetProperty(cam,       // Handle to the Lucam object to use
                                      LucamProperty.LUCAM_PROP_COOLER,            // Property ID to be retrieved
                                      out cooler,
                                      out lucamPropertyFlag)
                    )
                    {
                        // Failed to read the value from the camera:
                        throw new LucamException(api.LastError(cam), "Could not read cooling status");
                    }

                // Set the cooling flag:
                if (enable)
                    api.SetProperty(cam, LucamProperty.LUCAM_PROP_COOLER, cooler, lucamPropertyFlag | LucamPropertyFlag.USE);
                else
                    api.SetProperty(cam, LucamProperty.LUCAM_PROP_COOLER, cooler, 0);
            }
            catch (LucamException e)
            {
                // Any LucamException from the get or set ends up here and is returned, not thrown.
                lucamException = e;
            }

            return lucamException;
        }

        /// <summary>
        /// Enable or disable the cooling of the camera (using auto mode)
        /// </summary>
        /// <param name="cam">Handle to the camera</param>
        /// <param name="enable">True to enable cooling, false otherwose</param>
        /// <returns></returns>
        public static LucamException CoolingEnable(IntPtr cam, float target, bool enable)
        {
            // The given target is written on both paths, so disabling also stores it.
            LucamException lucamException = new LucamException(LucamError.LUCAM_SUCCESS, null);

            try
            {
                // Set the cooling flag:
                if (enable)
                    api.SetProperty(cam, LucamProperty.LUCAM_PROP_COOLER, target, LucamPropertyFlag.USE);
                else
                    api.SetProperty(cam, LucamProperty.LUCAM_PROP_COOLER, target, 0);
            }
            catch (LucamException e)
            {
                lucamException = e;
            }

            return lucamException;
        }
        #endregion

        #region Extended Sample

        /// <summary>
        ///  Enable Cooling, use this to enable cooling from an external host pc.
        /// </summary>
        /// <param name="cam">handle to the camera</param>
        public static LucamException EnableCooling(IntPtr cam, bool enable)
        {
            // Intialization:
            LucamException lucamException = new LucamException(LucamError.LUCAM_SUCCESS, null);

            // The fan is switched before the cooler; if the fan call fails, the cooler is left as
            // it was and the fan error is returned.
            try
            {
                // Enable/Disable the fan:
                lucamException = CoolingFanEnable(cam, enable);

                // If not error set, continue;
                if (lucamException.lucamError == LucamError.LUCAM_SUCCESS)
                {
                    // Enable/Disable Cooler
                    lucamException = CoolingEnable(cam, enable);
                }
            }
            catch (LucamException e)
            {
                // Exception in Lucam API functions
                lucamException = e;
            }

            // Holds the first failure of the fan or cooler step, or the success value.
            return lucamException;
        }

        /// <summary>
        ///  Enable Cooling, use this to enable cooling from an external host pc.
        /// </summary>
        /// <param name="cam">handle to the camera</param>
        public static LucamException EnableCooling(IntPtr cam, float target, bool enable)
        {
            // Intialization:
            LucamException lucamException = new LucamException(LucamError.LUCAM_SUCCESS, null);

            // Same order as the overload without a target, but the cooler step writes the given
            // target instead of the current value.
            try
            {
                // Enable/Disable the fan:
                lucamException = CoolingFanEnable(cam, enable);

                // If not error set, continue;
                if (lucamException.lucamError == LucamError.LUCAM_SUCCESS)
                {
                    // Enable/Disable Cooler
                    lucamException = CoolingEnable(cam, target, enable);
                }
            }
            catch (LucamException e)
            {
                // Exception in Lucam API functions
                lucamException = e;
            }

            return lucamException;
        }
        #endregion
    }
}
