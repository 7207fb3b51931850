#!/usr/bin/env bash
# Builds the site and starts it: MariaDB (every db/*.sql loaded), fastcgi-mono-server4 and nginx on 127.0.0.1:8080.
# Installs nothing. Scratch files go to $EVVOTEC_RUN (default: .run in the checkout).
set -eu
top=$(cd "$(dirname "$0")/.." && pwd)
cd "$top"   # the upload folders of Web.config are relative to the checkout
run=${EVVOTEC_RUN:-$top/.run}
mkdir -p "$run"
listening() { (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null; }
dotnet build "$top/src/EVVOTEC.csproj" -nologo -v quiet

# MariaDB, its own data folder, created with lower_case_table_names=1 before the first table
if ! mariadb -h 127.0.0.1 -u root -e 'select 1' >/dev/null 2>&1; then
  if [ ! -d "$run/mysql/mysql" ]; then
    mkdir -p "$run/mysql"
    mariadb-install-db --defaults-file="$top/scripts/my.cnf" --datadir="$run/mysql" --user=root \
      --auth-root-authentication-method=normal >"$run/mariadb-install.log" 2>&1
  fi
  mariadbd --defaults-file="$top/scripts/my.cnf" --datadir="$run/mysql" --user=root \
    --socket="$run/mysql.sock" --pid-file="$run/mariadb.pid" >"$run/mariadb.log" 2>&1 &
  for i in $(seq 60); do mariadb -h 127.0.0.1 -u root -e 'select 1' >/dev/null 2>&1 && break; sleep 1; done
fi
for f in "$top"/db/*.sql; do mariadb -h 127.0.0.1 -u root < "$f"; done

# the mail stand-in (stubs/mail) on 127.0.0.1:2525, STARTTLS with a certificate for localhost that Mono trusts
# (a subject of its own: Mono finds a trusted certificate by its subject, and other checkouts add theirs)
if ! listening 2525; then
  if [ ! -f "$run/mail.crt" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost/O=EVVOTEC mail stand-in/OU=$(date +%s%N)" -addext subjectAltName=DNS:localhost \
      -keyout "$run/mail.key" -out "$run/mail.crt" 2>/dev/null
    cert-sync --user "$run/mail.crt" >/dev/null
  fi
  /usr/bin/python3 "$top/stubs/mail/smtp.py" 2525 "$run/mail.crt" "$run/mail.key" "$run/mail" >"$run/mail.log" 2>&1 &
fi

# the directory stand-in (stubs/directory): slapd on 127.0.0.1:10389 with the users of directory.ldif
if ! listening 10389; then
  sed -e "s#@RUN@#$run#g" "$top/stubs/directory/slapd.conf" > "$run/slapd.conf"
  if [ ! -d "$run/ldap" ]; then
    mkdir -p "$run/ldap"
    slapadd -f "$run/slapd.conf" -l "$top/stubs/directory/directory.ldif" >"$run/slapadd.log" 2>&1
  fi
  slapd -f "$run/slapd.conf" -h ldap://127.0.0.1:10389/ >"$run/slapd.log" 2>&1
fi

# the site under fastcgi-mono-server4, nginx in front; the server runs from a copy of the packaged exe, so that
# scripts/fastcgi-mono-server4.exe.config is its process's config (Mono reads it beside the exe, through no symlink)
if ! listening 9000; then
  cp -L "$(sed -n 's/.*"\([^"]*fastcgi-mono-server4\.exe\)".*/\1/p' "$(command -v fastcgi-mono-server4)")" "$run/fastcgi-mono-server4.exe"
  cp "$top/scripts/fastcgi-mono-server4.exe.config" "$run/"
  MONO_IOMAP=all mono "$run/fastcgi-mono-server4.exe" /applications=/:"$top/src" /socket=tcp:127.0.0.1:9000 >"$run/fastcgi.log" 2>&1 &
fi
if ! listening 8080; then
  sed -e "s#@SRC@#$top/src#g" -e "s#@RUN@#$run#g" "$top/scripts/nginx.conf" > "$run/nginx.conf"
  nginx -c "$run/nginx.conf" -p "$run"
fi

# wait until the site answers (the first request compiles Global.asax)
for i in $(seq 120); do
  code=$(curl -s -o /dev/null -w '%{http_code}' -H 'AppApiKey: AppX123:YOUR_API_KEY' \
    -H 'Content-Type: application/json' -d '{"Menu_Type":""}' http://127.0.0.1:8080/api/DietPM/Get_Patient_Food_Master_Details || true)
  [ "$code" = 200 ] && { echo "site answers on http://127.0.0.1:8080"; exit 0; }
  sleep 2
done
echo "site did not answer; see $run/fastcgi.log" >&2; exit 1
