#!/usr/bin/env bash
# Stand-in for the Windows registry keys the program opens (Mono keeps the registry in files):
# SOFTWARE\Clients\StartMenuInternet under LocalMachine with one browser, the stand-in browser
# stubs/browser.sh, and SOFTWARE\Microsoft\Windows\CurrentVersion\Run under CurrentUser.
set -e
here=$(cd "$(dirname "$0")" && pwd)
lm=${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/clients/startmenuinternet/stubbrowser
mkdir -p "$lm/shell/open/command"
echo '<values><value name="" type="string">Stub Browser</value></values>' > "$lm/values.xml"
echo "<values><value name=\"\" type=\"string\">$here/browser.sh</value></values>" > "$lm/shell/open/command/values.xml"
run=$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run
mkdir -p "$run"
[ -f "$run/values.xml" ] || echo '<values></values>' > "$run/values.xml"
