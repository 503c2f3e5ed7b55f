#!/usr/bin/env bash
# Builds and starts the PolicyServer stand-in on 127.0.0.1:8080 and the example against it.
# Log in with server 127.0.0.1:8080, enterprise Fabrikam, user administrator, password Secret!123.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/PolicyServer/PolicyServer.csproj -nologo -v q
dotnet build example/Example.csproj -nologo -v q
bash stubs/PolicyServer/tls.sh
export MONO_IOMAP=all
(sleep 36000 | mono stubs/PolicyServer/bin/Debug/net48/PolicyServer.exe https://127.0.0.1:8080/ stubs/PolicyServer/seed.txt) &
server=$!
trap 'kill $server 2>/dev/null; pkill -f "PolicyServer.exe https://127.0.0.1:8080/" 2>/dev/null || true' EXIT
sleep 2
mono example/bin/Debug/net48/Example.exe
