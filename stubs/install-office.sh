#!/usr/bin/env bash
# Stand-in for OpenOffice.org's installer: writes, for the current user, the registry values that
# OpenOfficeHelper.init reads, both pointing at the stand-in's folder (Mono keeps the registry in files).
set -e
location="$(cd "$(dirname "$0")/uno" && pwd)/"
registry="$HOME/.mono/registry/CurrentUser/software/openoffice.org"
write() {
    mkdir -p "$registry/$1"
    printf '<values>\n<value name="%s" type="string">%s</value>\n</values>\n' "$2" "$location" > "$registry/$1/values.xml"
}
write layers/ure/1 UREINSTALLLOCATION
write uno/installpath ""
echo "URE and office location: $location"
