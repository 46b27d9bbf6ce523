/*
 * Converts between raw 16-bit register words and typed values. Single words become 8- and 16-bit
 * integers, and pairs or groups of four words become 32- and 64-bit values, some with linear
 * scaling value * A + B. The reverse methods turn typed values back into words.
 */
using System;
using System.Text;

namespace JalvaRel.BLE.Mapping
{
    static class SignalDataConverter
    {
        #region Числнные форматы из одного слова

        //
        //Формат : беззнаковый восьмиразрядный байт.
        // 
        public static byte ToUInt8(ushort value)
        {
            // Keeps the low byte: 0x1234 gives 0x34.
            return (byte)value;
        }

        //
        //Формат : byte(int8) - байт, дополненный слева формальным битом знака.
        // 
        public static sbyte ToInt8(ushort value)
        {
            // The low byte is read as signed: 0x00FF gives -1.
            return (sbyte)value;
        }

        #endregion

        #region Числовые форматы из двух слов

        public static short ToInt16(ushort value)
        {
            // Reinterprets the bits: 0xFFFE gives -2.
            return BitConverter.ToInt16(BitConverter.GetBytes(value), 0);
        }

        public static int ToInt32(ushort Hi, ushort Lo)
        {
            // Hi supplies the upper 16 bits: Hi 0xFFFF with Lo 0xFFFE gives -2.
            uint lv_value = ((uint)Hi << 16) + Lo;
            return BitConverter.ToInt32(BitConverter.GetBytes(lv_value), 0);
        }

        public static uint ToUInt32(ushort Hi, ushort Lo)
        {
            return ((uint)Hi << 16) + Lo;
        }

        public static float ToFloat32(ushort Hi, ushort Lo, float A, float B)
        {
            uint lv_value = ((uint)Hi << 16) + Lo;

            // The bits are read as an IEEE single: Hi 0x3F80 with Lo 0 is 1.0, and with A = 2 and
            // B = 1 the result is 3.
            float value = BitConverter.ToSingle(BitConverter.GetBytes(lv_value), 0);

            return value * A + B;
        }

        public static long ToInt64(ushort HiHi, ushort HiLo, ushort LoHi, ushort LoLo, float A, float B)
        {
            // On a little-endian machine HiHi fills the least significant 16 bits and LoLo the
            // most significant; the scaling is done in float arithmetic before the cast to long.
            byte[] buffer = new byte[8];

            buffer[0] = (byte)(HiHi);
            buffer[1] = (byte)(HiHi >> 8);
            buffer[2] = (byte)(HiLo);
            buffer[3] = (byte)(HiLo >> 8);
            buffer[4] = (byte)(LoHi);
            buffer[5] = (byte)(LoHi >> 8);
            buffer[6] = (byte)(LoLo);
            buffer[7] = (byte)(LoLo >> 8);

            long value = BitConverter.ToInt64(buffer, 0);

            return (long)(value * A + B);
        }

        public static ulong ToUInt64(ushort HiHi, ushort HiLo, ushort LoHi, ushort LoLo, float A, float B)
        {
            byte[] buffer = new byte[8];

            buffer[0] = (byte)(HiHi);
            buffer[1] = (byte)(HiHi >> 8);
            buffer[2] = (byte)(HiLo);
            buffer[3] = (byte)(HiLo >> 8);
            buffer[4] = (byte)(LoHi);
            buffer[5] = (byte)(LoHi >> 8);
            buffer[6] = (byte)(LoLo);
            buffer[7] = (byte)(LoLo >> 8);

            ulong value = BitConverter.ToUInt64(buffer, 0);

            // Convert.ToUInt64 rounds to the nearest integer and throws OverflowException when the
            // scaled result is negative, for example raw 0 with B = -5.
            return Convert.ToUInt64((float)value * A + B);
        }
        #endregion

        #region Обратные преобразования

        public static ushort FromUInt8(byte value)
        {
            return value;
        }

        public static ushort FromInt8(sbyte value)
        {
            // -1 becomes 0x00FF, and the upper byte is always zero.
            byte lv_value = (byte)value;

            return lv_value;
        }

        public static ushort FromInt16(short value)
        {
            return BitConverter.ToUInt16(BitConverter.GetBytes(value), 0);
        }

        public static ushort[] FromInt32(int value)
        {
            uint lv_value = BitConverter.ToUInt32(BitConverter.GetBytes(value), 0);

            var res = new ushort[2];

            // The low word goes to index 0 and the high word to index 1, so ToInt32(res[1],
            // res[0]) restores the value; -2 gives {0xFFFE, 0xFFFF}.
            res[1] = (ushort)(lv_value >> 16);
            res[0] = (ushort)(lv_value);

            return res;
        }

        public static ushort[] FromUInt32(uint value)
        {
            var res = new ushort[2];

            res[1] = (ushort)(value >> 16);
            res[0] = (ushort)(value);

            return res;
        }

        // value * A + B = resultValue
        // 
        public static ushort[] FromFloat32(float value, float A, float B)
        {
            // When A is 0 the inverse scaling is skipped and the value is encoded as given.
            if (A != 0f)
                value = (value - B) / A; //resultValue / A - B / A;

            uint lv_value = BitConverter.ToUInt32(BitConverter.GetBytes(value), 0);

            var res = new ushort[2];

            // Here the high word is at index 0, the reverse of FromInt32, so ToFloat32(res[0],
            // res[1], A, B) restores the value: 3 with A = 2 and B = 1 becomes 1.0f, giving
            // {0x3F80, 0x0000}.
            res[0] = (ushort)(lv_value >> 16);
            res[1] = (ushort)(lv_value);

            return res;
        }

        // value * A + B = resultValue
        // 
        public static ushort[] FromFloat64(double value, float A, float B)
        {
            if (A != 0f)
                value = (value - B) / A; //resultValue / A - B / A;

            byte[] bytes = BitConverter.GetBytes(value);
            var res = new ushort[4];

            // Each word takes two bytes in BitConverter order, so on a little-endian machine index
            // 0 holds the lowest bits; 1.0 gives {0, 0, 0, 0x3FF0}.
            res[0] = (ushort)((bytes[1] << 8) + bytes[0]);
            res[1] = (ushort)((bytes[3] << 8) + bytes[2]);
            res[2] = (ushort)((bytes[5] << 8) + bytes[4]);
            res[3] = (ushort)((bytes[7] << 8) + bytes[6]);

            return res;
        }

        #endregion
    }
}
