#!/usr/bin/env bash
# Starts the stand-ins on this machine, as built by `dotnet build KingAssist.slnx`: the assistant
# server (127.0.0.1:8099 and 4099) in the background and the game's server with its default
# scenario (127.0.0.1:18080, push port 18081) in the foreground; both write their requests here.
# Arguments go to the game's server ([scenario] [port] [pushPort] [dataDir]). Enter stops both.
cd "$(dirname "$0")"
mono AssistServer/bin/Debug/net48/AssistServer.exe &
assist=$!
trap 'kill $assist' EXIT
mono GameServer/bin/Debug/net48/GameServer.exe "$@"
