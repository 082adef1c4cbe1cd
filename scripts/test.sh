#!/usr/bin/env bash
# Installs what is missing, starts MariaDB with db/ loaded, builds, and runs the tests.
set -euo pipefail
cd "$(dirname "$0")/.."
. scripts/env.sh
dotnet build tests/DormeVo.Commons.Tests -c Release -v q -nologo
xvfb-run -a dotnet test tests/DormeVo.Commons.Tests -c Release --no-build -nologo \
  --logger "console;verbosity=normal" "$@"
