#!/bin/bash
# Starts the game on the engine stand-in: the servers' stand-in (stubs/GameServer) in the background, then the player
# (stubs/Player), which builds the boot scene and runs GameInit. Arguments go to the player and the game, e.g.
#   ./run.sh --frames 300      stop after 300 frames (10 s)
#   ./run.sh -batchmode        delete the prefs, databases and caches, then quit
set -e
cd "$(dirname "$0")"
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo > /dev/null
dotnet build stubs/Player/Player.csproj -v q -nologo > /dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --platform http://127.0.0.1:27401 --gateway 39389 &
server=$!
trap 'kill $server 2>/dev/null; wait $server 2>/dev/null' EXIT
for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/39389) 2>/dev/null && break; sleep 0.2; done
dotnet stubs/Player/bin/Debug/net10.0/Player.dll "$@"
