using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api
{
  /// <summary>
  /// A callback that receives updates about the progress of a specified <seealso cref="OperationToken"/>.
  /// </summary>
	public interface ResultCallback<R> where R : Result
	{
	/// <summary>
	/// Called when the Operation has finished.  The result object can be used to determine if the
	/// Operation was successful or not.
	/// </summary>
		void onResult(R result);
	}
}
