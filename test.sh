#!/usr/bin/env bash
# Starts the site through start.sh on PORT (argument, default 8090), runs the tests against it, then stops it.
port=${1:-8090}
cd "$(dirname "$0")"
bash start.sh "$port" & host=$!
until curl -sf -o /dev/null "http://127.0.0.1:$port/BusinessLogicLayer/CustomerService.asmx"; do
    kill -0 $host 2>/dev/null || exit 1
    sleep 1
done
SERVICE_URL="http://127.0.0.1:$port/" dotnet test tests/JalvaRel.DaoTraining.Tests
status=$?
kill $host
wait $host
exit $status
