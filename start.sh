#!/usr/bin/env bash
# Starts the program: the API stand-in on this machine, then the client under Mono, on $DISPLAY or,
# where there is none, inside xvfb-run.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src -nologo -v q
source stubs/start-api
if [ -n "${DISPLAY:-}" ]; then
  MONO_IOMAP=all mono src/bin/Debug/net48/TELRERIX.exe
else
  MONO_IOMAP=all xvfb-run -a mono src/bin/Debug/net48/TELRERIX.exe
fi
