#!/usr/bin/env bash
# Starts a private MariaDB server for GalviRen on loopback (port GALVIREN_DB_PORT, default 3307,
# files in GALVIREN_DB_DIR, default /tmp/galviren-db) with the settings the code needs
# (lower_case_table_names=1, utf8mb4, NO_BACKSLASH_ESCAPES), then creates the database
# ifpos (user ifpos, password ifpos) and loads 005_GalviRenData/schema.sql into it.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
dir=${GALVIREN_DB_DIR:-/tmp/galviren-db}
port=${GALVIREN_DB_PORT:-3307}
sock="$dir/mysqld.sock"
if ! mariadb-admin --socket="$sock" -u root ping >/dev/null 2>&1; then
  mkdir -p "$dir"
  if [ ! -d "$dir/data/mysql" ]; then
    mariadb-install-db --no-defaults --user=root --datadir="$dir/data" \
      --auth-root-authentication-method=normal >"$dir/install.log" 2>&1
  fi
  mariadbd --no-defaults --user=root --datadir="$dir/data" --socket="$sock" \
    --port="$port" --bind-address=127.0.0.1 --pid-file="$dir/mysqld.pid" --log-error="$dir/error.log" \
    --lower_case_table_names=1 --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci \
    --sql-mode=STRICT_TRANS_TABLES,ERROR_FOR_DIVISION_BY_ZERO,NO_ENGINE_SUBSTITUTION,NO_BACKSLASH_ESCAPES \
    --default-storage-engine=InnoDB >/dev/null 2>&1 &
  for _ in $(seq 60); do
    mariadb-admin --socket="$sock" -u root ping >/dev/null 2>&1 && break
    sleep 1
  done
fi
mariadb --socket="$sock" -u root -e "CREATE DATABASE IF NOT EXISTS ifpos CHARACTER SET utf8mb4;
  CREATE USER IF NOT EXISTS 'ifpos'@'127.0.0.1' IDENTIFIED BY 'ifpos';
  GRANT ALL ON ifpos.* TO 'ifpos'@'127.0.0.1';"
mariadb --socket="$sock" -u root ifpos <"$top/005_GalviRenData/schema.sql"
echo "MariaDB on 127.0.0.1:$port (socket $sock): database ifpos"
