/*
 * Constants for task timeouts, check counts and encoder limits. Because they are const, other
 * assemblies embed their values, so changing one needs those assemblies rebuilt.
 */
namespace SwivelCheck.Common
{
    public static class TaskDefine
    {
        public const int TASK_TIMEOUT = 300;
        public const int INDEXSEARCH_TIMEOUT = 10;
        public const float ENCODER_SOFTLIMITS = 0.005f;
        public const int ENCODER_INPOSITION_CHECK_COUNT = 25;
        public const int SETPOINT_TIMEOUT = 10;
        public const int SERVO_MODE_WAIT = 1;
        public const int JOG_INPOSITION_CHECK_TIMEOUT = 20;
    }
}
