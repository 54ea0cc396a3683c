/*
 * Cuts an incoming byte stream into fixed-length frames that begin with the two header bytes 0x7E
 * 0x5D, and passes each collected frame body to the overridable ByteStreamHandler.
 * ByteStreamDecode may receive a stream in pieces of any size. The frame length comes from the
 * constructor and sizes the temporary buffer through Initialize. Subclasses override
 * ByteStreamHandler to check each frame and store it in m_pDataPackage, and override QueryPackage
 * to read it back.
 */
using System;

namespace LaserCom
{
    /// <summary>
    /// 通道缓存类
    /// </summary>
    public class ChannelBuffer
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ChannelBuffer()
        {
            // A default of 130 gives a 128-byte body buffer: the frame minus its two header bytes.
            DwFrameLength = 130;
            Initialize();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dwLength">数据帧长度。包括2个帧头字节，和长度校验码。</param>
        public ChannelBuffer(uint dwLength)
        {
            DwFrameLength = dwLength;
            Initialize();
        }

        /// <summary>
        /// 查询解码完成数据包。
        /// </summary>
        /// <param name="str">输出，查询数据包缓存字节数组。</param>
        /// <param name="len">输入，请求字节数。</param>
        /// <returns>本次输出查询数据包长度。</returns>
        public virtual uint QueryPackage(byte[] str, uint len)
        {
            // The base class stores no frames, so it always reports zero bytes.
            return 0;
        }

        /// <summary>
        /// 输入二进制字节数组。
        /// </summary>
        /// <param name="p">输入数据数组。</param>
        /// <param name="len">输入数据长度。</param>
        /// <returns>本次输入字节中解码出的数据包个数。</returns>
        public uint ByteStreamDecode(byte[] p, uint len)
        {
            int i = 0;
            uint Index = 0;
            uint dwReadBytes = 0;
            byte ucByte = 0;
            // The decode state, count and previous byte are fields, so a frame split across two
            // calls is completed by the second.


            if (len > p.Length)
            {
                // Clamps len to the array length so that a too-large len cannot index past the end
                // of p.
                len = (uint)p.Length;
            }
            try
            {
                while (Index < len)
                {
                    ucByte = p[Index++];
                    // ucPreviousByte survives between calls, so a header split across two calls is
                    // still found. A header pair that turns up inside a body restarts the frame
                    // and drops the bytes collected so far.
                    if ((ucPreviousByte == m_cucHeaderByte1) && (ucByte == m_cucHeaderByte2))
                    {
                        ucDecodeState = DecodeStates.INSIDE_DATA_PACKET;
                        dwBufferCount = 0;
                        dwFrameProc = 0;
                    }
                    if(ucDecodeState == DecodeStates.INSIDE_DATA_PACKET)
                    {
                        // When dwFrameProc is 0, the current byte is the second header byte
                        // itself. That byte is skipped, so m_pustrTemp holds only what follows the
                        // header.
                        if(dwFrameProc == 0)
                        {
                            dwFrameProc = 1;
                        }
                        else if(dwFrameProc == 1)
                        {
                            m_pustrTemp[dwBufferCount++] = ucByte;
                            // For example, with DwFrameLength 130 the frame closes after 128
                            // stored bytes, which makes 130 bytes together with the two header
                            // bytes. The state returns to waiting before the handler runs, so the
                            // next bytes are ignored until a new header arrives.
                            if(dwBufferCount == DwFrameLength - 2)
                            {
                                ucDecodeState = DecodeStates.WAITING_SYNCHEAD;
                                if (ByteStreamHandler() != 0)
                                {
                                    dwReadBytes++;
                                }
                                else 
                                {
                                    i++;
                                }
                            }
                        }
                    }
                    ucPreviousByte = ucByte;

                }
            }
            catch (Exception)
            {
                //// do nothing.
            }
            // Counts only the frames whose handler returned nonzero. Any exception ends decoding
            // for this call and returns the count so far.
            return dwReadBytes;
        }

        /// <summary>
        /// 设置回调函数，更新数据时调用
        /// </summary>
        /// <param name="pfnThreadProc">输入，回调函数，给数据包类用。</param>
        public virtual void SetCallback(Action pfnThreadProc = null)
        {
            // Passing null keeps the callback set earlier rather than clearing it.
            if (pfnThreadProc != null)
            {
                m_pCallBackFn = pfnThreadProc;
            }
        }

        /// <summary>
        /// 根据需要初始化各成员变量。
        /// </summary>
        protected void Initialize()
        {
            // Must run after DwFrameLength is set. Changing DwFrameLength later does not resize
            // this buffer.
            m_pustrTemp = new byte[DwFrameLength - 2];
        }

        /// <summary>
        /// 字节流处理。根据字节流输入数组内容，调用各成员方法，查询数据包。
        /// </summary>
        /// <returns>本次输入数组中解码出的数据包个数。</returns>
        protected virtual uint ByteStreamHandler()
        {
            // The base handler accepts every completed frame without checking it.
            return 1;
        }


        /// <summary>
        /// 数据帧长度，包括2个帧头，和校验码。单位：字节数
        /// </summary>
        public uint DwFrameLength { get; set; }

        /// <summary>
        /// 字节成员变量。保存临时计算的中间结果。
        /// </summary>
        protected byte[] m_pustrTemp;
        protected object m_hCheckProcEvent;
        protected object m_hCheckProcExit;
        protected object m_hDataInBuffer;
        /// <summary>
        /// 数据帧头字节1
        /// </summary>
        public static readonly byte m_cucHeaderByte1 = 0x7E;
        /// <summary>
        /// 数据帧头字节2
        /// </summary>
        public static readonly byte m_cucHeaderByte2 = 0x5D;
        /// <summary>
        /// 解码状态关键字，缓冲数据解码处理状态
        /// </summary>
        protected enum DecodeStates
        {
            /// <summary>
            /// 表示在数据包外
            /// </summary>
            WAITING_SYNCHEAD = 0,       // still waiting for the sync word to come in
            /// <summary>
            /// 表示在数据包内
            /// </summary>
            INSIDE_DATA_PACKET,
            /// <summary>
            /// 未使用
            /// </summary>
            END_DATA_PACKET,
        };

        /// <summary>
        /// Created by the subclass constructors that take a length. Validated frame bodies are
        /// written into it.
        /// </summary>
        protected BytePackage m_pDataPackage;

        private byte ucPreviousByte = 0;
        /// <summary>
        /// The number of body bytes stored so far in m_pustrTemp for the current frame.
        /// </summary>
        private uint dwBufferCount = 0;
        private uint dwFrameProc = 0;
        private DecodeStates ucDecodeState = DecodeStates.WAITING_SYNCHEAD;

        /// <summary>
        /// Stored by SetCallback. FrameCheckWord invokes it after each frame that passes its check.
        /// </summary>
        protected Action m_pCallBackFn;

    }
}
