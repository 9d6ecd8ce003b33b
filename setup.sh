#!/usr/bin/env bash
# Installs what the build, the tests and the programs need on a new Debian machine. Safe to run again.
set -euo pipefail
cd "$(dirname "$0")"

packages="xvfb xauth libsdl2-2.0-0 libopenal-dev libgl1-mesa-dri libfreeimage-dev ffmpeg fontconfig fonts-dejavu-core"
missing=""
for p in $packages; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
    SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo
    $SUDO apt-get update -qq
    DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq --no-install-recommends $missing >/dev/null
fi

# the content pipeline runs these two names
for tool in ffprobe ffmpeg; do
    if [ "$(readlink -f /usr/local/bin/mgcb-$tool 2>/dev/null)" != "$(readlink -f /usr/bin/$tool)" ]; then
        SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo
        $SUDO ln -sf /usr/bin/$tool /usr/local/bin/mgcb-$tool
    fi
done

dotnet tool restore >/dev/null
