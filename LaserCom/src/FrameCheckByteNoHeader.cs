/*
 * Checks frames the same way as FrameCheckByte, except that the header bytes are not added to the
 * checksum: only the data bytes are summed. The sum is compared with the big-endian value that
 * follows them. Bodies that pass go into a BytePackage and are read through the inherited
 * QueryPackage.
 */
namespace LaserCom
{
    /// <summary>
    /// 帧校验字节类，扩展继承自 ChannelBuffer。
    /// 不包含字节流头。对于气象消息等，只需要实际数据不需要字节流头的情况使用。
    /// </summary>
    public class FrameCheckByteNoHeader: FrameCheckByte
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrameCheckByteNoHeader()
        {

        }
        /// <summary>
        /// 构造函数，构造时需要指定帧长度。
        /// </summary>
        /// <param name="dwLength">帧长度。</param>
        public FrameCheckByteNoHeader(uint dwLength)
            : base(dwLength)
        {
            // Replaces the package that the base constructor created with a new one of the same
            // size.
            m_pDataPackage = new BytePackage(DwFrameLength - 4);
        }

        /// <summary>
        /// 对单帧实际数据进行帧校验。
        /// </summary>
        /// <returns>校验结果。1为正确。</returns>
        protected override uint ByteStreamHandler()
        {
            ushort usCheckSum = 0;      // 当前校验值。
            uint i = 0;
            ushort usRecvedCheckSum;  // 收到的當前帧校验值。
            uint dwCheckRes = 0;

            // For an 18-byte frame, the 14 data bytes are summed and bytes 14 and 15 of the
            // 16-byte buffer hold the checksum.
            for (; i < DwFrameLength - 4; i++)      // 由整帧的长度可知，包含帧校验值，为两字节。
            {
                usCheckSum += m_pustrTemp[i];    // 计算校验值。
            }

            usRecvedCheckSum = m_pustrTemp[i++];    // 提取收到的校验值。
            usRecvedCheckSum = (ushort)((usRecvedCheckSum << 8) | m_pustrTemp[i]);
            if ((usCheckSum & 0xFFFF) == usRecvedCheckSum)    // 比较校验值，注意使用 16 位无符号整数，取低 16 位。
            {
                dwCheckRes = 1;     // 校验正确。
                m_pDataPackage.UpdateData(m_pustrTemp, DwFrameLength - 4);    // 写入数据包。
            }

            return dwCheckRes;
        }
    }
}
