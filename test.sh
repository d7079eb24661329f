#!/usr/bin/env bash
# Installs what is missing (Debian packages), builds the site and the tests, and runs the tests.
# The HTTP tests start the site themselves with start.sh on a free port, with their own database.
set -e
cd "$(dirname "$0")"
need=""
for p in mono-complete mono-fastcgi-server4 nginx-light sqlite3 libgdiplus unzip gcc; do
    dpkg -s "$p" > /dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $need
fi
dotnet build BraneLio.csproj
mkdir -p stubs/qqfeed/bin
mcs -out:stubs/qqfeed/bin/QQFeed.exe stubs/qqfeed/QQFeed.cs
dotnet build tests/BraneLio.Tests/BraneLio.Tests.csproj
nuget_root=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
MONO_IOMAP=all mono "$nuget_root/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/BraneLio.Tests/bin/BraneLio.Tests.dll -noshadow "$@"
