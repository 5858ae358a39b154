#!/usr/bin/env bash
# Builds the example and opens the dialog named by the first argument:
#   bash example/run.sh company | dict | news [VERSIONID] | porthead | newsdetail
# The databases live in the example's working folder, made from db/ where they are absent. On Mono
# DBConnection looks for the Access files in the working directory under names that begin with a
# backslash (\parameterDb.mdb, \CompanyDb.mdb, \complexDB.mdb, \ClassifyDb.mdb); module60.db is the
# file that App.config names for the "module60" connection.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dotnet build -nologo -v q "$here/Example.csproj"
cd "$here/bin/Debug/net48"
make_db() { [ -f "$1" ] || sqlite3 "$1" < "$here/../db/$2.sql"; }
make_db '\parameterDb.mdb' ParameterDb
make_db '\CompanyDb.mdb' CompanyDb
make_db '\complexDB.mdb' complexDB
make_db '\ClassifyDb.mdb' ClassifyDb
make_db module60.db module60
if [ -n "${DISPLAY:-}" ]; then
	exec mono Example.exe "$@"
else
	exec xvfb-run -a mono Example.exe "$@"
fi
