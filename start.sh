#!/usr/bin/env bash
# Starts the remote API stand-in (stubs/RemoteApi: http://127.0.0.1:5080, and https://127.0.0.1:5443 for
# the file host files.example) and serves the client on http://127.0.0.1:5000. Ctrl+C stops both.
set -e
cd "$(dirname "$0")"
dotnet dev-certs https > /dev/null
dotnet build eInspection.slnx
dotnet run --no-build --project stubs/RemoteApi/RemoteApi.csproj &
api=$!
trap 'kill $api' EXIT
dotnet run --no-build --project src/eInspection.Client.csproj --urls http://127.0.0.1:5000
