/*
 * Keeps one fixed-capacity byte buffer shared between a writer and a reader, with an integer flag
 * deciding when reads succeed. UpdateData copies bytes in under the lock, and SetUpdated sets the
 * flag to 0. The next RetrieveDataByte or RetrieveDataWord then copies the bytes out once and sets
 * the flag to 2. Both constructors start the flag at 1, so nothing can be read until SetUpdated
 * runs.
 */
using System;
using System.Threading;

namespace LaserCom
{
   public class LaserDataPackage
    {
        /// <summary>
        /// Only 0 means data is ready; the values 1 and 2 both block reads.
        /// </summary>
        public int m_lUpdated;
        public UInt32 m_ulTimeStamp;
        public UInt16 m_cusLengthBytes;
        public UInt16 m_cusMaxLength;

        private byte[] m_pucBytes;
        private UInt16[] m_pusWords;
        private object m_synchroBufferLock;

        public LaserDataPackage()
        {
            m_cusMaxLength = 2 * 63;// default buffer size of 126 bytes
            m_cusLengthBytes = 2 * 63;// default buffer size of 126 bytes

            m_pucBytes = new byte[m_cusMaxLength];
            m_pusWords = new UInt16[m_cusMaxLength / 2];
            m_synchroBufferLock = new object();
            m_lUpdated = 1;

        }
        public LaserDataPackage(Int16 nBytes)
        {
            m_cusMaxLength = (UInt16)nBytes;
            m_cusLengthBytes = (UInt16)nBytes;

            m_pucBytes = new byte[m_cusMaxLength];
            m_pusWords = new UInt16[m_cusMaxLength / 2];
            m_synchroBufferLock = new object();
            m_lUpdated = 1;

        }
        ~LaserDataPackage()
        {
        }

        /// <summary>
        /// Fills a temporary array of 2*len bytes and block-copies all of it into p, so p must hold
        /// len words. Returns whole words read: for example, 5 bytes read gives 2.
        /// </summary>
        public int RetrieveDataWord(UInt16[] p, int len)
        {
            int cb;

            byte[] b = new byte[2 * len];

            cb = RetrieveDataByte(b, 2 * len);
            Buffer.BlockCopy(b, 0, p, 0, 2 * len);

            return cb / 2;

        }
        public int RetrieveDataByte(byte[] p, int len) //retrieves bytes from buffer and sets updated flag to clear buffer
        {
            int cb = 0;
            lock (m_synchroBufferLock)
            {
                if (m_lUpdated == 0)//if buffer has been updated
                {
                    m_lUpdated = 2;

                    // The request is capped at the length of the last stored update, not at
                    // capacity.
                    if (len > (m_cusLengthBytes))
                    {
                        len = m_cusLengthBytes;
                    }
                    cb = len;
               
                    Array.Copy(m_pucBytes, p, len);
                }
            }

            return cb;
        }

        public int UpdateData(byte[] p, int len)
        {
            lock (m_synchroBufferLock)
            {
                // Longer input is cut down to capacity: 200 bytes into a 126-byte package stores
                // and returns 126.
                if (len > m_cusMaxLength)
                {
                    len = m_cusLengthBytes = (UInt16)m_cusMaxLength;
                }
                else
                {
                    m_cusLengthBytes = (UInt16)len;
                }
                Array.Copy(p, m_pucBytes, len);

            }
            return len;

        }

        public void SetUpdated()
        {
            Interlocked.Exchange(ref m_lUpdated, 0);
        }

        public Boolean CheckUpdated()
        {
            // The exchange leaves the flag at 1, so a true result also blocks retrieval until
            // SetUpdated is called again.
            if ((Interlocked.Exchange(ref m_lUpdated, 1)) != 0)
            {
                return false;
            }
            return true;

        }
    }
}
