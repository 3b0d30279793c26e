/*
 * Checks two Google Play Games helpers. StatusIsSuccess is expected to accept Success and
 * SuccessWithStale and to reject Timeout and zero. A capture-capabilities response wrapped from a
 * native pointer reports its status and data, and on Dispose frees only its own handle.
 * VideoManager registers the responses and reports which handles are alive.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using Xunit;

public class PlayGamesHelpersTests
{
    [Fact]
    public void StatusIsSuccessOnlyForPositiveStatuses()
    {
        Assert.True(CommonTypesUtil.StatusIsSuccess(ResponseStatus.Success));
        Assert.True(CommonTypesUtil.StatusIsSuccess(ResponseStatus.SuccessWithStale));
        Assert.False(CommonTypesUtil.StatusIsSuccess(ResponseStatus.Timeout));
        Assert.False(CommonTypesUtil.StatusIsSuccess((ResponseStatus)0));
    }

    [Fact]
    public void CaptureCapabilitiesResponseReadsStatusAndDataAndFreesItsHandle()
    {
        VideoManager.Reset();
        // Two responses are registered after a Reset: a valid one with data pointer 77, and a
        // timed-out one with no data.
        IntPtr ok = VideoManager.RegisterCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus.VALID, new IntPtr(77));
        IntPtr failed = VideoManager.RegisterCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus.ERROR_TIMEOUT, IntPtr.Zero);

        var response = GetCaptureCapabilitiesResponse.FromPointer(ok);
        Assert.Equal(CommonErrorStatus.ResponseStatus.VALID, response.GetStatus());
        Assert.True(response.RequestSucceeded());
        Assert.Equal(new IntPtr(77), response.GetData().Pointer);

        // A failed request yields null data, and a zero pointer yields no wrapper at all.
        var failure = GetCaptureCapabilitiesResponse.FromPointer(failed);
        Assert.False(failure.RequestSucceeded());
        Assert.Null(failure.GetData());

        Assert.Null(GetCaptureCapabilitiesResponse.FromPointer(IntPtr.Zero));

        // Disposing one wrapper frees only its handle; the failed response stays alive because its
        // wrapper is never disposed.
        response.Dispose();
        Assert.False(VideoManager.IsCaptureCapabilitiesResponseAlive(ok));
        Assert.True(VideoManager.IsCaptureCapabilitiesResponseAlive(failed));
    }
}
