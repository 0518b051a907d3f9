#!/bin/sh
# Registers the source-control provider's stand-in (SccProvider.so beside Combine.exe, or the library given) in Mono's
# registry emulation, where 015's SFCCIManaged finds providers: HKEY_LOCAL_MACHINE, kept in /etc/mono/registry or in
# the folder MONO_REGISTRY_PATH names. It is then "Folder Repository" in Tools > Options > Source Control.
set -e
lib="${1:-$(cd "$(dirname "$0")/../.." && pwd)/004_PeltaVikCombine/bin/Debug/SccProvider.so}"
csharp -e "
var machine = Microsoft.Win32.Registry.LocalMachine;
machine.CreateSubKey(@\"SOFTWARE\PeltaVik\SccProvider\").SetValue(\"SCCServerPath\", \"$lib\");
machine.CreateSubKey(@\"SOFTWARE\SourceCodeControlProvider\InstalledSCCProviders\").SetValue(\"Folder Repository\", @\"SOFTWARE\PeltaVik\SccProvider\");
"
echo "Registered Folder Repository: $lib"
