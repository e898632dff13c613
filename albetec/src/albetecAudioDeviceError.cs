/*! 
* @file albetecAudioDeviceError.cs
* @brief Error codes of the audio device subsystem are a superset of the portaudio error codes.
*/

/// <summary>
/// Audio device specific error codes.
/// </summary>
public enum albetecAudioDeviceError
{
    BadBufferPtr = 9972,
    IncompatibleStreamHostApi = 9973,
    CanNotWriteToAnInputOnlyStream = 9974,
    CanNotReadFromAnOutputOnlyStream = 9975,
    CanNotWriteToACallbackStream = 9976,
    CanNotReadFromACallbackStream = 9977,
    InvalidHostApi = 9978,
    HostApiNotFound = 9979,
    OutputUnderflow = 9980,
    InputOverflow = 9981,
    StreamIsNotStopped = 9982,
    StreamIsStopped = 9983,
    IncompatibleHostApiSpecificStreamInfo = 9984,
    DeviceUnavailable = 9985,
    InternalError = 9986,
    TimedOut = 9987,
    BadStreamPtr = 9988,
    NullCallback = 9989,
    BufferTooSmall = 9990,
    BufferTooBig = 9991,
    InsufficientMemory = 9992,
    BadIoDeviceCombination = 9993,
    SampleFormatNotSupported = 9994,
    InvalidFlags = 9995,
    InvalidDevice = 9996,
    InvalidSampleRate = 9997,
    InvalidChannelCount = 9998,
    UnanticpatedHostError = 9999,
    NotInitialized = 10000,
    Misc = 7,
    ModeNotSupported = 6,
    InvalidState = 5,
    WatchdogTriggered = 3,
    DeviceControlFunctionNotSupported = 2,
    DeviceIdNotFound = 1,
    NoError = 0,
    License = 4
}
