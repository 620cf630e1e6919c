#!/usr/bin/env bash
# Starts the services that the tests and the example need, unless their ports already answer:
# RabbitMQ (Debian's rabbitmq-server, installed when missing) on 127.0.0.1:5672 and the MongoDB
# server stand-in (stubs/MongoServer) on 127.0.0.1:27017. Waits until both answer.
set -e
cd "$(dirname "$0")"
answers() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
if ! answers 5672; then
    if ! command -v rabbitmq-server >/dev/null; then
        apt-get update -q
        DEBIAN_FRONTEND=noninteractive apt-get install -y -q rabbitmq-server
    fi
    if ! answers 5672; then
        RABBITMQ_NODENAME=rabbit@localhost RABBITMQ_NODE_IP_ADDRESS=127.0.0.1 \
            nohup rabbitmq-server >/tmp/rabbitmq-server.log 2>&1 &
    fi
fi
if ! answers 27017; then
    dotnet build MongoServer -o /tmp/mongo-stand-in -v q -nologo >/dev/null
    nohup dotnet /tmp/mongo-stand-in/MongoServer.dll 27017 >/tmp/mongo-stand-in.log 2>&1 &
fi
for _ in $(seq 120); do
    answers 5672 && answers 27017 && exit 0
    sleep 1
done
echo "services did not answer: see /tmp/rabbitmq-server.log and /tmp/mongo-stand-in.log" >&2
exit 1
