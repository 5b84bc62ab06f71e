#!/usr/bin/env bash
# Idempotent set-up of this machine for the server: Debian packages, MariaDB on 127.0.0.1 with the
# database and user that db/*.ini name, the schema, and the build of Servidor.sln into out/.
set -e
cd "$(dirname "$0")"

need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v mysqld >/dev/null || command -v mariadbd >/dev/null || need="$need mariadb-server"
command -v xvfb-run >/dev/null || need="$need xvfb"
command -v gcc >/dev/null || need="$need gcc"
if [ -n "$need" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $need
fi

# The programs run with LANG=pt_BR.UTF-8: with the locale generated, Mono's console writes UTF-8.
locale -a | grep -qi '^pt_BR.utf8$' || localedef -i pt_BR -f UTF-8 pt_BR.UTF-8 || true

# As on the Windows servers the code was written for, table names are not case-sensitive.
cat > /etc/mysql/mariadb.conf.d/99-servidor.cnf <<'CNF'
[mysqld]
bind-address = 127.0.0.1
port = 3306
lower_case_table_names = 1
CNF
if ! mysqladmin ping --silent 2>/dev/null; then
  service mariadb start || service mysql start
  for i in $(seq 30); do mysqladmin ping --silent 2>/dev/null && break; sleep 1; done
fi

ini() { sed -n "/^\[$1\]/{n;p;q}" db/tortaren.ini | tr -d '\r'; }
DB=$(ini DATABASE); USR=$(ini USERNAME); PASS=$(ini PASSWORD)
mysql -u root <<SQL
CREATE DATABASE IF NOT EXISTS \`$DB\` CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS '$USR'@'127.0.0.1' IDENTIFIED BY '$PASS';
CREATE USER IF NOT EXISTS '$USR'@'localhost' IDENTIFIED BY '$PASS';
GRANT ALL PRIVILEGES ON *.* TO '$USR'@'127.0.0.1';
GRANT ALL PRIVILEGES ON *.* TO '$USR'@'localhost';
FLUSH PRIVILEGES;
SQL
mysql -u root "$DB" < db/schema.sql

dotnet build Servidor.sln
