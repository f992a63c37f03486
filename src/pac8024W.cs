using System; 
using System.Text;
using System.Runtime.InteropServices;

namespace pac8024WNet
{
    ///////////////////////////////////////////////////////////////////////////////
    /// \class pac8024W
    /// \brief pac8024W class provides application essential functions.
    ///////////////////////////////////////////////////////////////////////////////
    public class pac8024W
    {
        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static short LibVersion()
        /// <summary>
        /// Get library ( DLL ) version number.
        /// </summary>
        /// <returns> Library version number
        /// <para>bit 15~12 -- main version. </para>
        /// <para>bit 11~08 -- Reserved </para>
        /// <para>bit 07~00 -- sub version</para>
        /// </returns>
        ///////////////////////////////////////////////////////////////////////////////
        public static Int16 LibVersion()
        {
            // The result packs the version into bit fields. For example, 0x1203 gives main version
            // 1 (bits 15~12) and sub version 3 (bits 7~0); bits 11~8 are ignored.
            return NativeMethods.pac_i8024W_GetLibVersion();
        }

        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static string LibDate()
        /// <summary>
        /// Get library chip date data.
        /// </summary>
        /// <returns> The library chip date string</returns>
        ///////////////////////////////////////////////////////////////////////////////
        public static string LibDate()
        {
            // This is a fixed 32-byte buffer, and the native call writes the date text into it. A
            // byte[] is a blittable array, so it is pinned during the call and the native writes
            // are visible here afterwards.
            byte[] libDate = new byte[32];
            NativeMethods.pac_i8024W_GetLibDate(libDate);
            // The whole 32-byte buffer is converted, and only the text before the first zero byte
            // is returned, so unused trailing bytes do not appear as '\0' characters.
            return AscArr2Str(libDate).Split('\0')[0];
        }

        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static short Init(short slot)
        /// <summary>
        /// Initial PAC.
        /// </summary>
        /// <param name ="slot">Specify the slot number of PAC </param>
        ///   <para>Range : 0 ~ 31</para>
        /// <returns> 
        /// 0  : normal  <para></para>
        /// 1  : device init fail<para></para>                
        /// 2  : calibration info read error<para></para>
        /// 4  : PAC init is processing   <para></para>
        /// 1xx: exceed operation timeout <para></para>
        /// 1ppp   : ppp is timeout limit (max: 999) ms.<para></para>
        /// 2  : spi comunication timeout
        /// <para/>
        /// Others: communication error
        /// </returns>
        ///////////////////////////////////////////////////////////////////////////////
        public static Int16 Init(Int16 slot)
        {
            // The status code is passed through without interpretation, and no exception is raised
            // on failure. Callers must check for 0 before using the slot with the output or
            // readback methods.
            return NativeMethods.pac_i8024W_Initial(slot);
        }

        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static short FirmwareVersion(short slot)
        /// <summary>
        /// Get firmware version number.
        /// </summary>
        /// <param name ="slot">Specify the slot number of PAC </param>
        ///   <para>Range : 0 ~ 31</para>
        /// <returns> Firmware version number
        /// <para>bit 15~12 -- main version. </para>
        /// <para>bit 11~08 -- Reserved </para>
        /// <para>bit 07~00 -- sub version</para>
        /// <para/>
        /// Negative Value: communication error
        /// </returns>
        ///////////////////////////////////////////////////////////////////////////////
        public static Int16 FirmwareVersion(Int16 slot)
        {
            // The version uses the same bit layout as LibVersion, so 0x2105 means main version 2
            // and sub version 5. A negative value signals a communication error and must be
            // checked before the bits are decoded.
            return NativeMethods.pac_i8024W_GetFirmwareVersion(slot);
        }

        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static void VoltageOut_Hex(Int16 slot, Int16 ch, Int16 hData)
        /// <summary>
        /// Set Voltage Output Hex Data to PAC.
        /// </summary>
        /// <param name="slot">Specify the slot number of PAC </param>
        ///   <para>Range : 0 ~ 31</para>
        /// <param name="ch"> Specify the channel number of PAC</param>
        ///   <para>Range : 0 ~ 7</para>    
        /// <param name="hData"> Hex Voltage Output Data, Limit to (0x8000 ~ 0x7FFF)</param>
        ///////////////////////////////////////////////////////////////////////////////
        public static void VoltageOut_Hex(Int16 slot, Int16 ch, Int16 hData)
        {
            // No range check is done on slot, ch or hData in this wrapper. hData is signed, so
            // 0x8000 is the most negative value (-32768) and 0x7FFF the most positive.
            NativeMethods.pac_i8024W_VoltageOut_Hex(slot, ch, hData);
        }
        
        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static void VoltageOut(Int16 slot, Int16 ch, float fData)
        /// <summary>
        /// Set Voltage Output Data to PAC.
        /// </summary>
        /// <param name="slot">Specify the slot number of PAC </param>
        ///   <para>Range : 0 ~ 31</para>
        /// <param name="ch"> Specify the channel number of PAC</param>
        ///   <para>Range : 0 ~ 7</para> 
        /// <param name="fData"> Voltage Output Data(Volt) : depend on pac mode</param>
        ///////////////////////////////////////////////////////////////////////////////
        public static void VoltageOut(Int16 slot, Int16 ch, float fData)
        {
            // The volts value goes straight to the DLL without clamping. The valid span depends on
            // the card mode, as noted above, and the void return gives no error indication.
            NativeMethods.pac_i8024W_VoltageOut(slot, ch, fData);
        }
        
        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static void CurrentOut(Int16 slot, Int16 ch, float fData)
        /// <summary>
        /// Set Current Output Data to PAC.
        /// </summary>
        /// <param name="slot">Specify the slot number of PAC </param>
        ///   <para>Range : 0 ~ 31</para>
        /// <param name="ch"> Specify the channel number of PAC</param>
        ///   <para>Range : 0 ~ 7</para> 
        /// <param name="fData"> Current Output Data(Amper)</param>
        ///////////////////////////////////////////////////////////////////////////////
        public static void CurrentOut(Int16 slot, Int16 ch, float fData)
        {
            // The amperes value is forwarded unchanged with no clamping, and no status is returned
            // to show whether the write took effect.
            NativeMethods.pac_i8024W_CurrentOut(slot, ch, fData);
        }
        
        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static void CurrentOut_Hex(Int16 slot, Int16 ch, Int16 hData)
        /// <summary>
        /// Set Current Output Hex Data to PAC.
        /// </summary>
        /// <param name="slot">Specify the slot number of PAC </param>
        ///   <para>Range : 0 ~ 31</para>
        /// <param name="ch"> Specify the channel number of PAC</param>
        ///   <para>Range : 0 ~ 7</para> 
        /// <param name="hData"> Hex Current Output Data, Limit to (0x7000 ~ 0x60C0)</param>
        ///////////////////////////////////////////////////////////////////////////////
        public static void CurrentOut_Hex(Int16 slot, Int16 ch, Int16 hData)
        {
            // The hex value is forwarded without any check against the documented limit. As an
            // Int16, any literal of 0x8000 or above is a negative number.
            NativeMethods.pac_i8024W_CurrentOut_Hex(slot, ch, hData);
        }
        
        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static float VoltageOut_Readback(Int16 slot, Int16 ch)
        /// <summary>
        /// Read Voltage Output Data from PAC.
        /// </summary>
        /// <param name="slot">Specify the slot number of PAC </param>
        ///   <para>Range : 0 ~ 31</para>
        /// <param name="ch"> Specify the channel number of PAC</param>
        ///   <para>Range : 0 ~ 7</para> 
        /// <returns> Voltage Output Data(Volt)</returns>
        ///////////////////////////////////////////////////////////////////////////////
        public static float VoltageOut_Readback(Int16 slot, Int16 ch)
        {
            // The native entry point takes Int32 arguments, so slot and ch are sign-extended from
            // Int16. A negative slot reaches the DLL as a negative int rather than being rejected
            // here.
            return NativeMethods.pac_i8024W_VoltageOut_Readback(slot, ch);
        }
        
        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static float CurrentOut_Readback(Int16 slot, Int16 ch)
        /// <summary>
        /// Read Current Output Data from PAC.
        /// </summary>
        /// <param name="slot">Specify the slot number of PAC </param>
        ///   <para>Range : 0 ~ 31</para>
        /// <param name="ch"> Specify the channel number of PAC</param>
        ///   <para>Range : 0 ~ 7</para> 
        /// <returns> Current Output Data(Amper)</returns>
        ///////////////////////////////////////////////////////////////////////////////
        public static float CurrentOut_Readback(Int16 slot, Int16 ch)
        {
            // Like the voltage readback, the arguments are widened to Int32. A float is returned
            // with no separate error indication, so a failed read cannot be distinguished from a
            // real value at this level.
            return NativeMethods.pac_i8024W_CurrentOut_Readback(slot, ch);
        }
        
        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static Int16 VoltageOut_Hex_Readback(Int16 slot, Int16 ch)
        /// <summary>
        /// Read Hex Voltage Output Data from PAC.
        /// </summary>
        /// <param name="slot">Specify the slot number of PAC </param>
        ///   <para>Range : 0 ~ 31</para>
        /// <param name="ch"> Specify the channel number of PAC</param>
        ///   <para>Range : 0 ~ 7</para> 
        /// <returns> Hex Voltage Output Data(0x8000 ~ 0x7FFF)</returns>
        ///////////////////////////////////////////////////////////////////////////////
        public static Int16 VoltageOut_Hex_Readback(Int16 slot, Int16 ch)
        {
            // The native call returns a 32-bit value, and this cast keeps only its low 16 bits. C#
            // casts are unchecked by default, so a result of 32768 (0x8000) becomes -32768, which
            // matches the signed 0x8000 ~ 0x7FFF range in the doc comment. Any error code the
            // native side puts in the upper bits is dropped here and cannot be told apart from
            // data.
            return (Int16)NativeMethods.pac_i8024W_VoltageOut_Hex_Readback(slot, ch);
        }

        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static Int16 CurrentOut_Hex_Readback(Int16 slot, Int16 ch)
        /// <summary>
        /// Read Hex Current Output Data from PAC.
        /// </summary>
        /// <param name="slot">Specify the slot number of PAC </param>
        ///   <para>Range : 0 ~ 31</para>
        /// <param name="ch"> Specify the channel number of PAC</param>
        ///   <para>Range : 0 ~ 7</para> 
        /// <returns> Hex Current Output Data</returns>
        ///////////////////////////////////////////////////////////////////////////////
        public static Int16 CurrentOut_Hex_Readback(Int16 slot, Int16 ch)
        {
            // The same narrowing as the voltage hex readback applies here: only the low 16 bits of
            // the native Int32 result survive the cast, and values of 0x8000 and above come back
            // negative.
            return (Int16)NativeMethods.pac_i8024W_CurrentOut_Hex_Readback(slot, ch);
        }

