/*
 * Empty exception type that CaptureManager throws when a tile fails to encode.
 */
using System;

namespace VellaLix.Module.CTX
{
    class ScreenCaptureException : Exception
    {
        public ScreenCaptureException() { }
    }
}
