#!/usr/bin/env bash
# Builds and starts Kanban: the SOP window (作业指导书), or the production board with the argument
# KB_WorkPlanAndDoneReport. Installs the Debian packages that are missing and starts the database first.
set -e
cd "$(dirname "$0")"
need=$(for p in mono-devel libmono-system-windows-forms4.0-cil xvfb xauth postgresql; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$need" ]; then apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need; fi
bash stubs/sqlserver.sh
dotnet build Kanban.csproj -c Release -nologo -v q
exec mono bin/Release/net48/Kanban.exe "$@"
