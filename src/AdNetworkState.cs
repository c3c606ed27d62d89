/*
 * Declares the named states an ad network can report.
 */
using UnityEngine;
using UnityEngine.UI;

public enum AdNetworkState
{
	NONE = -1,
	/// <summary>
	/// Numbering continues from NONE, so CLOSED is 0 and REWARDED_CLOSE 3.
	/// </summary>
	CLOSED,
    FAILED,
    REWARDED,
    REWARDED_CLOSE,
}
