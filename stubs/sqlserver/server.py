#!/usr/bin/env python3
"""SQL Server stand-in for this project (the Ralsano listings site).

No SQL Server or TDS server can be installed here, so this small server speaks as much TDS 7.4 as
Mono's System.Data.SqlClient needs (PRELOGIN without encryption, LOGIN7, SQL batches, RPC calls of
sp_executesql and of stored procedures by name, transaction-manager requests) and hands storage and
queries to SQLite. It translates T-SQL only as far as the statements this site sends need, and runs
the CREATE PROCEDUREs of the schema script when they are called. Every result comes from the
SQLite database.

Settings (environment): SQLSERVER_HOST (127.0.0.1), SQLSERVER_PORT (14330), SQLSERVER_DB (the
SQLite file, .run/RalsaNoDB.db), SQLSERVER_SCHEMA (src/App_Data/RalsaNoDB.sql, run on a new file).
"""
import datetime
import decimal
import json
import os
import re
import socketserver
import sqlite3
import struct

ROOT = os.path.abspath(os.path.join(os.path.dirname(__file__), '..', '..'))
HOST = os.environ.get('SQLSERVER_HOST', '127.0.0.1')
PORT = int(os.environ.get('SQLSERVER_PORT', '14330'))
DB = os.environ.get('SQLSERVER_DB', os.path.join(ROOT, '.run', 'RalsaNoDB.db'))
SCHEMA = os.environ.get('SQLSERVER_SCHEMA', os.path.join(ROOT, 'src', 'App_Data', 'RalsaNoDB.sql'))

PACKET_SIZE = 4096
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # SQL_Latin1_General_CP1_CI_AS
NULL_PLP = 0xFFFFFFFFFFFFFFFF
DONE, DONEPROC, DONEINPROC = 0xFD, 0xFE, 0xFF
DONE_MORE, DONE_ERROR, DONE_COUNT = 0x01, 0x02, 0x10
EPOCH_1900 = datetime.datetime(1900, 1, 1)


# ---------------------------------------------------------------- T-SQL -> SQLite

def translate(sql):
    sql = re.sub(r'--[^\n]*', '', sql)
    sql = re.sub(r"\bN'", "'", sql)
    sql = re.sub(r'\[dbo\]\.|\bdbo\.', '', sql, flags=re.I)
    sql = re.sub(r'\bINSERT\s+(?!INTO\b)', 'INSERT INTO ', sql, flags=re.I)
    sql = re.sub(r'\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)', 'INTEGER', sql, flags=re.I)
    sql = re.sub(r'\(\s*max\s*\)', '', sql, flags=re.I)
    sql = re.sub(r'\bscope_identity\(\)', 'last_insert_rowid()', sql, flags=re.I)
    sql = re.sub(r'@@ROWCOUNT', 'changes()', sql, flags=re.I)
    sql = re.sub(r'\bSET\s+(NOCOUNT|IDENTITY_INSERT\s+\S+)\s+(ON|OFF)\s*;?', '', sql, flags=re.I)
    top = re.match(r'\s*SELECT\s+TOP\s*\(?\s*(\d+)\s*\)?', sql, flags=re.I)
    if top:
        sql = 'SELECT ' + sql[top.end():] + ' LIMIT ' + top.group(1)
    return sql


def split_statements(sql):
    """Splits a batch at ';' and at statements that start a line, outside quotes and parentheses."""
    out, cur, depth, i = [], [], 0, 0
    starts = re.compile(r'(SELECT|INSERT|UPDATE|DELETE|DECLARE)\b', re.I)
    while i < len(sql):
        c = sql[i]
        if c in "'[\"":
            end = ']' if c == '[' else c
            j = i + 1
            while j < len(sql) and not (sql[j] == end and sql[j + 1:j + 2] != end):
                j += 2 if sql[j] == end else 1
            cur.append(sql[i:j + 1])
            i = j + 1
            continue
        depth += (c == '(') - (c == ')')
        if depth == 0 and (c == ';' or (c == '\n' and starts.match(sql, i + 1) and ''.join(cur).strip())):
            out.append(''.join(cur))
            cur = []
        elif c != ';':
            cur.append(c)
        i += 1
    out.append(''.join(cur))
    return [s.strip() for s in out if s.strip()]


# ---------------------------------------------------------------- database

def connect():
    conn = sqlite3.connect(DB, isolation_level=None, timeout=30, check_same_thread=False)
    conn.execute('PRAGMA foreign_keys = ON')
    conn.create_function('CHARINDEX', 2, lambda sub, s: None if sub is None or s is None else s.find(sub) + 1)
    return conn


