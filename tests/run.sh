#!/usr/bin/env bash
# Builds the program, the stand-ins and the tests, then runs the tests under Mono.
# Usage: bash tests/run.sh [xunit.console options, e.g. -class QuadeRio.Tests.WizardTests]
# ARTIFACTS (default: out/ in the checkout) keeps builds that run side by side apart.
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
art="${ARTIFACTS:-$root/out}"
dotnet build "$root/tests/Tests.csproj" --artifacts-path "$art" -nologo -v q
export MONO_IOMAP=all TMPDIR="$art/tmp"
mkdir -p "$TMPDIR"
dll="$(ls "$art"/bin/Tests/*/Tests.dll | head -1)"
runner="$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)"
xml="$art/test-results.xml"
rm -f "$xml"
run=(mono "$runner" "$dll" -noshadow -parallel none -xml "$xml" "$@")
# Forms need a display: without one, xvfb-run gives the run a free one.
[ -n "${DISPLAY:-}" ] || run=(xvfb-run -a -s "-screen 0 1280x1024x24" "${run[@]}")
set +e
"${run[@]}"
rc=$?
set -e
python3 - "$xml" <<'PY'
import os, sys, xml.etree.ElementTree as ET
if not os.path.exists(sys.argv[1]):
    print("0 passed, 1 failed"); sys.exit()
a = ET.parse(sys.argv[1]).getroot().findall("assembly")
p = sum(int(x.get("passed", 0)) for x in a); f = sum(int(x.get("failed", 0)) + int(x.get("errors", 0)) for x in a)
print(f"{p} passed, {f} failed")
PY
exit $rc
