/*
 * Declares a progress-report delegate and an internal interface for getting the account email
 * (directly or by callback), access token and ID token, and for setting a rationale.
 */
namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using System;

    delegate void ReportProgress(string id, double progress, Action<bool> callback);

    internal interface TokenClient
    {
        string GetEmail();

        void GetEmail(Action<CommonStatusCodes, string> callback);

        string GetAccessToken();

        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}