def load_schema():
    conn = connect()
    conn.execute('PRAGMA journal_mode = WAL')
    conn.execute('CREATE TABLE _procedures (name TEXT PRIMARY KEY COLLATE NOCASE, params TEXT, body TEXT)')
    with open(SCHEMA, encoding='utf-8-sig') as f:
        script = f.read()
    for batch in re.split(r'^\s*GO\s*$', script, flags=re.M | re.I):
        proc = re.match(r'\s*CREATE\s+PROC(?:EDURE)?\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?(.*?)\bAS\s+BEGIN\b(.*)\bEND\s*;?\s*$',
                        batch, flags=re.S | re.I)
        if proc:
            params = [(n, d) for n, d in re.findall(
                r"@(\w+)\s+\w+(?:\s*\([^)]*\))?(?:\s*=\s*(NULL|N?'[^']*'|-?[\d.]+))?", proc.group(2))]
            conn.execute('INSERT INTO _procedures VALUES (?, ?, ?)', (proc.group(1), json.dumps(params), proc.group(3)))
        else:
            for stmt in split_statements(translate(batch)):
                conn.execute(stmt)
    conn.close()


def column_types(conn):
    types = {}
    for (table,) in conn.execute("SELECT name FROM sqlite_master WHERE type = 'table'"):
        for col in conn.execute('PRAGMA table_info(%s)' % table):
            types[col[1].lower()] = col[2].lower()
    return types


def default_value(literal):
    if literal.upper() == 'NULL':
        return None
    if literal[-1] == "'":
        return literal[literal.index("'") + 1:-1]
    return decimal.Decimal(literal)


def to_sqlite(value):
    if isinstance(value, bool):
        return int(value)
    if isinstance(value, decimal.Decimal):
        return float(value)
    if isinstance(value, datetime.datetime):
        return value.isoformat(' ')
    return value


# ---------------------------------------------------------------- TDS encoding

def b_varchar(s):
    return bytes([len(s)]) + s.encode('utf-16-le')


def us_varchar(s):
    return struct.pack('<H', len(s)) + s.encode('utf-16-le')


def token(tok, body):
    return bytes([tok]) + struct.pack('<H', len(body)) + body


def done(tok, status, count=0):
    return bytes([tok]) + struct.pack('<HHQ', status, 0, count)


def error(message, proc=''):
    body = struct.pack('<iBB', 50000, 1, 16) + us_varchar(message) + b_varchar('RALSANO') + b_varchar(proc)
    return token(0xAA, body + struct.pack('<i', 1))


def kind_of(name, values, types):
    decl = types.get(re.sub(r'\d+$', '', name).lower())
    if decl:
        for kind in ('bit', 'decimal', 'datetime', 'int', 'char'):
            if kind in decl:
                scale = re.search(r',\s*(\d+)', decl)
                return kind, int(scale.group(1)) if scale else 0
    present = [v for v in values if v is not None]
    if present and all(isinstance(v, int) for v in present):
        return 'int', 0
    if present and all(isinstance(v, (int, float)) for v in present):
        return 'float', 0
    return 'char', 0


TYPEINFO = {'int': bytes([0x26, 4]), 'bigint': bytes([0x26, 8]), 'bit': bytes([0x68, 1]),
            'float': bytes([0x6D, 8]), 'datetime': bytes([0x6F, 8]),
            'char': bytes([0xE7]) + struct.pack('<H', 0xFFFF) + COLLATION}


def encode_value(kind, scale, v):
    if kind == 'char':
        if v is None:
            return struct.pack('<Q', NULL_PLP)
        data = str(v).encode('utf-16-le')
        return struct.pack('<Q', len(data)) + (struct.pack('<I', len(data)) + data if data else b'') + b'\0\0\0\0'
    if v is None:
        return b'\0'
    if kind == 'int':
        return b'\x04' + struct.pack('<i', int(v))
    if kind == 'bigint':
        return b'\x08' + struct.pack('<q', int(v))
    if kind == 'bit':
        return bytes([1, 1 if v else 0])
    if kind == 'float':
        return b'\x08' + struct.pack('<d', float(v))
    if kind == 'decimal':
        units = int(decimal.Decimal(str(v)).scaleb(scale).to_integral_value())
        return bytes([17, 1 if units >= 0 else 0]) + abs(units).to_bytes(16, 'little')
    moment = datetime.datetime.fromisoformat(str(v))
    delta = moment - EPOCH_1900
    return b'\x08' + struct.pack('<iI', delta.days, round((delta.seconds + delta.microseconds / 1e6) * 300))


def result_set(cursor, types):
    rows = cursor.fetchall()
    cols = []
    for i, d in enumerate(cursor.description):
        kind, scale = kind_of(d[0], [r[i] for r in rows], types)
        if kind == 'int' and any(r[i] is not None and not -2**31 <= int(r[i]) < 2**31 for r in rows):
            kind = 'bigint'
        cols.append((kind, scale))
    meta = struct.pack('<H', len(cols))
    for d, (kind, scale) in zip(cursor.description, cols):
        info = bytes([0x6A, 17, 38, scale]) if kind == 'decimal' else TYPEINFO[kind]
        meta += struct.pack('<IH', 0, 0x0001) + info + b_varchar(d[0])
    out = b'\x81' + meta
    for r in rows:
        out += b'\xD1' + b''.join(encode_value(k, s, v) for (k, s), v in zip(cols, r))
    return out, len(rows)


