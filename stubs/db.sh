#!/usr/bin/env bash
# SQL Server stand-in: starts PostgreSQL and loads a fresh database filo from schema.sql.
set -e
cd "$(dirname "$0")"
service postgresql status >/dev/null || rm -f /var/run/postgresql/.s.PGSQL.*
service postgresql start
su postgres -c "psql -q -v ON_ERROR_STOP=1" <<SQL
DROP DATABASE IF EXISTS filo;
DROP ROLE IF EXISTS filo;
CREATE ROLE filo LOGIN PASSWORD 'filo';
CREATE DATABASE filo OWNER filo;
SQL
PGPASSWORD=filo psql -q -v ON_ERROR_STOP=1 -h localhost -U filo filo < schema.sql
