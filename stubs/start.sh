#!/usr/bin/env bash
# Starts automated_launch.exe as a user would here, against the stand-ins: under Xvfb, with the
# stand-in user32 (stubs/user32) and a stand-in Fallout 4 launcher (stubs/window as Fallout4Launcher,
# window "Fallout 4", its button at (770, 40) starts a stand-in Fallout4), logging on; then shows the log.
set -eu
cd "$(dirname "$0")/.."
make -s -C stubs
dotnet build -nologo -v q src
exe=$PWD/src/bin/Debug/net48/automated_launch.exe
run=$(mktemp -d)
cp stubs/window/window "$run/Fallout4Launcher"
cp stubs/window/window "$run/Fallout4"
# The runtime under the program's name: its start ends earlier instances by that name, as on Windows
cp "$(readlink -f "$(command -v mono)")" "$run/automated_launch"

# Windows paths (Application.StartupPath + "\\log.log") as on Windows
export MONO_IOMAP=all LD_LIBRARY_PATH=$PWD/stubs/user32
touch "${exe%/*}/log.log"
rm -f "${exe%/*}/log.txt"
xvfb-run -a -s "-screen 0 1280x1024x24" bash -c '
    cd "$1"
    ./Fallout4Launcher "Fallout 4" normal Play 770 40 ./Fallout4 "Fallout 4 game" full &
    ./automated_launch "$2"
    echo "automated_launch ended ($?); the stand-ins still running, now ended:"
    for proc in /proc/[0-9]*; do
        case $(readlink "$proc/exe") in "$1"/*)
            echo "  ${proc#/proc/} $(tr "\0" " " < "$proc/cmdline")"
            kill "${proc#/proc/}";;
        esac
    done' start "$run" "$exe"
rm -rf "$run"
echo "log.txt:"
cat "${exe%/*}/log.txt"
