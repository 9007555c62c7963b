/*
 * Reinterprets one 32-bit int as four bytes by overlaying them on the same memory, so an int
 * converts to a Unity Color32 and back without arithmetic. Byte1 to Byte4 map to r, g, b, a, and
 * which bytes of Value each one holds follows the platform's byte order.
 */
using System.Runtime.InteropServices;
using UnityEngine;

[System.Serializable, StructLayout(LayoutKind.Explicit)]
public struct Int32Converter
{
    [FieldOffset(0)]
    public int Value;

    [FieldOffset(0)]
    public byte Byte1;

    [FieldOffset(1)]
    public byte Byte2;

    [FieldOffset(2)]
    public byte Byte3;

    [FieldOffset(3)]
    public byte Byte4;
    
    public Int32Converter(int value)
    {
        // A struct constructor must assign every field. The bytes are zeroed first and then
        // overwritten by Value, which shares their memory.
        Byte1 = Byte2 = Byte3 = Byte4 = 0;
        Value = value;
    }
    public Int32Converter(byte byte1, byte byte2, byte byte3, byte byte4)
    {
        Value = 0;
        Byte1 = byte1;
        Byte2 = byte2;
        Byte3 = byte3;
        Byte4 = byte4;
    }

    public static implicit operator int(Int32Converter value)
    {
        return value.Value;
    }

    public static implicit operator Color32(Int32Converter value)
    {
        return new Color32(value.Byte1, value.Byte2, value.Byte3, value.Byte4);
    }

    public static implicit operator Int32Converter(int value)
    {
        return new Int32Converter(value);
    }

    public static implicit operator Int32Converter(Color32 value)
    {
        return new Int32Converter(value.r, value.g, value.b, value.a);
    }
}
