#!/usr/bin/env bash
# Starts BriroLix under Mono with the server stand-in, on a fresh registry store (so it begins inside the trial).
# Use DISPLAY of your X server, or run it under Xvfb: xvfb-run -a ./start.sh
set -e
cd "$(dirname "$0")"
dotnet build BriroLix.slnx -v q -nologo
port=${SAM_PORT:-8642}
mono stubs/SamServer/bin/Debug/net48/SamServer.exe "$port" &
server=$!
trap 'kill $server' EXIT
cd 005_BriroLix/bin/Debug/net48
MONO_REGISTRY_PATH=${MONO_REGISTRY_PATH:-$(mktemp -d)} http_proxy=http://127.0.0.1:$port mono BriroLix.exe