# ---------------------------------------------------------------- TDS decoding

class Reader:
    def __init__(self, data, pos=0):
        self.data, self.pos = data, pos

    def take(self, n):
        chunk = self.data[self.pos:self.pos + n]
        self.pos += n
        return chunk

    def unpack(self, fmt):
        return struct.unpack(fmt, self.take(struct.calcsize(fmt)))[0]

    def plp(self):
        total = self.unpack('<Q')
        if total == NULL_PLP:
            return None
        data = b''
        while True:
            n = self.unpack('<I')
            if n == 0:
                return data
            data += self.take(n)

    def typed_value(self):
        t = self.unpack('B')
        if t in (0x26, 0x68, 0x6D, 0x6F, 0x24):  # INTN, BITN, FLTN, DATETIMN, GUID
            self.take(1)
            raw = self.take(self.unpack('B'))
            if not raw:
                return None
            if t == 0x26:
                return int.from_bytes(raw, 'little', signed=True)
            if t == 0x68:
                return raw[0] != 0
            if t == 0x6D:
                return struct.unpack('<d' if len(raw) == 8 else '<f', raw)[0]
            if t == 0x6F:
                days, ticks = struct.unpack('<iI' if len(raw) == 8 else '<HH', raw)
                ticks = ticks / 300 if len(raw) == 8 else ticks * 60
                return EPOCH_1900 + datetime.timedelta(days=days, seconds=ticks)
            return raw.hex()
        if t in (0x6A, 0x6C):  # DECIMALN, NUMERICN
            _, _, scale = self.take(3)
            raw = self.take(self.unpack('B'))
            if not raw:
                return None
            units = int.from_bytes(raw[1:], 'little')
            return decimal.Decimal(units if raw[0] else -units).scaleb(-scale)
        if t in (0x2A, 0x28):  # DATETIME2N, DATEN
            scale = self.unpack('B') if t == 0x2A else 0
            raw = self.take(self.unpack('B'))
            if not raw:
                return None
            day = datetime.datetime(1, 1, 1) + datetime.timedelta(days=int.from_bytes(raw[-3:], 'little'))
            return day + datetime.timedelta(seconds=int.from_bytes(raw[:-3], 'little') / 10 ** scale)
        if t in (0xE7, 0xEF, 0xA7, 0xAF, 0xA5, 0xAD):  # n/var/char, var/binary
            maxlen = self.unpack('<H')
            if t not in (0xA5, 0xAD):
                self.take(5)
            if maxlen == 0xFFFF:
                raw = self.plp()
            else:
                n = self.unpack('<H')
                raw = None if n == 0xFFFF else self.take(n)
            if raw is None or t in (0xA5, 0xAD):
                return raw
            return raw.decode('utf-16-le' if t in (0xE7, 0xEF) else 'cp1252')
        raise ValueError('tipo TDS no soportado: 0x%02X' % t)


def skip_all_headers(data):
    return Reader(data, struct.unpack('<I', data[:4])[0])


# ---------------------------------------------------------------- session

