#!/usr/bin/env bash
# Sourced by test.sh and start.sh: installs the Debian packages that are missing, builds the
# native stand-ins, starts a private MariaDB server in the background and loads db/.
need=()
command -v mono >/dev/null || need+=(mono-devel)
command -v xvfb-run >/dev/null || need+=(xvfb xauth)
command -v mariadbd >/dev/null || need+=(mariadb-server mariadb-client)
command -v gcc >/dev/null || need+=(gcc)
[ -e /usr/include/openssl/evp.h ] || need+=(libssl-dev)
[ -e /etc/locale.gen ] || need+=(locales)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi

# Mono takes its culture and Encoding.Default from LANG, which needs the zh_CN.UTF-8 locale.
if ! locale -a 2>/dev/null | grep -qi '^zh_CN.utf8$'; then
  sed -i 's/^# *zh_CN.UTF-8 UTF-8/zh_CN.UTF-8 UTF-8/' /etc/locale.gen && locale-gen >/dev/null
fi
export LANG=zh_CN.UTF-8 DOTNET_CLI_UI_LANGUAGE=en DOTNET_NOLOGO=1 DOTNET_CLI_TELEMETRY_OPTOUT=1
ROOT="$PWD"
NATIVE="$ROOT/.build/native"
bash stubs/native/build.sh "$NATIVE"
export LD_LIBRARY_PATH="$NATIVE${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"

DB_DIR=/tmp/dormevo-mariadb DB_SOCK=/tmp/dormevo-mariadb.sock
if ! mariadb-admin -S "$DB_SOCK" -u root ping >/dev/null 2>&1; then
  rm -rf "$DB_DIR" "$DB_DIR.hash"; mkdir -p "$DB_DIR"
  mariadb-install-db --user=root --datadir="$DB_DIR" >/dev/null
  (mariadbd --user=root --datadir="$DB_DIR" --socket="$DB_SOCK" --port=3316 \
     --bind-address=127.0.0.1 --character-set-server=utf8mb4 \
     --old-mode=UTF8_IS_UTF8MB3,NO_NULL_COLLATION_IDS >"$DB_DIR.log" 2>&1 &)
  for _ in $(seq 60); do mariadb-admin -S "$DB_SOCK" -u root ping >/dev/null 2>&1 && break; sleep 1; done
fi
shopt -s nullglob
HASH=$(cat db/*.sql 2>/dev/null | md5sum || true)
if [ "$(cat "$DB_DIR.hash" 2>/dev/null)" != "$HASH" ]; then
  mariadb -S "$DB_SOCK" -u root <<'SQL'
DROP DATABASE IF EXISTS parking;
CREATE DATABASE parking CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'dormevo'@'localhost' IDENTIFIED BY 'dormevo';
CREATE USER IF NOT EXISTS 'dormevo'@'127.0.0.1' IDENTIFIED BY 'dormevo';
GRANT ALL ON parking.* TO 'dormevo'@'localhost';
GRANT ALL ON parking.* TO 'dormevo'@'127.0.0.1';
SQL
  for f in db/*.sql; do mariadb -S "$DB_SOCK" -u root parking < "$f"; done
  echo "$HASH" > "$DB_DIR.hash"
fi
