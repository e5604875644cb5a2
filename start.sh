#!/usr/bin/env bash
# Starts the settings-host stand-in on a loopback port, then the game with http_proxy pointed at it.
# SETTINGS_SERVER_PORT (default 8787) and SETTINGS_SERVER_DIR (default online) are passed on.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build -v q -nologo example >/dev/null
dotnet build -v q -nologo stubs/settings-server >/dev/null
export SETTINGS_SERVER_PORT=${SETTINGS_SERVER_PORT:-8787}
dotnet run --no-build --project stubs/settings-server >/dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$SETTINGS_SERVER_PORT) 2>/dev/null && break; sleep 0.2; done
http_proxy=http://127.0.0.1:$SETTINGS_SERVER_PORT dotnet run --no-build --project example