        ///////////////////////////////////////////////////////////////////////////////
        /// \fn private static string AscArr2Str(byte[] b)
        /// <summary>
        /// Convert BYTE Array to string.
        /// </summary>
        /// <param name="b">Byte Array</param>
        /// <returns> A string represent by byte array</returns>
        ///////////////////////////////////////////////////////////////////////////////
        private static string AscArr2Str(byte[] b)
        {
            // The bytes are decoded as ASCII, so any byte above 0x7F becomes '?'. Each source byte
            // yields exactly one UTF-16 character, so 32 bytes become 64 bytes of UTF-16.
            byte[] unicode = System.Text.Encoding.Convert(System.Text.Encoding.ASCII,
                System.Text.Encoding.Unicode, b);
            // The decode runs over the full converted length, so the character count always equals
            // the input byte count.
            return System.Text.Encoding.Unicode.GetString(unicode, 0, unicode.Length);
        }

        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static string Arr2Str(byte[] buffer)
        /// <summary>
        /// Convert BYTE Array to string.
        /// </summary>
        /// <param name="buffer">Byte Array</param>
        /// <returns> A string represent by byte array</returns>
        ///////////////////////////////////////////////////////////////////////////////
        public static string Arr2Str(byte[] buffer)
        {
            // Unlike AscArr2Str, this reads the buffer as UTF-16 little-endian, two bytes per
            // character. For example, bytes 0x41 0x00 give "A". A buffer of single-byte ASCII text
            // would decode into the wrong characters.
            // A null buffer throws when buffer.Length is evaluated. An odd length leaves a final
            // byte that does not form a full character.
            return new System.Text.UnicodeEncoding().GetString(buffer, 0, buffer.Length);
        }

        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static void Voltage_Gain( Int16 slot, Int16 ch, ref int vMax, ref int vMin)
        /// <summary>
        /// Read PAC's Voltage Channel Gain Value.
        /// </summary>
        /// <param name="slot">Specify the slot number of PAC </param>
        ///   <para>Range : 0 ~ 31</para>
        /// <param name="ch"> Specify the channel number of PAC</param>
        ///   <para>Range : 0 ~ 7</para> 
        /// <param name="vMax"> storage vMax gian </param>
        /// <param name="vMin"> storage vMin gian </param>
        ///////////////////////////////////////////////////////////////////////////////
        public static void Voltage_Gain(Int16 slot, Int16 ch, ref int vMax, ref int vMin)
        {
            // slot and ch are widened from Int16 to the native int parameters. vMax and vMin are
            // passed by reference, and the native side writes the results into them.
            NativeMethods.pac_i8024W_ReadVoltageGain(slot, ch, ref vMax, ref vMin);
        }

        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static void Current_Gain( Int16 slot, Int16 ch, ref int iMax, ref int iMin)
        /// <summary>
        /// Read PAC's Current Channel Gain Value.
        /// </summary>
        /// <param name="slot">Specify the slot number of PAC </param>
        ///   <para>Range : 0 ~ 31</para>
        /// <param name="ch"> Specify the channel number of PAC</param>
        ///   <para>Range : 0 ~ 7</para> 
        /// <param name="iMax"> storage iMax gian </param>
        /// <param name="iMin"> storage iMin gian </param>
        ///////////////////////////////////////////////////////////////////////////////
        public static void Current_Gain(Int16 slot, Int16 ch, ref int iMax, ref int iMin)
        {
            // The marshalling matches the voltage gain read: Int16 arguments are widened to int,
            // and iMax and iMin are ref outputs written by the DLL.
            NativeMethods.pac_i8024W_ReadCurrentGain(slot, ch, ref iMax, ref iMin);
        }

