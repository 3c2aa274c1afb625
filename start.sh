#!/usr/bin/env bash
# Builds the program and the stand-ins in stubs/, starts the search sites' stand-in as the
# proxy, then runs the given command (by default the program) with the stand-in browser engine;
# the stand-in ends with it. SITES_PORT sets the stand-in's port on 127.0.0.1 (8089).
set -e
cd "$(dirname "$0")"
for project in src stubs/sites stubs/mono-webkit; do
    dotnet build -nologo -v quiet "$project" >/dev/null
done
port=${SITES_PORT:-8089}
mono stubs/sites/bin/Debug/net48/Sites.exe "$port" &
server=$!
trap 'kill $server' EXIT
export MONO_IOMAP=all MONO_BROWSER_ENGINE=webkit http_proxy=http://127.0.0.1:$port
export MONO_PATH=$PWD/stubs/mono-webkit/bin/Debug/net48${MONO_PATH:+:$MONO_PATH}
if [ $# -eq 0 ]; then
    set -- mono src/bin/Debug/net48/MediaMetaMaster.exe
fi
"$@"
