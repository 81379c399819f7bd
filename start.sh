#!/usr/bin/env bash
# Builds UID02174A, creates its database when missing (stubs/framework.sql, src/UID02174A.sql)
# and serves web/ with Apache and mod_mono on 127.0.0.1:$PORT (8080 by default).
# Usage: ./start.sh [start|stop]. Apache's workers run as www-data, so the served copy of web/
# and its database live in a run folder ($RUN_DIR, /tmp/UID02174A-$PORT by default).
set -euo pipefail
cd "$(dirname "$0")"
PORT=${PORT:-8080}
RUN=${RUN_DIR:-/tmp/UID02174A-$PORT}
CONF=$RUN/apache.conf
if [ "${1:-start}" = stop ]; then
	if [ -f "$RUN/apache.pid" ]; then apache2 -f "$CONF" -k stop; fi
	exit 0
fi
dotnet build src -nologo -v q
mkdir -p "$RUN/web/App_Data"
cp -r web/bin web/web.config "$RUN/web/"
DB=$RUN/web/App_Data/UID02174A.db
if [ ! -f "$DB" ]; then cat stubs/framework.sql src/UID02174A.sql | sqlite3 "$DB"; fi
chown www-data:www-data "$RUN"
chown -R www-data:www-data "$RUN/web/App_Data"
cat > "$CONF" <<CONF
ServerRoot /etc/apache2
ServerName 127.0.0.1
Listen 127.0.0.1:$PORT
PidFile $RUN/apache.pid
ErrorLog $RUN/error.log
User www-data
Group www-data
LoadModule mpm_prefork_module /usr/lib/apache2/modules/mod_mpm_prefork.so
LoadModule authz_core_module /usr/lib/apache2/modules/mod_authz_core.so
LoadModule mime_module /usr/lib/apache2/modules/mod_mime.so
LoadModule mono_module /usr/lib/apache2/modules/mod_mono.so
TypesConfig /etc/mime.types
DocumentRoot $RUN/web
MonoUnixSocket default $RUN/mod_mono_server
MonoServerPath default /usr/bin/mod-mono-server4
AddMonoApplications default "/:$RUN/web"
<Location />
	SetHandler mono
	Require all granted
</Location>
CONF
apache2 -f "$CONF" -k start
echo "UID02174A: http://127.0.0.1:$PORT/UID02174A.aspx?ZZLiveBlock=DEMO"
