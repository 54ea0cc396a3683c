using System.Threading;

namespace LaserCom
{
    /// <summary>
    /// 字节打包类，扩展自数据包类
    /// </summary>
    public class BytePackage : DataPackage
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        public BytePackage()
        {
            m_lFreshData = 1;
        }

        /// <summary>
        /// 构造函数，并用输入的字节指定数据包最大容量。
        /// </summary>
        /// <param name="dwSize">输入，指定数据包大小。</param>
        public BytePackage(uint dwSize):
            base(dwSize)
        {
        }

        /// <summary>
        /// 更新数据包内数据。
        /// </summary>
        /// <param name="p">输入数据数组。</param>
        /// <param name="dwl">输入数据长度。</param>
        public override bool UpdateData(byte[] p, uint dwl)
        {
            // Setting the flag to 1 before the write marks the packet as not fresh, so a reader that
            // runs during the update gets nothing instead of half-written data.
            Interlocked.Exchange(ref m_lFreshData, 1);
            if (base.UpdateData(p, dwl))
            {
                // The swap runs only after a successful copy. If the mutex wait times out, the
                // stored bytes are left unswapped and unchanged.
                SwapEvenOddBytes();
                Interlocked.Exchange(ref m_lFreshData, 0);
                return true;
            }
            return false;
        }

        /// <param name="p">输出数据数组</param>
        /// <param name="dwl">输出数据长度</param>
        public uint ReadBytesFresh(byte[] p, uint dwl)
        {
            uint dwLen = 0;    // number of bytes read already.

            // This sets the flag to 1 and tests the old value in one atomic step. Each update can
            // be read at most once, and later calls return 0 until the next UpdateData.
            if (Interlocked.Exchange(ref m_lFreshData, 1) == 0)
            {
                dwLen = ReadBytes(p, dwl);
            }
            return dwLen;
        }
    }
}