        ///////////////////////////////////////////////////////////////////////////////
        /// \fn public static void ReadGainOffsetInfo(int slot, int ch, int type, 
        ///     ref float gain, ref float offset)
        /// <summary>
        /// Read calibration parameter information from main-board EEPROM
        /// </summary>
        /// <param name="slot">Specify the slot number of PAC </param>
        ///   <para>Range : 0 ~ 31</para>
        /// <param name="ch"> Specify the channel number of PAC</param>
        ///   <para>Range : 0 ~ 7</para>
        /// <param name="type">Specify voltage(1) or current(2)</param>
        /// <param name="gain">storage which of information this is.</param>
        /// <param name="offset">storege offset value.</param>
        ///////////////////////////////////////////////////////////////////////////////
        public static void ReadGainOffsetInfo(int slot, int ch, int type,
            ref float gain, ref float offset)
        {
            // This method binds to the DLL export "I8024_ReadGainOffsetInfo" through EntryPoint,
            // not to a name that matches the method. Renaming the extern method does not change
            // the binding, but changing EntryPoint does. The type argument selects voltage (1) or
            // current (2). gain and offset are passed by reference, and the native side fills them
            // in.
            NativeMethods.pac_i8024_ReadGainOffsetInfo(slot, ch, type, ref gain, ref offset);
        }

