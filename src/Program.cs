using System;

using Lumenera.USB;
using LucamError = Lumenera.USB.dll.LucamError;
using LucamProperty = Lumenera.USB.dll.LucamProperty;


namespace CoolingAppNote
{
    class Program
    {
        /// <summary>
        /// Origin of the menu area, taken right after clearing, so all WriteAt positions are
        /// relative to it.
        /// </summary>
        protected static int origRow;
        protected static int origCol;

        /// <summary>
        /// Writes the text string at the specified position
        /// </summary>
        /// <param name="s">String to write</param>
        /// <param name="x">x-coordinate, starting at 0 in the top left corner of window</param>
        /// <param name="y">y-coordinate, starting at 0 in the top left corner of window</param>
        protected static void WriteAt(string s, int x, int y)
        {
            try
            {
                // A position outside the console buffer throws; the screen is then cleared and the
                // message shown instead of stopping the program.
                Console.SetCursorPosition(origCol + x, origRow + y);
                Console.Write(s);
            }
            catch (ArgumentOutOfRangeException e)
            {
                Console.Clear();
                Console.WriteLine(e.Message);
            }
        }

        static void Main(string[] args)
        {
            // Intial values:
            bool writeMessage = true;
            // These flags only mirror what this program last requested; they are never read back
            // from the camera.
            bool coolingFanOn = false;
            bool coolingOn = false;
            // coolingBothOn is true only when both the fan and the cooler were switched on.
            bool coolingBothOn = false;
            bool displayTemperature = false;
            bool exitReq = false;

            IntPtr cam = IntPtr.Zero;
            ConsoleKeyInfo cki = new ConsoleKeyInfo(); // cki is local and not used outside the scope in which it is declared
            // Default target used when cooling is enabled before a value is entered with F2.
            float targetTemp = 10;
            // Result of the last fan or cooler change; a failure is thrown to the catch below.
            LucamException lucamException;

            try
            {
                // Clearing screen
                Console.Clear();

                origRow = Console.CursorTop;
                origCol = Console.CursorLeft;

                // Open the first camera detected on the USB chain:
                cam = api.CameraOpen(1);

                // Nothing runs and nothing is switched off when no valid camera is opened.
                if (api.IsCameraValid(cam))
                {
                    // Current State of the applications:                
                    // - Detect if sensor cooling can be enable.
                    // - Display current fan status.
                    //
                    do
                    {
                        // Display Help header
                        if (writeMessage)
                        {
                            // Prints blank lines before the menu is drawn at the saved origin.
                            Console.WriteLine("\n\n");
                            // Trailing spaces overwrite any longer value left over from an earlier
                            // draw.
                            WriteAt(string.Format("Current temperature target: {0}                          ", targetTemp), 0, 0);
                            WriteAt(string.Format("F1- Help"), 0, 1);
                            WriteAt(string.Format("F6- Toggle cooling only"), 0, 2);
                            WriteAt(string.Format("F2- Enter new target."), 0, 3);
                            WriteAt(string.Format("ESC- EXIT"), 0, 4);

                            WriteAt(string.Format("F5- Toggle fan only."), 25, 1);
                            WriteAt(string.Format("F7- Toogle All Cooling."), 25, 2);
                            WriteAt(string.Format("F4- Display temperature continously."), 25, 3);
                            writeMessage = false; // Write once
                        }

                        // Detect key pressed:
                        if (Console.KeyAvailable)
                        {
                            // Read keyboard value, execute the corresponding function, as defined above.
                            // Note that interface is not specified so Console will be ussed.
                            cki = Console.ReadKey(true);

                            // Perform an action depending on the keyboard key pressed.
                            switch (cki.Key)
                            {
                                case ConsoleKey.F1: // Write Help:
                                    writeMessage = true;
                                    break;
                                case ConsoleKey.F2:
                                    try
                                    {
                                        // Asks for next temperature target.
                                        WriteAt("Please enter a new target temperature.\n", 0, 6);
                                        // ReadLine blocks the loop, so the temperature display
                                        // stops updating while the user types.
                                        string strTemperature = Console.ReadLine();
                                        // A text that cannot be converted throws here, so
                                        // targetTemp keeps its old value and the catch shows the
                                        // message.
                                        targetTemp = Convert.ToSingle(strTemperature);
                                        WriteAt("                                        ", 0, 7);
                                        WriteAt("                                        ", 0, 6);
                                        WriteAt("If cooling is enable, disable and re-enable.             ", 0, 10);
                                        writeMessage = true;
                                        // Enabling again with the new target also switches the fan
                                        // on, whatever F5 last set.
                                        if(coolingOn || coolingBothOn)
                                        {
                                            lucamException = LuCamCooling.EnableCooling(cam, targetTemp, true); //Re-Enable Cooling
                                            if (lucamException.lucamError != LucamError.LUCAM_SUCCESS)
                                                throw lucamException;
                                        }
                                    }
                                    catch (LucamException)
                                    {
                                        // A camera error is not an invalid value: it ends the program.
                                        throw;
                                    }
                                    catch
                                    {
                                        WriteAt("temperature value is not valid                      ", 0, 10);
                                    }
                                    break;
                                // F4 is ignored unless some cooling or fan state is on; when
                                // turned off, the menu is drawn again.
                                case ConsoleKey.F4:
                                    // Do nothing if cooling is disabled.
                                    if (!(coolingBothOn || coolingOn || coolingFanOn))
                                        break;

                                    // Enable or disable temperature values.
                                    displayTemperature = !displayTemperature;

                                    // Clear screen if temperature display is disable.
                                    if (!displayTemperature)
                                        writeMessage = true; // Re-draw menu.
                                    break;
                                case ConsoleKey.F5:
                                    //Enable or disable Fan:
                                    coolingFanOn = !coolingFanOn; //Toggle State

                                    // Update Cooling status:
                                    if (coolingFanOn && coolingOn)
                                        coolingBothOn = true;
                                    else
                                        coolingBothOn = false;

                                    // A returned error is thrown, which ends the program with it.
                                    lucamException = LuCamCooling.CoolingFanEnable(cam, coolingFanOn);
                                    if (lucamException.lucamError != LucamError.LUCAM_SUCCESS)
                                        throw lucamException;
                                    break;
                                case ConsoleKey.F6:
                                    coolingOn = !coolingOn;

                                    // Update Cooling status:
                                    if (coolingFanOn && coolingOn)
                                        coolingBothOn = true;
                                    else
                                        coolingBothOn = false;

                                    // Uses the target overload, which writes targetTemp along with
                                    // the cooler flag.
                                    lucamException = LuCamCooling.CoolingEnable(cam, targetTemp, coolingOn);
                                    if (lucamException.lucamError != LucamError.LUCAM_SUCCESS)
                                        throw lucamException;
                                    break;
                                case ConsoleKey.F7:
                                    coolingBothOn = !coolingBothOn;
                                    // F7 sets all three flags to the same value, so it turns
                                    // everything on or off, even after mixed F5/F6 toggles.
                                    coolingOn = coolingFanOn = coolingBothOn;
                                    lucamException = LuCamCooling.EnableCooling(cam, targetTemp, coolingBothOn);
                                    if (lucamException.lucamError != LucamError.LUCAM_SUCCESS)
                                        throw lucamException;
                                    break;
                                case ConsoleKey.Escape:
                                    exitReq = true;
                                    break;
                                default:
                                    break;
                            }
                        }

                        // Display temperature header if requested:
                        if (displayTemperature)
                        {
                            // Display temperature of the camera if cooling/fan is on.
                            if (coolingBothOn || coolingOn)
                                WriteAt(string.Format("Temperature :{0} Celcius                            ",
                                                      api.GetProperty(cam, LucamProperty.LUCAM_PROP_COOLER)), 0, 10);
                            else
                                WriteAt("Temperature : N/A Celcius                                  ", 0, 10);
                        }
                    } while (!exitReq);

                    // Disable all cooling and fan when done.
                    lucamException = LuCamCooling.EnableCooling(cam, false);
                    if (lucamException.lucamError != LucamError.LUCAM_SUCCESS)
                        throw lucamException;
                }
            }
            catch (LucamException e)
            {
                // close prpzgram.
                Console.WriteLine(string.Format("\n\nExiting program du to Error #{0}: {1}", e.lucamError, e.Message));
            }
            finally
            {
                // Release the camera on every exit path.
                api.CameraClose(cam);
            }
        }
    }
}
