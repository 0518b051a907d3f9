/*
 * Copies a string array into unmanaged COM task memory as a block of pointers, each pointing to an
 * ANSI copy of one string. arrayPtr gives the block and Length the count, and the finalizer frees
 * the block and every string copy.
 */
using System;
using System.Runtime.InteropServices;

namespace PeltaVik.CYDEBEX
{
    public sealed class packLPArray
    {
        private readonly IntPtr[] _strings;

        public int Length { get; private set; }
        public IntPtr arrayPtr { get; private set; }

        /// <summary>
        /// With null input, Length stays 0 and arrayPtr stays IntPtr.Zero. For three strings with
        /// 8-byte pointers, the block is 24 bytes and string i sits at offset i * 8.
        /// </summary>
        public packLPArray(string[] theArray)
        {
            var ptrSize = IntPtr.Size;

            if(theArray != null)
            {
                this.Length = theArray.Length;
                _strings = new IntPtr[this.Length];
                var ptrArraySize = this.Length * ptrSize;

                this.arrayPtr = Marshal.AllocCoTaskMem(ptrArraySize);
                for(int i = this.Length - 1; i >= 0; i--)
                {
                    _strings[i] = Marshal.StringToCoTaskMemAnsi(theArray[i]);
                    Marshal.WriteIntPtr(
                            arrayPtr,
                            i * ptrSize,
                            _strings[i]);
                }
            }
        }

        ~packLPArray()
        {
            // This skips freeing when the constructor got null and allocated nothing.
            if(arrayPtr != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(arrayPtr);
                for(int i = this.Length; i-- != 0; )
                {
                    Marshal.FreeCoTaskMem(_strings[i]);
                }
            }
        }
    }
}
