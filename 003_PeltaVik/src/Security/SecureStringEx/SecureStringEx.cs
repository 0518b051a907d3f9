/*
 * Extension methods that copy text between string and SecureString.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace PeltaVik.Security.SecureStringEx
{
    public static class SecureStringEx
    {
        /// <summary>
        /// Creates a SecureString from a string.
        /// </summary>
        public static SecureString ToSecureString(this string s)
        {
            SecureString result = new SecureString();
            // A null string yields an empty SecureString, not null.
            if(null != s)
                foreach(char c in s) result.AppendChar(c);
            return result;
        }

        /// <summary>
        /// Returns a plain data string from a SecureString.
        /// </summary>
        public static string ToPlainString(this SecureString ss)
        {
            string result = string.Empty;
            if(null != ss)
            {
                // The BSTR is zeroed before it is freed so the plain characters do not stay in
                // unmanaged memory; a null input returns an empty string.
                new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
                IntPtr bstrPtr = Marshal.SecureStringToBSTR(ss);
                result = Marshal.PtrToStringBSTR(bstrPtr);
                Marshal.ZeroFreeBSTR(bstrPtr);
            }
            return result;
        }
    }
}
