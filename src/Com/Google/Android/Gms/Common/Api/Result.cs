using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// A result object which represents the outcome of a Task.
	/// </summary>
	public interface Result
	{
    /// <summary>
    /// Returns the status that tells whether the operation succeeded.
    /// </summary>
    Status getStatus();
	}
}
