// Stand-in for Google Play Games' GooglePlayGames.Native.PInvoke.BaseReferenceHolder.
// This is a plain stand-in written for this project: a managed owner of one native handle, released once through
// the subclass's CallDispose when disposed.
using System;
using System.Runtime.InteropServices;

namespace GooglePlayGames.Native.PInvoke
{
    public abstract class BaseReferenceHolder : IDisposable
    {
        private HandleRef selfPointer;
        private bool disposed;

        protected BaseReferenceHolder(IntPtr pointer)
        {
            selfPointer = new HandleRef(this, pointer);
        }

        /// <summary>
        /// True once Dispose has run.
        /// </summary>
        public bool IsDisposed
        {
            get { return disposed; }
        }

        /// <summary>
        /// The handle this object owns. It stays readable inside CallDispose; after Dispose it is gone.
        /// </summary>
        public HandleRef SelfPtr()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().Name, "The native handle was already released.");
            }
            return selfPointer;
        }

        /// <summary>
        /// Releases the handle on the native side.
        /// </summary>
        protected abstract void CallDispose(HandleRef selfPointer);

        /// <summary>
        /// Releases the handle the first time it is called; later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            CallDispose(selfPointer);
            disposed = true;
            selfPointer = new HandleRef(this, IntPtr.Zero);
        }
    }
}
