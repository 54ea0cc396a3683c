/*
 * Checks frames of 16-bit words: each pair of body bytes forms a big-endian word, and the words
 * are summed modulo 65536. The sum is compared with the received checksum. Bodies that pass go
 * into the package, and then the callback set through SetCallback is invoked, so the consumer can
 * call QueryPackage and get the new data.
 */
namespace LaserCom
{
    /// <summary>
    /// 帧校验字类，扩展继承自 ChannelBuffer，解码字格式的数据流时使用。
    /// </summary>
    public class FrameCheckWord:ChannelBuffer
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrameCheckWord()
        {
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="dwLength">要求的帧长度。</param>
        public FrameCheckWord(uint dwLength)
            : base(dwLength)
        {
            // The package holds DwFrameLength - 4 bytes: the frame without its header and
            // checksum.
            m_pDataPackage = new WordPackage(DwFrameLength - 4);
        }
        /// <summary>
        /// 对单帧实际数据进行帧校验。
        /// </summary>
        /// <returns>校验结果。1为正确。</returns>
        protected override uint ByteStreamHandler()
        {
            uint nCount = 0;    // 当前校验到的字节数。
            ushort usCheckSum = 0;      // 当前校验值。
            ushort usTemp;              // 中间变量。
            ushort usRecvedCheckSum;  // 收到的當前帧校验值。
            uint dwCheckRes = 0;

            // nCount rises twice per pass, once inside the loop and once in the for step, so the
            // loop walks the data in pairs. The bytes 0x01 0x02 add 0x0102, and a 130-byte frame
            // sums 63 words.
            for (; nCount < (DwFrameLength - 4); nCount++)      // 由整帧的长度可知，包含帧校验值，为两字节。
            {
                usTemp = m_pustrTemp[nCount++];
                usCheckSum += (ushort)(usTemp << 8);

                usCheckSum += m_pustrTemp[nCount];   // 计算校验值。
            }

            usRecvedCheckSum = m_pustrTemp[nCount++];    // 提取收到的校验值。
            usRecvedCheckSum = (ushort)((usRecvedCheckSum << 8) | m_pustrTemp[nCount]);
            if ((usCheckSum & 0xFFFF) == usRecvedCheckSum)    // 比较校验值，注意使用 16 位无符号整数，取低 16 位。
            {
                dwCheckRes = 1;     // 校验正确。
                nCount++;
                m_pDataPackage.UpdateData(m_pustrTemp, DwFrameLength - 4);    // 写入数据包。
                sbyte[] _1bytes = new sbyte[38];
                for (int i = 0; i < 38; i++)
                {
                    _1bytes[i] = (sbyte)m_pustrTemp[i];
                }
                // The callback runs only after the package holds the new frame. It is not called
                // for frames that fail the check.
                m_pCallBackFn?.Invoke();

            }

            return dwCheckRes;
        }
        /// <summary>
        /// 查询数据。
        /// </summary>
        /// <param name="str">输出数据数组。</param>
        /// <param name="len">查询长度。</param>
        /// <returns>返回查询到的数据的实际长度。</returns>
        public override uint QueryPackage(byte[] str, uint len)
        {
            // Uses BytePackage.ReadBytesFresh, which returns 0 unless the freshness flag shows
            // data that has not yet been read.
            return m_pDataPackage.ReadBytesFresh(str, len);
        }
    }
}
