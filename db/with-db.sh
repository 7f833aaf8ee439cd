#!/usr/bin/env bash
# Starts a MariaDB server of the project's own on 127.0.0.1 (port PRIVALIN_DB_PORT, 3307 by default)
# with a fresh data folder, creates the database test_PRIVALIN with the login privalin/privalin,
# loads src/schema.sql and the SQL files named before "--", runs the command after "--", then stops
# the server again.  Usage: bash db/with-db.sh [data.sql ...] -- command [args ...]
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
port=${PRIVALIN_DB_PORT:-3307}
dir=${PRIVALIN_DB_DIR:-/tmp/privalin-db-$port}
files=()
while [ $# -gt 0 ] && [ "$1" != "--" ]; do files+=("$(realpath "$1")"); shift; done
[ $# -gt 0 ] && shift
if ! command -v mariadbd >/dev/null; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
[ -f "$dir/pid" ] && kill "$(cat "$dir/pid")" 2>/dev/null && sleep 2
rm -rf "$dir" && mkdir -p "$dir"
mariadb-install-db --no-defaults --datadir="$dir/data" --user=root --auth-root-authentication-method=normal >"$dir/install.log" 2>&1
mariadbd --no-defaults --datadir="$dir/data" --socket="$dir/sock" --port="$port" --bind-address=127.0.0.1 \
  --skip-name-resolve --user=root --pid-file="$dir/pid" --log-error="$dir/error.log" >"$dir/server.out" 2>&1 &
trap 'kill $(cat "$dir/pid") 2>/dev/null; wait' EXIT
sql="mariadb --no-defaults --socket=$dir/sock -uroot"
for _ in $(seq 60); do $sql -e "select 1" >/dev/null 2>&1 && break; sleep 1; done
$sql -e "CREATE DATABASE test_PRIVALIN; CREATE USER 'privalin'@'%' IDENTIFIED BY 'privalin';
GRANT ALL ON test_PRIVALIN.* TO 'privalin'@'%';"
for f in "$root/src/schema.sql" "${files[@]}"; do $sql test_PRIVALIN <"$f"; done
cd "$root"
"$@"
