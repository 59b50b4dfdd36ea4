#if UNITY_5_3_OR_NEWER
using UnityEngine;
#endif

#pragma warning disable 67

namespace GameAnalyticsSDK
{
	/// <summary>
	/// GAAdAction enum
	/// </summary>
	public enum GAAdAction
	{
		Undefined,
		Clicked,
		Show,
		FailedShow,
		RewardReceived,
		Request,
		Loaded
	}

	/// <summary>
    /// GAAdError enum
    /// </summary>
    public enum GAAdError
    {
    	Undefined,
        Unknown,
        Offline,
        NoFill,
        InternalError,
        InvalidRequest,
        UnableToPrecache
    }

    /// <summary>
    /// GAErrorSeverity enum
    /// </summary>
    public enum GAErrorSeverity
    {
    	Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }

    /// <summary>
    /// GAProgressionStatus enum
    /// </summary>
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }

    /// <summary>
    /// GAResourceFlowType enum
    /// </summary>
    public enum GAResourceFlowType
    {
    	Undefined,
        Source,
        Sink
    }
}
