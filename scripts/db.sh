#!/usr/bin/env bash
# Starts a private MariaDB server for GalviRen on loopback (port GALVIREN_DB_PORT, default 3307,
# files in GALVIREN_DB_DIR, default /tmp/galviren-db) with the settings the code needs
# (lower_case_table_names=1, utf8mb4, NO_BACKSLASH_ESCAPES), then creates the database
# ifpos (user ifpos, password ifpos) and loads 005_GalviRenData/schema.sql into it; the same for
# ifposbackup (the local backup database) and ifposcenter (the backup centre stand-in's database).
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
for db in ifpos ifposbackup ifposcenter; do
  mariadb --socket="$sock" -u root -e "CREATE DATABASE IF NOT EXISTS $db CHARACTER SET utf8mb4;
    CREATE USER IF NOT EXISTS 'ifpos'@'127.0.0.1' IDENTIFIED BY 'ifpos';
    GRANT ALL ON $db.* TO 'ifpos'@'127.0.0.1';"
  mariadb --socket="$sock" -u root "$db" <"$top/005_GalviRenData/schema.sql"
done
echo "MariaDB on 127.0.0.1:$port (socket $sock): databases ifpos, ifposbackup, ifposcenter"
