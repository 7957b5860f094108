#!/usr/bin/env bash
# Starts the add-in as Revit loads it: the licensing stand-in on loopback, the redirect builder and the update extractor
# where the add-in looks for them, and the host example (stubs/RevitHost) with LICENSING_SERVICE_ENDPOINT pointing at
# the stand-in.
# Arguments go to the host: [LOGIN_USER_ID USERNAME]. Close the host's window to shut the add-in down.
set -e
cd "$(dirname "$0")/.."
dotnet build TorraTia.sln -nologo -v q
export MONO_IOMAP=all LICENSING_SERVICE_ENDPOINT=http://127.0.0.1:${LICENSING_PORT:-8731}/Service.svc
bundle=/usr/share/Autodesk/ApplicationPlugins/EVSABEX.bundle builder=$bundle/Contents/Win64/RENRINIXRedirectBuilder
mkdir -p $builder && cp stubs/RENRINIXRedirectBuilder/bin/Debug/net48/RENRINIXRedirectBuilder.exe $builder/
cp stubs/RENRINIXUpdateExtractor/bin/Debug/net48/RENRINIXUpdateExtractor.exe $bundle/
mono stubs/LicensingService/bin/Debug/net48/LicensingService.exe "$LICENSING_SERVICE_ENDPOINT" &
trap "kill $!" EXIT
sleep 3
mono stubs/RevitHost/bin/Debug/net48/RevitHost.exe 001_TorraTia/bin/Debug/net48/TorraTia.addin "$@"
