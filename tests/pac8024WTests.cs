/*
 * Checks the pac8024W wrapper with xUnit facts covering string decoding, library version and date,
 * and slot initialisation. Other facts cover voltage and current output read back in units and as
 * raw codes, and calibration spans and gains. Each fact that writes outputs first initialises its
 * own slot (2, 3 or 4), so no output state is shared between facts.
 */
using System;
using System.Globalization;
using System.Text;
using Xunit;

namespace pac8024WNet.Tests
{
    ///////////////////////////////////////////////////////////////////////////////
    /// \class pac8024WTests
    /// \brief One test a job of pac8024W, run against the stand-in driver library
    /// in stubs/. Each test uses its own slot, so no test depends on another's state.
    ///////////////////////////////////////////////////////////////////////////////
    public class pac8024WTests
    {
        [Fact]
        public void Arr2Str_DecodesUtf16LittleEndian()
        {
            // Encoding.Unicode gives UTF-16 little-endian bytes, two per character, and µ checks
            // that a non-ASCII character survives decoding.
            byte[] buffer = Encoding.Unicode.GetBytes("Kanal 5 µA");
            Assert.Equal("Kanal 5 µA", pac8024W.Arr2Str(buffer));
        }

        [Fact]
        public void LibraryInfo_GivesVersionAndDate()
        {
            Assert.Equal((Int16)0x1001, pac8024W.LibVersion());
            string date = pac8024W.LibDate();
            // The date must come back with no trailing NUL characters.
            Assert.DoesNotContain('\0', date);
            // ParseExact throws on a mismatch, which fails the fact. AllowInnerWhite accepts
            // padding such as two spaces before a one-digit day.
            DateTime.ParseExact(date, "MMM d yyyy", CultureInfo.InvariantCulture,
                DateTimeStyles.AllowInnerWhite);
        }

        [Fact]
        public void Init_InRangeGivesFirmware_OutOfRangeFails()
        {
            Assert.Equal((Int16)0, pac8024W.Init(1));
            Assert.True(pac8024W.FirmwareVersion(1) >= 0);
            // Slot 40 is expected to be rejected with a nonzero status.
            Assert.NotEqual((Int16)0, pac8024W.Init(40));
        }

        [Fact]
        public void VoltageOut_ReadsBackAsVoltsAndHex()
        {
            Int16 slot = 2;
            Assert.Equal((Int16)0, pac8024W.Init(slot));
            pac8024W.VoltageOut(slot, 3, 5.0f);
            pac8024W.VoltageOut(slot, 4, -2.5f);
            // The precision of 3 decimal places absorbs the rounding from the volts-to-code
            // conversion.
            Assert.Equal(5.0f, pac8024W.VoltageOut_Readback(slot, 3), 3);
            // -10 V ... +10 V over codes -32768 ... 32767
            Assert.Equal((Int16)16383, pac8024W.VoltageOut_Hex_Readback(slot, 3));
            Assert.Equal(-2.5f, pac8024W.VoltageOut_Readback(slot, 4), 3);

            // 0x8000 exceeds Int16.MaxValue, so the cast must be unchecked; it gives -32768, the
            // bottom code, which reads back as -10 V.
            pac8024W.VoltageOut_Hex(slot, 3, unchecked((Int16)0x8000));
            Assert.Equal((Int16)(-32768), pac8024W.VoltageOut_Hex_Readback(slot, 3));
            Assert.Equal(-10.0f, pac8024W.VoltageOut_Readback(slot, 3), 3);
        }

        [Fact]
        public void CurrentOut_ReadsBackAsAmperesAndHex()
        {
            Int16 slot = 3;
            Assert.Equal((Int16)0, pac8024W.Init(slot));
            pac8024W.CurrentOut(slot, 0, 0.005f);
            pac8024W.CurrentOut(slot, 1, 0.004f);
            Assert.Equal(0.005f, pac8024W.CurrentOut_Readback(slot, 0), 5);
            // 0 ... 20 mA over codes 0 ... 32767
            Assert.Equal((Int16)8192, pac8024W.CurrentOut_Hex_Readback(slot, 0));
            Assert.Equal(0.004f, pac8024W.CurrentOut_Readback(slot, 1), 5);

            // 0x7FFF is the top code and reads back as full scale, 0.020 A.
            pac8024W.CurrentOut_Hex(slot, 0, 0x7FFF);
            Assert.Equal((Int16)0x7FFF, pac8024W.CurrentOut_Hex_Readback(slot, 0));
            Assert.Equal(0.020f, pac8024W.CurrentOut_Readback(slot, 0), 5);
        }

        [Fact]
        public void Calibration_GivesSpansAndGainsPerType()
        {
            Int16 slot = 4;
            Assert.Equal((Int16)0, pac8024W.Init(slot));
            int max = 0, min = 0;
            pac8024W.Voltage_Gain(slot, 2, ref max, ref min);
            Assert.True(max > min);
            // Resetting stops the second assertion from passing on values left over from
            // Voltage_Gain.
            max = 0; min = 0;
            pac8024W.Current_Gain(slot, 2, ref max, ref min);
            Assert.True(max > min);

            float voltageGain = 0, currentGain = 0, offset = 0;
            pac8024W.ReadGainOffsetInfo(slot, 2, 1, ref voltageGain, ref offset);
            // The offset variable is reused because only the gains are compared, and types 1 and 2
            // must report different gains.
            pac8024W.ReadGainOffsetInfo(slot, 2, 2, ref currentGain, ref offset);
            Assert.NotEqual(0f, voltageGain);
            Assert.NotEqual(voltageGain, currentGain);
        }
    }
}
