#!/usr/bin/env bash
# Builds the native stand-ins into the folder given: libcio.so, libTWParkingLot.so,
# libdoghelper.so. Mono looks up DllImport("cio.dll") as libcio.so (and so on) in LD_LIBRARY_PATH,
# so that folder goes on LD_LIBRARY_PATH. Needs gcc and OpenSSL's headers (libssl-dev).
set -e
src="$(cd "$(dirname "$0")" && pwd)"
out="${1:?usage: build.sh OUTPUT_DIR}"
mkdir -p "$out"
gcc -shared -fPIC -O2 -Wall -o "$out/libcio.so" "$src/cio.c" -lcrypto
gcc -shared -fPIC -O2 -Wall -o "$out/libTWParkingLot.so" "$src/TWParkingLot.c"
gcc -shared -fPIC -O2 -Wall -o "$out/libdoghelper.so" "$src/doghelper.c"