        /// <summary>
        /// Inner class that accesses the pac_i8024W.dll functions.
        /// </summary>
        private class NativeMethods
        {
            /// <summary>
            /// The I8024W library version.
            /// </summary>
            [DllImport("pac_i8024W.dll")]
            public static extern Int16 pac_i8024W_GetLibVersion();

            /// <summary>
            /// The I8024W firmware version.
            /// </summary>
            [DllImport("pac_i8024W.dll")]
            public static extern Int16 pac_i8024W_GetFirmwareVersion(Int16 slot);

            /// <summary>
            /// The I8024W library date.
            /// </summary>
            [DllImport("pac_i8024W.dll")]
            public static extern void pac_i8024W_GetLibDate(byte[] libDate);

            /// <summary>
            /// Initialize I8024W
            /// </summary>
            [DllImport("pac_i8024W.dll")]
            public static extern Int16 pac_i8024W_Initial(Int16 slot);

            /// <summary> 
            /// Write voltage data.
            /// </summary>
            /// <param name="slot">The slot index of the I-87024W.</param>
            /// <param name="ch"> The ch index of the I-87024W.</param>
            /// <param name="fData">Write to I-87024W.</param>
            [DllImport("pac_i8024W.dll")]
            public static extern void pac_i8024W_VoltageOut(Int16 slot, Int16 ch, float fData);

            /// <summary>
            /// Write voltage data use hex.
            /// </summary>
            /// <param name="slot">The slot index of the I-87024W.</param>
            /// <param name="ch"> The ch index of the I-87024W.</param>
            /// <param name="hData">  
            /// <para/>hData Write to I-87024W. 
            /// <para/>Hex Voltage Output Data, Limit to (0x8000 ~ 0x7FFF)
            /// </param>
            [DllImport("pac_i8024W.dll")]
            public static extern void pac_i8024W_VoltageOut_Hex(Int16 slot, Int16 ch,
                Int16 hData);

