// Stand-in for Google Play Games' native wrapper GooglePlayGames.Native.Cwrapper.CommonErrorStatus.
// This is a plain stand-in written for this project: only the ResponseStatus codes the game reads. As in the
// native API, valid results are positive and errors negative.
namespace GooglePlayGames.Native.Cwrapper
{
    public static class CommonErrorStatus
    {
        public enum ResponseStatus
        {
            VALID = 1,
            VALID_BUT_STALE = 2,
            ERROR_LICENSE_CHECK_FAILED = -1,
            ERROR_INTERNAL = -2,
            ERROR_NOT_AUTHORIZED = -3,
            ERROR_VERSION_UPDATE_REQUIRED = -4,
            ERROR_TIMEOUT = -5
        }
    }
}
