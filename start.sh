#!/usr/bin/env bash
# Builds, starts the game server stand-in on 127.0.0.1, runs the Player with http_proxy pointing at it,
# and stops the server when the Player ends.
set -euo pipefail
cd "$(dirname "$0")"
export GAME_SERVER_PORT="${GAME_SERVER_PORT:-8765}"
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >&2
dotnet build stubs/Player/Player.csproj -v q -nologo >&2
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll >run-gameserver.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$GAME_SERVER_PORT) 2>/dev/null && break; sleep 0.2; done
http_proxy="http://127.0.0.1:$GAME_SERVER_PORT" dotnet stubs/Player/bin/Debug/net10.0/Player.dll "$@"
