/*
 * Shared constants for talking to the device: a buffer size, command identifiers, command byte
 * codes, network ports and timeouts. CommandIdentfier numbers commands consecutively from 0, while
 * CommandIdentfierDEF holds separate byte values. The two sets of numbers do not line up, so they
 * must be mapped by name, not by cast.
 */
namespace SwivelCheck.Common
{
    public static class BUFFERLEN
    {
        public const int MAX_BUFFER_LEN = 1024;
    }

    /// <summary>
    /// Implicit numbering runs from CONNECT = 0 up to SET_ENC2_SINOFF = 25, and inserting a member
    /// shifts every value after it.
    /// </summary>
    public enum CommandIdentfier
    {
        CONNECT = 0,
        REALTIME_DATA,
        OP_MODE,
        PHYSICAL_MODE,
        JOG_TO,
        JOG_BY,
        SET_ENCODER_P,
        SET_ENCODER_I,
        SET_ENCODER_D,
        LEVEL_JOG_TO,
        LEVEL_JOG_BY,
        SET_LEVEL_P,
        SET_LEVEL_I,
        SET_LEVEL_D,
        SET_MOTOR_OP_MODE,
        SET_TACH_GAIN,
        SET_ENCODER_COMMAND,
        SET_MANUAL_MOTOR_DRIVE_STRENGTH,
        SWITCH_TO_ENCODER_PID,
        SEND_LISSAJOUS_DATA,
        SET_LED_LIGHTS,
        GET_DEVICE_SN,
        SET_ENC1_COSOFF,
        SET_ENC1_SINOFF,
        SET_ENC2_COSOFF,
        SET_ENC2_SINOFF
    };

    /// <summary>
    /// For example, JOG_TO is 4 in the enum but ENCODER_JOG_TO_COMMAND_ID is 1, so casting an enum
    /// value gives a different number.
    /// </summary>
    public static class CommandIdentfierDEF
    {
        /// <summary>
        /// DUMMY_PACKET shares the value 1 with ENCODER_JOG_TO_COMMAND_ID, so the byte alone cannot
        /// tell them apart.
        /// </summary>
        public const byte DUMMY_PACKET = 0x01;
        public const byte PACKET_HEAD = 0x50;
        public const byte PACKET_TAIL = 0x51;
        public const byte SYNC_TOKEN = 0x52;

        /// <summary>
        /// These codes sit at 240 and above, away from the low range of 1 to 19 and 32 used below.
        /// </summary>
        public const byte SET_OP_MODE = 240;
        public const byte SET_PHYSICAL_SETUP = 241;
        public const byte REAL_Time_COMMAND_ID = 242;
        public const byte LED_CONTROL = 243;

        public const byte ENCODER_JOG_TO_COMMAND_ID = 1;
        public const byte ENCODER_JOG_BY_COMMAND_ID = 2;
        public const byte SET_ENCODER_P_GAIN = 3;
        public const byte SET_ENCODER_I_GAIN = 4;
        public const byte SET_ENCODER_D_GAIN = 5;

        public const byte LEVEL_JOG_TO = 6;
        public const byte SET_LEVEL_P_GAIN = 7;
        public const byte SET_LEVEL_I_GAIN = 8;
        public const byte SET_LEVEL_D_GAIN = 9;

        public const byte SET_MOTOR_OP_MODE = 10;
        public const byte SET_TACH_GAIN = 11;
        public const byte SET_ENCODER_COMMAND = 12;
        public const byte SET_MANUAL_MOTOR_DRIVE_STRENGTH = 13;
        public const byte SWITCH_TO_PID_MODE = 14;

        public const byte SET_SEND_LISSAJOUS_CURVE_DATA = 32;

        public const byte GET_DEIVICE_SN = 244;

        public const byte SET_ENC1_COSOFF = 16;
        public const byte SET_ENC1_SINOFF = 17;
        public const byte SET_ENC2_COSOFF = 18;
        public const byte SET_ENC2_SINOFF = 19;

    };

    /// <summary>
    /// Ports are grouped by device. Receive timeouts are in milliseconds, while
    /// COMMUNICATION_TIMEOUT and COMMAND_TIMEOUT are in seconds, so combining the two needs a
    /// factor of 1000.
    /// </summary>
    public static class CommunicationDefine
    {
        public const int SocketError = -1;

        public const string Ip = "192.168.4.1";

        public const int TCP_SERVER_PORT = 4001;
        public const int RTDATA_PORT = 4002;
        public const int TCP_CAMERA_PORT = 4567;
        public const int VIDEO_STREAM_PORT = 4568;

        // L1 digitizer
        public const int DIGTIZER_UDP_SERVER_PORT = 4006;
        public const int DIGITIZER_TCP_SERVER_PORT = 4007;
        public const int DIGITIZER_RTDATA_PORT = 4008;

        public const int MAX_IP_ADDR_LEN = 40;

        public const int COMMUNICATION_TIMEOUT = 3; //inseconds
        public const int COMMAND_TIMEOUT = 20; // in seconds
        public const int VIDEO_STREAM_SOCKET_RECEIVE_TIMEOUT = 5000;// in ms
        public const int CAMERA_COMMAND_SOCKET_RECEIVE_TIMEOUT = 2000; //in ms
        public const int GIMBLE_COMMAND_SOCKET_RECEIVE_TIMEOUT = 2000; //in ms
        public const int RT_DATA_SOCKET_RECEIVE_TIMEOUT = 5000; //in ms

        public const int DIGITIZER_COMMAND_SOCKET_RECEIVE_TIMEOUT = 2000; //in ms
        public const int DIGITIZER_RT_DATA_SOCKET_RECEIVE_TIMEOUT = 5000;// in ms

        public const int MAX_IMAGE_BUFFER_SIZE = 60;
        public const int MAX_BROADCAST_MESSAGE_LEN = 8;
        public const int MAX_DIGITIZER_DATA_PER_MS = 40;

        // swivel check
        public const int SWIVEL_CHECK_RTDATA_PORT = 18300;
        public const int SWIVEL_CHECK_CMD_PORT = 18301;
    }
}
