#!/usr/bin/env bash
# Builds the launcher and both stand-ins, then runs the launcher once per case.
cd "$(dirname "$0")/.." || exit 1
export exe=$PWD/src/bin/Debug/net48/XBMCLauncher.exe stub=$PWD/src/bin/XBMC.exe MONO_IOMAP=all
dotnet build src -nologo -v q >/dev/null && gcc -shared -fPIC -o "${exe%/*}/user32.dll" stubs/user32.c &&
	gcc -o "$stub" stubs/XBMC.c || exit 1
pass=0 fail=0
xbmc() { mkdir -p "$1" && cp "$stub" "$1/XBMC.exe"; }
key() {
	mkdir -p ~/.mono/registry/CurrentUser/software/xbmc
	echo "<values><value name=\"\" type=\"string\">$1</value></values>" >~/.mono/registry/CurrentUser/software/xbmc/values.xml
}
# installed NAME: XBMC in C:\NAME\XBMC, laid out as NOTES.md says
installed() { xbmc "/$1/XBMC" && ln -s "/$1/XBMC/XBMC.exe" "C:\\$1\\XBMC\\XBMC.exe"; }
export -f xbmc key installed

# check NAME SETUP EXPECTED [PATTERN]: in a new HOME, folder and process namespace, runs SETUP then the
# launcher; what they print (lines matching PATTERN) must be EXPECTED, with @ for the folder
check() {
	local d=$(mktemp -d) got
	got=$(cd "$d" && HOME=$d unshare -pf --mount-proc bash -c "$2
		mono \"\$exe\" || echo exit \$?; sleep 0.3" | grep -e "${4:-}")
	rm -rf "$d" "/Program Files" "/Program Files (x86)"
	[ "$got" = "${3//@/$d}" ] && pass=$((pass + 1)) || { fail=$((fail + 1)); printf 'FAIL %s:\n%s\n' "$1" "$got"; }
}

check "key, two-line args file" 'xbmc x; key $PWD/x; printf "a -b\nc\n" >XBMCLaunchArgs.txt' "@/x/XBMC.exe started with: a -b" started
check "no key, no XBMC" '' ''
check "XBMC running" 'xbmc x; key $PWD/x; (x/XBMC.exe >/dev/null &); sleep 0.2' $'ShowWindow(0, 3)\nSetForegroundWindow(0)'
check "no key, both default folders" 'installed "Program Files"; installed "Program Files (x86)"' "/Program Files/XBMC/XBMC.exe started with:" started
check "stale key, x86 folder, empty args file" 'mkdir x; key $PWD/x; installed "Program Files (x86)"; >XBMCLaunchArgs.txt' "/Program Files (x86)/XBMC/XBMC.exe started with:" started

echo "$pass passed, $fail failed"
[ $fail = 0 ]
