// Stand-in for Google Play Games' GooglePlayGames.Native.PInvoke.NativeVideoCapabilities.
// This is a plain stand-in written for this project: a wrapper of a video-capabilities handle as handed out by the
// VideoManager stand-in. No native memory exists behind the handle, so releasing it has nothing to free.
using System;
using System.Runtime.InteropServices;

namespace GooglePlayGames.Native.PInvoke
{
    public class NativeVideoCapabilities : BaseReferenceHolder
    {
        internal NativeVideoCapabilities(IntPtr selfPointer)
            : base(selfPointer)
        {
        }

        /// <summary>
        /// The handle this wrapper was made from (a test compares it with the one it registered).
        /// </summary>
        public IntPtr Pointer
        {
            get { return SelfPtr().Handle; }
        }

        protected override void CallDispose(HandleRef selfPointer)
        {
            // The capabilities handle of this stand-in owns no native memory.
        }

        /// <summary>
        /// A wrapper of the handle, or null for a zero pointer.
        /// </summary>
        public static NativeVideoCapabilities FromPointer(IntPtr pointer)
        {
            if (pointer.Equals(IntPtr.Zero))
            {
                return null;
            }
            return new NativeVideoCapabilities(pointer);
        }
    }
}
