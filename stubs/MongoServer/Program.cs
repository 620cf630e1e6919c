// MongoDB server stand-in (no MongoDB server can be had on these machines): an in-memory server on
// 127.0.0.1 that speaks the wire protocol to the real MongoDB.Driver. It answers the handshake
// (OP_QUERY with OP_REPLY) and, on OP_MSG, hello, ping, insert, find (equality on top-level fields,
// null also matching a missing field, and $and), update ($set or a whole replacement) and
// endSessions. Anything else gets an error reply. Usage: MongoServer [port], 27017 by default.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

// Serves a MongoDB driver from memory only: all collections sit in one dictionary and are lost
// when the process exits. Only the commands named in the header are answered. Any other command,
// and any unsupported filter or update, gets an error with code 59 CommandNotFound, whereas
// MongoDB reports a specific code for each failure.
var port = args.Length > 0 ? int.Parse(args[0]) : 27017;
var collections = new Dictionary<string, List<BsonDocument>>();
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"MongoDB stand-in listening on 127.0.0.1:{port}");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => Serve(client));
}

async Task Serve(TcpClient client)
{
    using var _ = client;
    var stream = client.GetStream();
    var header = new byte[16];
    try
    {
        while (true)
        {
            await stream.ReadExactlyAsync(header);
            var body = new byte[BitConverter.ToInt32(header, 0) - 16];
            await stream.ReadExactlyAsync(body);
            var requestId = BitConverter.ToInt32(header, 4);
            var opCode = BitConverter.ToInt32(header, 12);
            if (opCode == 2004)
            {
                // OP_QUERY: flags, full collection name, skip, return count, query document.
                var position = Array.IndexOf(body, (byte)0, 4) + 1 + 8;
                var reply = Run(ReadDocument(body, ref position));
                var prefix = new byte[20];
                BitConverter.GetBytes(1).CopyTo(prefix, 16);
                await Write(stream, requestId, 1, prefix, reply);
            }
            else if (opCode == 2013)
            {
                // OP_MSG: flag bits, then sections: kind 0 is the command, kind 1 a document sequence.
                var flags = BitConverter.ToInt32(body, 0);
                // When the checksum flag is set, the last four bytes are dropped without being
                // checked, whereas MongoDB verifies the checksum.
                var end = body.Length - ((flags & 1) != 0 ? 4 : 0);
                var position = 4;
                BsonDocument command = null;
                var sequences = new List<(string, BsonArray)>();
                while (position < end)
                {
                    if (body[position++] == 0)
                    {
                        command = ReadDocument(body, ref position);
                        continue;
                    }
                    var sectionEnd = position + BitConverter.ToInt32(body, position);
                    var nameEnd = Array.IndexOf(body, (byte)0, position + 4);
                    var identifier = System.Text.Encoding.UTF8.GetString(body, position + 4, nameEnd - position - 4);
                    var documents = new BsonArray();
                    for (position = nameEnd + 1; position < sectionEnd;)
                    {
                        documents.Add(ReadDocument(body, ref position));
                    }
                    sequences.Add((identifier, documents));
                }
                foreach (var (identifier, documents) in sequences)
                {
                    command[identifier] = documents;
                }
                var reply = Run(command);
                if ((flags & 2) == 0)
                {
                    await Write(stream, requestId, 2013, new byte[5], reply);
                }
            }
            else
            {
                return;
            }
        }
    }
    catch (IOException)
    {
    }
}

static BsonDocument ReadDocument(byte[] body, ref int position)
{
    var length = BitConverter.ToInt32(body, position);
    var document = BsonSerializer.Deserialize<BsonDocument>(body.AsSpan(position, length).ToArray());
    position += length;
    return document;
}

static async Task Write(Stream stream, int responseTo, int opCode, byte[] prefix, BsonDocument reply)
{
    var document = reply.ToBson();
    var message = new byte[16 + prefix.Length + document.Length];
    BitConverter.GetBytes(message.Length).CopyTo(message, 0);
    BitConverter.GetBytes(responseTo).CopyTo(message, 8);
    BitConverter.GetBytes(opCode).CopyTo(message, 12);
    prefix.CopyTo(message, 16);
    document.CopyTo(message, 16 + prefix.Length);
    await stream.WriteAsync(message);
}

BsonDocument Run(BsonDocument command)
{
    try
    {
        return Execute(command);
    }
    catch (NotSupportedException exception)
    {
        return Error(exception.Message);
    }
}