class Session(socketserver.BaseRequestHandler):
    def setup(self):
        self.conn = None
        self.types = {}
        self.packet_id = 0

    def recv_exact(self, n):
        data = b''
        while len(data) < n:
            chunk = self.request.recv(n - len(data))
            if not chunk:
                return None
            data += chunk
        return data

    def read_message(self):
        payload = b''
        while True:
            header = self.recv_exact(8)
            if header is None:
                return None, None
            body = self.recv_exact(struct.unpack('>H', header[2:4])[0] - 8)
            if body is None:
                return None, None
            payload += body
            if header[1] & 0x01:
                return header[0], payload

    def send(self, payload):
        step = PACKET_SIZE - 8
        for start in range(0, max(len(payload), 1), step):
            chunk = payload[start:start + step]
            last = start + step >= len(payload)
            self.packet_id = (self.packet_id + 1) % 256
            self.request.sendall(struct.pack('>BBHHBB', 0x04, 1 if last else 0, len(chunk) + 8, 0,
                                             self.packet_id, 0) + chunk)

    def handle(self):
        try:
            while True:
                ptype, data = self.read_message()
                if ptype is None:
                    return
                handler = {0x12: self.prelogin, 0x10: self.login, 0x01: self.sql_batch, 0x03: self.rpc,
                           0x0E: self.transaction, 0x06: lambda d: done(DONE, 0x20)}.get(ptype)
                self.send(handler(data) if handler else error('paquete TDS no soportado') + done(DONE, DONE_ERROR))
        finally:
            if self.conn:
                self.conn.close()

    def prelogin(self, data):
        options = [(0x00, struct.pack('>BBHH', 11, 0, 0, 0)), (0x01, b'\x02'), (0x02, b'\x00'),
                   (0x03, b''), (0x04, b'\x00')]
        offset = len(options) * 5 + 1
        head, body = b'', b''
        for opt, value in options:
            head += struct.pack('>BHH', opt, offset + len(body), len(value))
            body += value
        return head + b'\xFF' + body

    def login(self, data):
        self.conn = connect()
        self.types = column_types(self.conn)
        return (token(0xE3, b'\x01' + b_varchar('RalsaNoDB') + b_varchar('master'))
                + token(0xE3, b'\x07\x05' + COLLATION + b'\x00')
                + token(0xAD, b'\x01\x74\x00\x00\x04' + b_varchar('Microsoft SQL Server') + bytes([11, 0, 0, 0]))
                + token(0xE3, b'\x04' + b_varchar(str(PACKET_SIZE)) + b_varchar(str(PACKET_SIZE)))
                + done(DONE, 0))

    def execute(self, sql, params, in_proc, proc_name=''):
        """Runs each statement of a batch; answers its result sets and counts, or the SQLite error."""
        out = b''
        tok = DONEINPROC if in_proc else DONE
        statements = split_statements(translate(sql))
        for i, stmt in enumerate(statements):
            try:
                cursor = self.conn.execute(stmt, params)
                if cursor.description:
                    rows, count = result_set(cursor, self.types)
                    out += rows
                else:
                    count = max(cursor.rowcount, 0)
            except (sqlite3.Error, ValueError, OverflowError) as e:
                return out + error(str(e), proc_name) + done(tok, DONE_ERROR), False
            more = DONE_MORE if in_proc or i < len(statements) - 1 else 0
            out += done(tok, more | DONE_COUNT, count)
        return out or done(tok, 0), True

    def sql_batch(self, data):
        r = skip_all_headers(data)
        return self.execute(r.data[r.pos:].decode('utf-16-le'), {}, False)[0]

    def rpc(self, data):
        r = skip_all_headers(data)
        n = r.unpack('<H')
        name = {10: 'sp_executesql'}.get(r.unpack('<H')) if n == 0xFFFF else r.take(n * 2).decode('utf-16-le')
        name = re.sub(r'[\[\]]|^dbo\.', '', name or '', flags=re.I)
        r.take(2)
        params = []
        while r.pos < len(r.data) and r.data[r.pos] not in (0x80, 0xFF):
            pname = r.take(r.unpack('B') * 2).decode('utf-16-le').lstrip('@')
            status = r.unpack('B')
            params.append((pname, status, r.typed_value()))
        if name.lower() == 'sp_executesql':
            sql = params[0][2]
            values = {p: to_sqlite(v) for p, _, v in params[2:]}
        else:
            proc = self.conn.execute('SELECT params, body FROM _procedures WHERE name = ?', (name,)).fetchone()
            if proc is None:
                return error("Could not find stored procedure '%s'." % name, name) + done(DONEPROC, DONE_ERROR)
            sent = {p.lower(): (s, v) for p, s, v in params}
            values = {}
            for pname, default in json.loads(proc[0]):
                status, value = sent.get(pname.lower(), (0x02, None))
                if status & 0x02:
                    if not default:
                        message = "Procedure or function '%s' expects parameter '@%s', which was not supplied."
                        return error(message % (name, pname), name) + done(DONEPROC, DONE_ERROR)
                    value = default_value(default)
                values[pname] = to_sqlite(value)
            sql = proc[1]
        out, ok = self.execute(sql, values, True, name)
        return out + b'\x79' + struct.pack('<i', 0 if ok else -6) + done(DONEPROC, 0 if ok else DONE_ERROR)

    def transaction(self, data):
        request = skip_all_headers(data).unpack('<H')
        descriptor = struct.pack('<Q', 1)
        if request == 5:
            self.conn.execute('BEGIN')
            return token(0xE3, b'\x08\x08' + descriptor + b'\x00') + done(DONE, 0)
        if request in (7, 8):
            if self.conn.in_transaction:
                self.conn.execute('COMMIT' if request == 7 else 'ROLLBACK')
            return token(0xE3, bytes([request + 2, 0, 8]) + descriptor) + done(DONE, 0)
        return error('pedido de transacción no soportado') + done(DONE, DONE_ERROR)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == '__main__':
    os.makedirs(os.path.dirname(DB), exist_ok=True)
    if not os.path.exists(DB):
        load_schema()
    with Server((HOST, PORT), Session) as server:
        server.serve_forever()
