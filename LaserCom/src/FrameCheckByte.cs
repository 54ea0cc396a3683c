/*
 * Checks each frame body that ChannelBuffer collects against a 16-bit additive checksum, and
 * stores bodies that pass in a BytePackage. QueryPackage then returns each stored body once. The
 * checksum counts the two header bytes as well as the data bytes. The last two bytes of the body
 * hold the received checksum, high byte first.
 */
namespace LaserCom
{
    /// <summary>
    /// 帧校验字节类，扩展继承自 ChannelBuffer
    /// </summary>
    public class FrameCheckByte: ChannelBuffer
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        public FrameCheckByte()
        {

        }
        /// <summary>
        /// 构造函数。构造时需要指定帧长度。
        /// </summary>
        public FrameCheckByte(uint dwLength)
            : base(dwLength)
        {
            // Data length is the frame minus 2 header bytes and 2 checksum bytes: 130 gives 126.
            m_pDataPackage = new BytePackage(DwFrameLength - 4);
        }

        /// <summary>
        /// 查询当前数据。
        /// </summary>
        /// <param name="str">输出数据数组。</param>
        /// <param name="len">查询数据长度。</param>
        /// <returns>查询到的数据包的实际长度。</returns>
        public override uint QueryPackage(byte[] str, uint len)
        {
            // After a read, the package is marked as read, so a second call returns 0 until a new
            // valid frame is stored.
            return m_pDataPackage.ReadBytesFresh(str, len);
        }

        /// <summary>
        /// 对单帧实际数据进行帧校验。
        /// </summary>
        /// <returns>校验结果。1为正确。</returns>
        protected override uint ByteStreamHandler()
        {
            uint nCount = 0;    // 当前校验到的字节数。
            ushort usCheckSum = 0;      // 当前校验值。
            ushort usRecvedCheckSum;  // 收到的當前帧校验值。
            uint dwCheckRes = 0;

            usCheckSum += m_cucHeaderByte1; // 由于帧头未包含在 m_pustrTemp 中，在此，增加帧头两字节的校验值到当前校验值中。
            usCheckSum += m_cucHeaderByte2;

            for (; nCount < DwFrameLength - 4; nCount++)      // 由整帧的长度可知，包含帧校验值，为两字节。
            {
                usCheckSum += m_pustrTemp[nCount];     // 计算校验值。
            }

            // The received checksum is read big-endian: bytes 0x12 0x34 give 0x1234. The ushort
            // sum wraps modulo 65536.
            usRecvedCheckSum = m_pustrTemp[nCount++];     // 提取收到的校验值。
            usRecvedCheckSum = (ushort)((usRecvedCheckSum << 8) | m_pustrTemp[nCount]);
            if ((usCheckSum & 0xFFFF) == usRecvedCheckSum)    // 比较校验值，注意使用 16 位无符号整数，取低 16 位。
            {
                dwCheckRes = 1;     // 校验正确。
                nCount++;
                // BytePackage.UpdateData swaps byte pairs, so readers see each pair in swapped
                // order. A frame that fails the check leaves the previous data in place.
                m_pDataPackage.UpdateData(m_pustrTemp, DwFrameLength - 4);    // 写入数据包。
            }

            return dwCheckRes;
        }
    }
}
