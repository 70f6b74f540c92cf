#!/usr/bin/env bash
# Starts PM-UpdateManager on this machine against stand-ins: the machine setup that the initial
# installation package makes on Windows (registry value and settings files, under stubs/run/),
# the downloads service of the development environment (https://localhost:5001/downloads/,
# served by Python's http.server) and the installer program (stubs/PM-Installer).
# Needs mono-devel, libgdiplus, python3, openssl and a DISPLAY (xvfb-run -a stubs/start.sh).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$here")
run=$here/run

dotnet build "$root/src/PM-UpdateManager.csproj" -nologo -v q
dotnet build "$here/PM-Installer/PM-Installer.csproj" -nologo -v q -o "$run/installer"

# Machine setup: HKEY_LOCAL_MACHINE\SOFTWARE\WelraLor\MachineInstellingen, kept by Mono in files.
mkdir -p "$run/registry/LocalMachine/software/welralor" "$run/machine" "$run/server"
cat > "$run/registry/LocalMachine/software/welralor/values.xml" <<XML
<values>
<value name="MachineInstellingen" type="string">$run/machine</value>
</values>
XML
# A settings file holding one key and its value.
settings() {
  printf '<?xml version="1.0"?>\n<configuration>\n  <appSettings>\n    <add key="%s" value="%s" />\n  </appSettings>\n</configuration>\n' "$2" "$3" > "$1"
}
settings "$run/machine/MachineInstellingen.xml" ServerPath "$run/server"
[[ -f $run/server/ServerInstellingen.xml ]] ||
  settings "$run/server/ServerInstellingen.xml" BRANODEX.DownloadsService.Environment development

# The downloads folder: the catalogue, its libraries and the installer.
www=$run/www/downloads
rm -rf "$www" && mkdir -p "$www"
cp "$here"/downloads/{PM-Installer.xml,PM-InstallerRequiredDLLs.xml,PM-Hulp.dll,Overzicht.REP} "$www"
gzip -c "$here/downloads/PM-Voorbeeld.dll" > "$www/PM-Voorbeeld.dll.gz"
cp "$run/installer/PM-InstallerR9.exe" "$www/PM-InstallerR9n.dta"

# A self-signed certificate for localhost, trusted by Mono. Its subject is new each time, since
# cert-sync keeps an older certificate whose subject, and so file name, is the same.
if [[ ! -f $run/cert.pem ]]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost/O=PM-UpdateManager $(date +%s)" \
    -addext subjectAltName=DNS:localhost -keyout "$run/key.pem" -out "$run/cert.pem" 2>/dev/null
  cert-sync --user "$run/cert.pem" >/dev/null
fi

python3 -c '
import functools, http.server, ssl, sys
handler = functools.partial(http.server.SimpleHTTPRequestHandler, directory=sys.argv[1])
server = http.server.ThreadingHTTPServer(("localhost", 5001), handler)
context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.load_cert_chain(sys.argv[2], sys.argv[3])
server.socket = context.wrap_socket(server.socket, server_side=True)
server.serve_forever()
' "$run/www" "$run/cert.pem" "$run/key.pem" &
server=$!
trap 'kill $server' EXIT
for _ in $(seq 50); do (: </dev/tcp/localhost/5001) 2>/dev/null && break; sleep 0.1; done

MONO_IOMAP=all MONO_REGISTRY_PATH=$run/registry mono "$root/src/bin/Debug/net48/PM-UpdateManager.exe"
