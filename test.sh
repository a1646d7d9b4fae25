#!/usr/bin/env bash
# Builds the whole solution and runs every test.
set -eu
cd "$(dirname "$0")"
dotnet build BRINENOR.sln -nologo -v q
dotnet test BRINENOR.sln --no-build -nologo 2>&1 | tee /tmp/brinenor-test.log
status=${PIPESTATUS[0]}
grep -oE '(Passed|Failed): +[0-9]+' /tmp/brinenor-test.log | awk '{n[$1]+=$2} END {print n["Passed:"]+0 " passed, " n["Failed:"]+0 " failed"}'
exit "$status"
