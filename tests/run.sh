#!/usr/bin/env bash
# Builds the program, the stand-ins and the tests, then runs the tests under Mono.
# Usage: bash tests/run.sh [xunit.console options, e.g. -class QuadeRio.Tests.WizardTests]
# ARTIFACTS (default: out/ in the checkout) keeps builds that run side by side apart.
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
art="${ARTIFACTS:-$root/out}"
dotnet build "$root/tests/Tests.csproj" --artifacts-path "$art" -nologo -v q
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &
  xvfb=$!; trap 'kill $xvfb 2>/dev/null || true' EXIT
  export DISPLAY=:99; sleep 1
fi
export MONO_IOMAP=all
dll="$(ls "$art"/bin/Tests/*/Tests.dll | head -1)"
runner="$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)"
xml="$art/test-results.xml"
set +e
mono "$runner" "$dll" -noshadow -parallel none -xml "$xml" "$@"
rc=$?
set -e
python3 - "$xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().findall("assembly")
p = sum(int(x.get("passed", 0)) for x in a); f = sum(int(x.get("failed", 0)) + int(x.get("errors", 0)) for x in a)
print(f"{p} passed, {f} failed")
PY
exit $rc
