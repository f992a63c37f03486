/*
 * Stand-in for the analog output card's native driver library pac_i8024W.dll
 * and for the card itself, so the .NET wrapper runs without the hardware.
 * The card: slots 0-31, channels 0-7, each channel with one voltage and one
 * current output register kept in memory. The calibration is the plain
 * factory one for every channel: -10 V ... +10 V over codes -32768 ... 32767,
 * and 0 ... 20 mA over codes 0 ... 32767 (code = gain * value + offset).
 */
#include <string.h>

#define SLOTS 32
#define CHANNELS 8
#define TYPE_VOLTAGE 1
#define TYPE_CURRENT 2

typedef struct { int max, min; float low, high; } Calibration;

static const Calibration voltageCal = { 32767, -32768, -10.0f, 10.0f };
static const Calibration currentCal = { 32767, 0, 0.0f, 0.020f };

static int initialised[SLOTS];
static short voltageCode[SLOTS][CHANNELS];
static short currentCode[SLOTS][CHANNELS];

static int Valid(int slot, int ch)
{
    return slot >= 0 && slot < SLOTS && ch >= 0 && ch < CHANNELS && initialised[slot];
}

static float Gain(const Calibration *cal)
{
    return (cal->max - cal->min) / (cal->high - cal->low);
}

static float Offset(const Calibration *cal)
{
    return cal->min - cal->low * Gain(cal);
}

static short ToCode(const Calibration *cal, float value)
{
    float code = Gain(cal) * value + Offset(cal);
    if (code > cal->max) return (short)cal->max;
    if (code < cal->min) return (short)cal->min;
    return (short)(code < 0 ? code - 0.5f : code + 0.5f);
}

static float ToValue(const Calibration *cal, short code)
{
    return (code - Offset(cal)) / Gain(cal);
}

short pac_i8024W_GetLibVersion(void) { return 0x1001; }

void pac_i8024W_GetLibDate(unsigned char *libDate)
{
    memcpy(libDate, __DATE__, sizeof __DATE__);
}

short pac_i8024W_Initial(short slot)
{
    if (slot < 0 || slot >= SLOTS) return 1;
    initialised[slot] = 1;
    return 0;
}

short pac_i8024W_GetFirmwareVersion(short slot)
{
    return Valid(slot, 0) ? 0x2003 : -1;
}

void pac_i8024W_VoltageOut(short slot, short ch, float fData)
{
    if (Valid(slot, ch)) voltageCode[slot][ch] = ToCode(&voltageCal, fData);
}

void pac_i8024W_VoltageOut_Hex(short slot, short ch, short hData)
{
    if (Valid(slot, ch)) voltageCode[slot][ch] = hData;
}

void pac_i8024W_CurrentOut(short slot, short ch, float fData)
{
    if (Valid(slot, ch)) currentCode[slot][ch] = ToCode(&currentCal, fData);
}

void pac_i8024W_CurrentOut_Hex(short slot, short ch, short hData)
{
    if (Valid(slot, ch)) currentCode[slot][ch] = hData;
}

float pac_i8024W_VoltageOut_Readback(int slot, int ch)
{
    return Valid(slot, ch) ? ToValue(&voltageCal, voltageCode[slot][ch]) : 0;
}

int pac_i8024W_VoltageOut_Hex_Readback(int slot, int ch)
{
    return Valid(slot, ch) ? voltageCode[slot][ch] : 0;
}

float pac_i8024W_CurrentOut_Readback(int slot, int ch)
{
    return Valid(slot, ch) ? ToValue(&currentCal, currentCode[slot][ch]) : 0;
}

int pac_i8024W_CurrentOut_Hex_Readback(int slot, int ch)
{
    return Valid(slot, ch) ? currentCode[slot][ch] : 0;
}

void I8024_ReadGainOffsetInfo(int slot, int ch, int type, float *gain, float *offset)
{
    const Calibration *cal = type == TYPE_VOLTAGE ? &voltageCal
        : type == TYPE_CURRENT ? &currentCal : 0;
    if (!Valid(slot, ch) || !cal) return;
    *gain = Gain(cal);
    *offset = Offset(cal);
}

void pac_i8024W_ReadVoltageGain(int slot, int ch, int *vMax, int *vMin)
{
    if (!Valid(slot, ch)) return;
    *vMax = voltageCal.max;
    *vMin = voltageCal.min;
}

void pac_i8024W_ReadCurrentGain(int slot, int ch, int *iMax, int *iMin)
{
    if (!Valid(slot, ch)) return;
    *iMax = currentCal.max;
    *iMin = currentCal.min;
}
