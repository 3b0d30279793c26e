// Stand-in for Google Play Games' GooglePlayGames.BasicApi.ResponseStatus.
// This is a plain stand-in written for this project. As in the real API, success values are positive and
// errors negative.
namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
        Success = 1,
        SuccessWithStale = 2,
        LicenseCheckFailed = -1,
        InternalError = -2,
        NotAuthorized = -3,
        VersionUpdateRequired = -4,
        Timeout = -5
    }
}
