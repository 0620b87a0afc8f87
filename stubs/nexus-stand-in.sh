#!/bin/sh
# Stand-in for the copy-number analysis program that the report plug-in launches: writes its
# working directory, then each argument, one a line, to nexus-launch.txt in that directory, and
# exits.
{ pwd; for arg in "$@"; do printf '%s\n' "$arg"; done; } > nexus-launch.txt.part &&
    mv nexus-launch.txt.part nexus-launch.txt
