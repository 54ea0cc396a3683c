/*
 * Converters that keep several views of the same bytes in step: two bytes and a ushort, or four
 * bytes with two ushorts and a uint. Each setter recomputes the other views through BitConverter
 * and Buffer.BlockCopy, so byte order follows the machine's endianness. An array given to a setter
 * is stored as that same array, not a copy. Changing its elements later does not update the
 * numeric values.
 */
using System;
using System.Text;

namespace LaserCom
{
    /// <summary>
    /// LasCom通讯数据类型转换类。
    /// </summary>
    public class LaserComDataTypes
    {
    }

    /// <summary>
    /// 双字节数据转换。
    /// </summary>
    public class Word2DoubleByte
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Word2DoubleByte()
        {
        }

        /// <summary>
        /// 二进制双字节转换数值查询
        /// </summary>
        public byte[] Byte
        {
            get { return _byte; } 
            set
            {
                _byte=value;
                // Reads the first two bytes. On a little-endian machine, {0x34, 0x12} gives
                // 0x1234.
                _ushort = System.BitConverter.ToUInt16(value, 0);
            }
        }

        /// <summary>
        /// 数值转换二进制双字节查询
        /// </summary>
        public ushort Ushort
        {
            get 
            { 
                return _ushort; 
            }
            set
            {
                _ushort = value;
                _byte = System.BitConverter.GetBytes(value);
            }
        }

        private byte[] _byte = new byte[2];
        private ushort _ushort;

    }

    /// <summary>
    /// 双字转换类
    /// </summary>
    public class Uint2DoubleWord
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Uint2DoubleWord()
        {
        }

        /// <summary>
        /// 二进制双字节转换数值查询
        /// </summary>
        public byte[] Byte
        {
            get
            {

                return _byte;
            }
            set
            {
                _byte = value;
                // The first four bytes fill both ushorts. An array shorter than four bytes makes
                // this throw.
                System.Buffer.BlockCopy(value, 0, _ushort, 0, 4);
                _uint = System.BitConverter.ToUInt32(value, 0);
            }
        }

        /// <summary>
        /// 二进制转双字。
        /// </summary>
        public ushort[] Ushort
        {
            get
            {
                return _ushort;
            }
            set
            {
                _ushort = value;
                System.Buffer.BlockCopy(value, 0, _byte, 0, 4);
                _uint = System.BitConverter.ToUInt32(_byte, 0);
            }
        }

        /// <summary>
        /// 数值转换二进制双字节查询
        /// </summary>
        public uint Uint
        {
            get
            {
                return _uint;
            }
            set
            {
                _uint = value;
                // On a little-endian machine, 0x12345678 gives bytes 78 56 34 12 and ushorts
                // {0x5678, 0x1234}.
                _byte = BitConverter.GetBytes(value);
                System.Buffer.BlockCopy(_byte, 0, _ushort, 0, 4);
            }
        }
        /// <summary>
        /// These start as zero-filled arrays, so the getters return zeros before any setter has
        /// run.
        /// </summary>
        private byte[] _byte = new byte[4];
        private ushort[] _ushort = new ushort[2];
        private uint _uint;
    }
}
