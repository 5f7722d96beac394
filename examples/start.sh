#!/usr/bin/env bash
# Starts the promotion-server stand-in and the menu example together; type commands into the example.
# PORT picks the server's port (default 8765).
set -e
cd "$(dirname "$0")/.."
PORT=${PORT:-8765}
for project in examples/MenuExample/MenuExample.csproj stubs/PromotionServer/PromotionServer.csproj; do
  dotnet build -nologo -v q "$project" >/dev/null || dotnet build -nologo -v q "$project"
done
dotnet stubs/PromotionServer/bin/Debug/net10.0/PromotionServer.dll "$PORT" &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
sleep 1
dotnet examples/MenuExample/bin/Debug/net10.0/MenuExample.dll "http://127.0.0.1:$PORT/api/"
