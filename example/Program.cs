/*
 * Drives one analog output card through the pac8024W calls in the order a caller needs. It
 * initialises slot 0 and stops if that fails. It prints library and firmware information, then
 * sets 2.5 V on channel 0 and 0.012 A on channel 1, reading each back in units and as a raw code.
 * Last, it prints calibration spans and gain/offset values.
 */
using System;
using pac8024WNet;

namespace example
{
    ///////////////////////////////////////////////////////////////////////////////
    /// \class Program
    /// \brief Uses the pac8024W library as a caller would: initialises a slot,
    /// writes a voltage and a current and prints what the card reports.
    ///////////////////////////////////////////////////////////////////////////////
    public class Program
    {
        public static void Main()
        {
            Int16 slot = 0, vCh = 0, iCh = 1;

            Int16 status = pac8024W.Init(slot);
            Console.WriteLine("Init slot {0}: status {1}", slot, status);
            // A nonzero status ends the program before any value is written to the card.
            if (status != 0)
                return;

            Int16 version = pac8024W.LibVersion();
            // The high nibble prints as the major number and the low byte as the minor, so 0x1001
            // prints as "1.1"; bits 8 to 11 are not shown.
            Console.WriteLine("Library version: {0}.{1}", (version >> 12) & 0xF, version & 0xFF);
            Console.WriteLine("Library date: {0}", pac8024W.LibDate());
            Console.WriteLine("Firmware version: 0x{0:X4}", pac8024W.FirmwareVersion(slot));

            pac8024W.VoltageOut(slot, vCh, 2.5f);
            Console.WriteLine("Channel {0} voltage: {1} V, hex 0x{2:X4}", vCh,
                pac8024W.VoltageOut_Readback(slot, vCh), pac8024W.VoltageOut_Hex_Readback(slot, vCh));

            pac8024W.CurrentOut(slot, iCh, 0.012f);
            Console.WriteLine("Channel {0} current: {1} A, hex 0x{2:X4}", iCh,
                pac8024W.CurrentOut_Readback(slot, iCh), pac8024W.CurrentOut_Hex_Readback(slot, iCh));

            // Both ref arguments must be assigned before the call, and the same pair is reused for
            // the second call.
            int max = 0, min = 0;
            pac8024W.Voltage_Gain(slot, vCh, ref max, ref min);
            Console.WriteLine("Channel {0} voltage gain: max {1}, min {2}", vCh, max, min);
            pac8024W.Current_Gain(slot, vCh, ref max, ref min);
            Console.WriteLine("Channel {0} current gain: max {1}, min {2}", vCh, max, min);

            // Calibration types 1 and 2 are read in turn for the voltage channel.
            for (int type = 1; type <= 2; type++)
            {
                // Declared inside the loop, so each type starts again from zero.
                float gain = 0, offset = 0;
                pac8024W.ReadGainOffsetInfo(slot, vCh, type, ref gain, ref offset);
                Console.WriteLine("Channel {0} type {1} gain {2}, offset {3}", vCh, type, gain, offset);
            }
        }
    }
}
