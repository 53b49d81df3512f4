#!/usr/bin/env bash
# Builds the solution and runs every test under Mono (WinForms tests under Xvfb).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build SampleBrowser.sln -c Release -nologo -v q
export MONO_IOMAP=all
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
status=0
log=$(mktemp)
for dll in tests/*/bin/Release/net48/*.Tests.dll; do
  # The settings and the local stores live under the user's folders: fresh ones for each assembly.
  export XDG_CONFIG_HOME="$(mktemp -d)" XDG_DATA_HOME="$(mktemp -d)"
  xvfb-run -a mono "$runner" "$dll" -noshadow -appdomains required 2>&1 | tee -a "$log" || status=1
done
# One closing line for all the assemblies: "N passed, N failed".
awk -F'[:,] *' '/Total: [0-9]+, Errors/ { t += $2; e += $4; f += $6; s += $8 }
  END { printf "%d passed, %d failed, %d skipped\n", t - e - f - s, e + f, s }' "$log"
exit $status
