/*
 * Holds the latest packet in a fixed-capacity byte buffer guarded by a Mutex, so one thread can
 * write with UpdateData while another reads with ReadBytes. Both methods wait up to one second for
 * the mutex and clamp the copy length. On timeout, UpdateData returns false and leaves the data
 * unchanged. ReadBytes returns 0 on timeout, just as it does for an empty package. m_lFreshData
 * and SwapEvenOddBytes are provided for subclasses: BytePackage uses them to mark unread data and
 * to swap byte pairs after a write.
 */
using System;
using System.Threading;

namespace LaserCom
{
    /// <summary>
    /// 数据包类。
    /// </summary>
    public class DataPackage
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        public DataPackage()
        {
            // 构造对象必须包含一个mutex，数据包的大小可以在初始化时指定，或者设为默认大小，并可更改。
            m_dwPackageMaxSize = (uint)Common.LASER_PACKAGE_LENGTH;
            // The default capacity is 126 bytes, the laser frame length.
            m_dwPackageSize = 0;
            m_pustrDataPackage = new byte[m_dwPackageMaxSize];

            // create a mutex that maintains data consistency
            m_hMutexDataPack = new Mutex();
        }
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="dwSize">最大的数据包大小。</param>
        public DataPackage(uint dwSize)
        {
            // 构造对象必须包含一个mutex，数据包的大小可以在初始化时指定，或者设为默认大小，并可更改。
            m_dwPackageMaxSize = dwSize;
            m_pustrDataPackage = new byte[m_dwPackageMaxSize];

            // create a mutex that maintains data consistency
            m_hMutexDataPack = new Mutex();
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~DataPackage()
        {
            // 关闭 mutex
            m_hMutexDataPack.Dispose();
        }

        /// <summary>
        /// 数据包的互斥变量是否有效。
        /// </summary>
        /// <returns>ture为有效，false为无效。</returns>
        public bool IsValid()
        {
            // Both constructors create the mutex, so this is false only if the field is later set
            // to null.
            if(m_hMutexDataPack == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 更新数据包内数据。
        /// </summary>
        /// <param name="p">输入数据数组</param>
        /// <param name="dwl">输入数据的长度</param>
        public virtual bool UpdateData(byte[] p, uint dwl)
        {
            if (m_hMutexDataPack.WaitOne(1000))
            {
                // Input longer than the capacity is truncated. For example, with capacity 126, a
                // dwl of 200 stores 126 bytes.
                if (dwl < m_dwPackageMaxSize)
                {
                    System.Array.Copy(p, m_pustrDataPackage, dwl);
                    m_dwPackageSize = dwl;
                }
                else
                {
                    System.Array.Copy(p, m_pustrDataPackage, m_dwPackageMaxSize);
                    m_dwPackageSize = m_dwPackageMaxSize;
                }
                m_hMutexDataPack.ReleaseMutex();
                return true;
            }
            return false;

        }

        /// <summary>
        /// 读取数据包中的字符。
        /// </summary>
        /// <param name="p">输出数据数组，参数传出。</param>
        /// <param name="dwl">输入数据数组p的长度。</param>
        /// <returns>返回本次读取的长度。</returns>
        public uint ReadBytes(byte[] p, uint dwl)
        {
            uint dwLen = 0;    // number of bytes read already.

            if (m_hMutexDataPack.WaitOne(1000))
            {
                // Returns at most the stored size. Asking for more than is stored copies only what
                // is there.
                if (dwl < m_dwPackageSize)
                {
                    System.Array.Copy(m_pustrDataPackage, p, dwl);
                    dwLen = dwl;
                }
                else
                {
                    System.Array.Copy(m_pustrDataPackage, p, m_dwPackageSize);
                    dwLen = m_dwPackageSize;
                }
                m_hMutexDataPack.ReleaseMutex();
            }

            return dwLen;
        }
        /// <summary>
        /// 由于收到的Datapackage的字节序，与本类（机）的字节序不同，所以做一个转换。
        /// </summary>
        protected void SwapEvenOddBytes()
        {
            {
                byte ucTemp;
                // Swaps each pair of bytes: A B C D becomes B A D C. This step does not take the
                // mutex.
                for (uint i = 0; i < m_dwPackageSize; i += 2)
                {
                    ucTemp = m_pustrDataPackage[i];
                    m_pustrDataPackage[i] = m_pustrDataPackage[i + 1];
                    m_pustrDataPackage[i + 1] = ucTemp;
                }
            }
        }

        protected Mutex m_hMutexDataPack;
        protected uint m_dwPackageSize;
        protected uint m_dwPackageMaxSize;
        protected byte[] m_pustrDataPackage;
        /// <summary>
        /// BytePackage sets this through Interlocked: 0 means a complete packet is waiting to be
        /// read, 1 means it was read or is being written.
        /// </summary>
        protected int m_lFreshData;


    }
}
