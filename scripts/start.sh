#!/usr/bin/env bash
# Installs what is missing, starts MariaDB with db/ and the example's rows loaded, builds and
# runs the example for the plate given (a default when none is given).
set -euo pipefail
cd "$(dirname "$0")/.."
. scripts/env.sh
mariadb -S "$DB_SOCK" -u root parking < examples/seed.sql
dotnet build examples/Example -c Release -v q -nologo
xvfb-run -a mono examples/Example/bin/Release/net48/Example.exe "$@"
