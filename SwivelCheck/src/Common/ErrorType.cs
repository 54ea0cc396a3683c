/*
 * Lists result codes as a uint enum whose members take consecutive values from zero in declaration
 * order, so ErrorType_Success is zero and every other member is nonzero.
 */
namespace SwivelCheck.Common
{
    /// <summary>
    /// Values are implicit, so inserting or reordering a member renumbers every code after it, and
    /// any stored or exchanged number would then name a different error.
    /// </summary>
    public enum ErrorType : uint
    {
        ErrorType_Success, // 0
        ErrorType_OtherTaskRunning,
        ErrorType_InvalidCallbackParameter,
        ErrorType_DeviceAlreadyConnected,
        ErrorType_TaskOperationTimeout,
        ErrorType_DataNotUpdating,
        ErrorType_NoGeneratedPath,
        ErrorType_OtherMeasurementRunning,
        ErrorType_InvalidScanData,
        ErrorType_InvalidNumberOfPoints,
        ErrorType_FailedToDiscoverIpAddress,
        ErrorType_FailedToConnectToFirmware,
        ErrorType_DeviceNotConnected,
        ErrorType_CommunicationTimeout,
        ErrorType_FailedToConnectToRealTimeDataPort,
        ErrorType_FailedToStartRealTimeDataTransmission,
        ErrorType_FailedToStopRealTimeDataTransmission,
        ErrorType_FailedToStartVideo,
        ErrorType_FailedToStopVideo,
        ErrorType_CommunicationFailed,
        ErrorType_PathGenerationExceededMaximumPoints,
        ErrorType_InvalidPointer,
        ErrorType_PercentRadiusIsOutOfRange,
        ErrorType_SpiralPitchIsOutOfRange,
        ErrorType_SphereRadiusIsOutOfRange,
        ErrorType_CircleRadiusIsOutOfRange,
        ErrorType_DirectionVectorIsNotValid,
        ErrorType_InsufficientMemoryAllocated,
        /// <summary>
        /// As the last member, a code added after it leaves all existing values unchanged.
        /// </summary>
        ErrorType_ExceptionThrown // extra error type for error handling in code
    }
}
