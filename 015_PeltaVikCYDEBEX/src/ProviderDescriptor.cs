/*
 * Holds a provider's name, DLL name and registry key as editable strings.
 */
using System;

namespace PeltaVik.CYDEBEX
{
    public class ProviderDescriptor
    {
        public String ProviderName = "";
        public String DLLName = "";
        public String ProviderDLLRegistryKey = "";

        public ProviderDescriptor() { }

    };
}
