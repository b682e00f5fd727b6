#!/usr/bin/env bash
# Builds the site and the tests, starts the site on a fresh copy of web/ and of its seed database,
# runs the xunit tests against it over HTTP, and stops it afterwards.
set -e
cd "$(dirname "$0")"
export ASPXOS_PORT=${ASPXOS_TEST_PORT:-8190}
export ASPXOS_RUN=$PWD/.run/test ASPXOS_ROOT=$PWD/.run/test/web
export ASPXOS_URL=http://127.0.0.1:$ASPXOS_PORT/ ASPXOS_MSSQL=127.0.0.1,$((ASPXOS_PORT + 3000))
dotnet build AspxOS.csproj -nologo -v q -c Release
dotnet build tests/AspxOS.Tests.csproj -nologo -v q
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q
./stop.sh
rm -rf .run/test && mkdir -p .run/test
cp -r web .run/test/web && rm -f .run/test/web/Data/*.MDB* .run/test/web/MySet.aspx
./start.sh
trap ./stop.sh EXIT
set +e
mono "$(find ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48 -name xunit.console.exe)" tests/bin/AspxOS.Tests.dll -parallel none -noshadow "$@" | tee .run/test/xunit.log
rc=${PIPESTATUS[0]}
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/echo "$((\1-\2-\3-\4)) passed, $((\2+\3)) failed, \4 skipped"/p' .run/test/xunit.log | sh
exit $rc