BsonDocument Execute(BsonDocument command)
{
    var name = command.GetElement(0).Name;
    var database = command.GetValue("$db", "admin").AsString;
    lock (collections)
    {
        switch (name)
        {
            case "hello":
            case "isMaster":
            case "ismaster":
                return new BsonDocument
                {
                    { "helloOk", true }, { "isWritablePrimary", true }, { "ismaster", true },
                    { "maxBsonObjectSize", 16 * 1024 * 1024 }, { "maxMessageSizeBytes", 48000000 },
                    { "maxWriteBatchSize", 100000 }, { "localTime", DateTime.UtcNow },
                    { "logicalSessionTimeoutMinutes", 30 }, { "minWireVersion", 0 }, { "maxWireVersion", 21 },
                    { "ok", 1.0 }
                };
            case "ping":
            case "endSessions":
                return new BsonDocument("ok", 1.0);
            case "insert":
            {
                var documents = command["documents"].AsBsonArray.Select(d => d.AsBsonDocument).ToList();
                // Documents are appended exactly as sent. No _id is added, and a repeated _id is
                // stored a second time, whereas MongoDB adds a missing _id and rejects a duplicate
                // key.
                Collection(database, command[0].AsString).AddRange(documents);
                return new BsonDocument { { "n", documents.Count }, { "ok", 1.0 } };
            }
            case "find":
            {
                var found = Collection(database, command[0].AsString).Where(d => Matches(d, command.GetValue("filter", new BsonDocument()).AsBsonDocument));
                if (command.GetValue("limit", 0).ToInt32() > 0)
                {
                    found = found.Take(command["limit"].ToInt32());
                }
                // All matches come back in the first batch, in insertion order, with cursor id 0.
                // Sort, skip, projection and batch size are ignored here, unlike MongoDB.
                return new BsonDocument
                {
                    { "cursor", new BsonDocument { { "firstBatch", new BsonArray(found) }, { "id", 0L }, { "ns", $"{database}.{command[0]}" } } },
                    { "ok", 1.0 }
                };
            }
            case "update":
            {
                int matched = 0, modified = 0;
                var documents = Collection(database, command[0].AsString);
                foreach (var statement in command["updates"].AsBsonArray.Select(u => u.AsBsonDocument))
                {
                    var targets = documents.Where(d => Matches(d, statement["q"].AsBsonDocument)).ToList();
                    if (!statement.GetValue("multi", false).ToBoolean())
                    {
                        targets = targets.Take(1).ToList();
                    }
                    var update = statement["u"] as BsonDocument;
                    var isOperator = update != null && update.ElementCount > 0 && update.GetElement(0).Name.StartsWith('$');
                    if (update == null || statement.GetValue("upsert", false).ToBoolean()
                        || (isOperator && update.Names.Any(n => n != "$set")))
                    {
                        throw new NotSupportedException($"update not supported by the stand-in: {statement}");
                    }
                    foreach (var target in targets)
                    {
                        var updated = isOperator ? target.DeepClone().AsBsonDocument.Merge(update["$set"].AsBsonDocument, true)
                            : new BsonDocument("_id", target["_id"]).AddRange(update.Where(e => e.Name != "_id"));
                        matched++;
                        if (!updated.Equals(target))
                        {
                            documents[documents.IndexOf(target)] = updated;
                            modified++;
                        }
                    }
                }
                return new BsonDocument { { "n", matched }, { "nModified", modified }, { "ok", 1.0 } };
            }
            default:
                return Error($"no such command: '{name}'");
        }
    }
}

static BsonDocument Error(string message) =>
    new BsonDocument { { "ok", 0.0 }, { "errmsg", message }, { "code", 59 }, { "codeName", "CommandNotFound" } };

List<BsonDocument> Collection(string database, string name)
{
    var key = $"{database}.{name}";
    return collections.TryGetValue(key, out var documents) ? documents : collections[key] = new List<BsonDocument>();
}

static bool Matches(BsonDocument document, BsonDocument filter) => filter.All(condition => condition.Name == "$and"
    ? condition.Value.AsBsonArray.All(part => Matches(document, part.AsBsonDocument))
    : condition.Name.StartsWith('$') || (condition.Value is BsonDocument operand && operand.Names.Any(n => n.StartsWith('$')))
    ? throw new NotSupportedException($"filter not supported by the stand-in: {filter}")
    : document.TryGetValue(condition.Name, out var value) ? value.Equals(condition.Value) : condition.Value.IsBsonNull);
