// Stand-in for Google Play Games' native wrapper GooglePlayGames.Native.Cwrapper.VideoManager.
// This is a plain stand-in written for this project: no native library exists. Capture-capabilities responses live
// in an in-memory handle table; a test registers one with RegisterCaptureCapabilitiesResponse, the getters read it
// and Dispose removes it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GooglePlayGames.Native.Cwrapper
{
    public static class VideoManager
    {
        private class CaptureCapabilitiesResponse
        {
            public CommonErrorStatus.ResponseStatus status;
            public IntPtr videoCapabilities;
        }

        private static readonly Dictionary<IntPtr, CaptureCapabilitiesResponse> captureCapabilitiesResponses =
            new Dictionary<IntPtr, CaptureCapabilitiesResponse>();

        private static long lastHandle;

        /// <summary>
        /// Adds a response to the table and returns its new (non-zero) handle. videoCapabilities is the handle the
        /// response hands out for its data; IntPtr.Zero for none.
        /// </summary>
        public static IntPtr RegisterCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus status, IntPtr videoCapabilities)
        {
            lastHandle++;
            IntPtr handle = new IntPtr(lastHandle);
            captureCapabilitiesResponses[handle] = new CaptureCapabilitiesResponse
            {
                status = status,
                videoCapabilities = videoCapabilities
            };
            return handle;
        }

        /// <summary>
        /// Whether the handle is in the table (registered and not disposed).
        /// </summary>
        public static bool IsCaptureCapabilitiesResponseAlive(IntPtr response)
        {
            return captureCapabilitiesResponses.ContainsKey(response);
        }

        /// <summary>
        /// Empties the table (for tests).
        /// </summary>
        public static void Reset()
        {
            captureCapabilitiesResponses.Clear();
            lastHandle = 0;
        }

        /// <summary>
        /// Removes the response from the table; an unknown handle is left alone.
        /// </summary>
        public static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self)
        {
            captureCapabilitiesResponses.Remove(self.Handle);
        }

        public static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self)
        {
            return Find(self).status;
        }

        public static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self)
        {
            return Find(self).videoCapabilities;
        }

        private static CaptureCapabilitiesResponse Find(HandleRef self)
        {
            CaptureCapabilitiesResponse response;
            if (!captureCapabilitiesResponses.TryGetValue(self.Handle, out response))
            {
                throw new ArgumentException("No capture-capabilities response has the handle " + self.Handle + ".", "self");
            }
            return response;
        }
    }
}