            /// <summary>
            /// Write current data.
            /// </summary>
            /// <param name="slot">The slot index of the I-87024W.</param>
            /// <param name="ch"> The ch index of the I-87024W.</param>
            /// <param name="fData">
            /// <para/>fData Write to I-87024W. 
            /// <para/>Current Output Data(Amper)
            /// </param>
            [DllImport("pac_i8024W.dll")]
            public static extern void pac_i8024W_CurrentOut(Int16 slot, Int16 ch,
                float fData);

            /// <summary>
            /// Write Current data use hex.
            /// </summary>
            /// <param name="slot">The slot index of the I-87024W.</param>
            /// <param name="ch"> The ch index of the I-87024W.</param>
            /// <param name="hData"> Write to I-87024W.
            /// <para/>Hex Current Output Data, Limit to (0x7000 ~ 0x60C0)
            /// </param>
            [DllImport("pac_i8024W.dll")]
            public static extern void pac_i8024W_CurrentOut_Hex(Int16 slot, Int16 ch,
                Int16 hData);

            /// <summary>
            /// read voltage data.
            /// </summary>
            /// <param name="slot">The slot index of the I-87024W.</param>
            /// <param name="ch"> The ch index of the I-87024W.</param>
            /// <returns>
            /// <para/>fData read from I-87024W. 
            /// </returns>
            [DllImport("pac_i8024W.dll")]
            public static extern float pac_i8024W_VoltageOut_Readback(Int32 slot,
                Int32 ch);

            /// <summary>
            /// read voltage data use hex.
            /// </summary>
            /// <param name="slot">The slot index of the I-87024W.</param>
            /// <param name="ch"> The ch index of the I-87024W.</param>
            /// <returns>
            /// <para/>hData read from I-87024W. 
            /// </returns>
            [DllImport("pac_i8024W.dll")]
            public static extern Int32 pac_i8024W_VoltageOut_Hex_Readback(
                Int32 slot, Int32 ch);

            /// <summary>
            /// read current data.
            /// </summary>
            /// <param name="slot">The slot index of the I-87024W.</param>
            /// <param name="ch"> The ch index of the I-87024W.</param>
            /// <returns>
            /// <para/>fData read from I-87024W. 
            /// </returns>
            [DllImport("pac_i8024W.dll")]
            public static extern float pac_i8024W_CurrentOut_Readback(Int32 slot,
                Int32 ch);

            /// <summary>
            /// read current data use hex.
            /// </summary>
            /// <param name="slot">The slot index of the I-87024W.</param>
            /// <param name="ch"> The ch index of the I-87024W.</param>
            /// <returns>
            /// <para/>hData read from I-87024W. 
            /// </returns>
            [DllImport("pac_i8024W.dll")]
            public static extern Int32 pac_i8024W_CurrentOut_Hex_Readback(
                Int32 slot, Int32 ch);

            /// <summary>
            /// read Gain and Offset information from main-board EEPROM.
            /// </summary>
            /// <param name="slot">The slot index of the I-87024W.</param>
            /// <param name="ch"> ch The channel index. It's range is 0 ~ 7</param>
            /// <param name="type">voltage(1) or current(2)</param>
            /// <param name="gain">storage which of information this is.</param>
            /// <param name="offset">storege offset value.</param>
            [DllImport("pac_i8024W.dll", EntryPoint = "I8024_ReadGainOffsetInfo")]
            public static extern void pac_i8024_ReadGainOffsetInfo(int slot,
                int ch, int type, ref float gain, ref float offset);

            /// <summary>
            /// Read AO voltage gain. 
            /// </summary>
            /// <param name="slot">The slot index of the I-87024W.</param>
            /// <param name="ch"> The ch index of the I-87024W.</param>
            /// <param name="vMax">storage the max gian value. </param>
            /// <param name="vMin">storage the min gian value. </param>
            [DllImport("pac_i8024W.dll")]
            public static extern void pac_i8024W_ReadVoltageGain(int slot, int ch,
                ref int vMax, ref int vMin);

            /// <summary>
            /// Read AO current gain. 
            /// </summary>
            /// <param name="slot">The slot index of the I-87024W.</param>
            /// <param name="ch"> The ch index of the I-87024W.</param>
            /// <param name="iMax">storage the max gian value. </param>
            /// <param name="iMin">storage the min gian value. </param>
            [DllImport("pac_i8024W.dll")]
            public static extern void pac_i8024W_ReadCurrentGain(int slot, int ch,
                ref int iMax, ref int iMin);

        }
    }
}
