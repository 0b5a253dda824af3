#!/usr/bin/env bash
# Gets BELLENO ready on this machine (Mono, MariaDB with db/schema.sql, the build), starts the DCB API
# stand-in in the background, then runs the tests ("bash run.sh test") or the service ("bash run.sh").
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v mariadbd >/dev/null; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mariadb-server
fi
service mariadb start
mysql -e "CREATE DATABASE IF NOT EXISTS belleno; CREATE USER IF NOT EXISTS 'belleno'@'%' IDENTIFIED BY 'belleno'; GRANT ALL ON belleno.* TO 'belleno'@'%';"
mysql belleno < db/schema.sql
dotnet build stubs/DcbApi -v q -nologo
dotnet build tests -v q -nologo
mono stubs/DcbApi/bin/Debug/net48/DcbApi.exe &
trap "kill $!" EXIT
if [ "$1" = test ]; then
    dotnet test tests --no-build
else
    mono src/bin/Debug/net48/BELLENO.exe
fi
