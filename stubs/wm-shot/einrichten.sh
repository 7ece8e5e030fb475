#!/usr/bin/env bash
# Stand-in für WM-Shot (das Wettkampfprogramm, das es hier nicht gibt): erledigt dessen Teil vor einem Start.
# Kopiert den Beispielwettkampf und die Gesamtdatenbank nach DIR (Vorgabe: $HOME/WM-Shot) und schreibt
# WM-Shots Einstellungen, die ImportOpticScore liest, über Microsoft.Win32.Registry (Mono: ~/.mono/registry).
# Eine Lizenz wird nicht geschrieben: das Programm läuft als Demo-Version.
set -euo pipefail
ziel=${1:-$HOME/WM-Shot}
mkdir -p "$ziel"
ziel=$(cd "$ziel" && pwd)
cp "$(dirname "$0")"/Wettkampf.mdb "$(dirname "$0")"/Gesamtdatenbank.mdb "$ziel"/
GESAMTDATENBANK="$ziel/Gesamtdatenbank.mdb" csharp -e '
var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\VB and VBA Program Settings\WM-Shot-40\Daten");
key.SetValue("Gesamtdatenbank", Environment.GetEnvironmentVariable("GESAMTDATENBANK"));
key.SetValue("AnzeigeNachVorname", "0");
key.SetValue("TrennzeichenVorNachname", "0");
key.Close();'
echo "Wettkampf: $ziel/Wettkampf.mdb"
