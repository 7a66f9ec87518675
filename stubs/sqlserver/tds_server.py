#!/usr/bin/env python3
# Stand-in for SQL Server, used because SQL Server can't be had here: it speaks just enough
# TDS 7.4 for the managed SqlClient and hands the SQL to SQLite.
"""Usage: python3 stubs/sqlserver/tds_server.py --port PORT --db PATH.sqlite --schema CallerDB.sql

Listens on 127.0.0.1:PORT, one thread and one SQLite connection per TDS connection.
Handles PRELOGIN (no encryption), LOGIN7 (any user), SQL batches, sp_executesql RPCs,
transaction manager requests and attention. One statement per batch / RPC.
"""
import argparse
import datetime as dt
import itertools
import re
import signal
import socketserver
import sqlite3
import struct
import sys
import uuid
from decimal import Decimal

COLLATION = bytes([0x04, 0x08, 0xD0, 0x00, 0x00])   # LCID 0x0804 (Chinese PRC), case-insensitive
CODEPAGES = {0x0804: 'gbk', 0x1004: 'gbk', 0x0404: 'big5', 0x0411: 'cp932', 0x0412: 'cp949'}
EPOCH = dt.datetime(1900, 1, 1)
SPIDS = itertools.count(51)
DONE_MORE, DONE_ERROR, DONE_COUNT, DONE_ATTN = 0x01, 0x02, 0x10, 0x20
CURCMD = {'SELECT': 0xC1, 'INSERT': 0xC3, 'DELETE': 0xC4, 'UPDATE': 0xC5}
FIXED = {0x1F: 0, 0x30: 1, 0x32: 1, 0x34: 2, 0x38: 4, 0x3A: 4, 0x3B: 4, 0x3C: 8, 0x3D: 8,
         0x3E: 8, 0x7A: 4, 0x7F: 8}                  # fixed-length types: length of the value
BYTELEN = (0x24, 0x26, 0x68, 0x6D, 0x6E, 0x6F)       # GUID, INTN, BITN, FLTN, MONEYN, DATETIMN
CHARTYPES = (0xA7, 0xAF, 0xE7, 0xEF)                 # BIGVARCHAR, BIGCHAR, NVARCHAR, NCHAR
USHORTLEN = CHARTYPES + (0xA5, 0xAD)                 # + BIGVARBINARY, BIGBINARY
TYPEINFO = {'int': b'\x26\x04', 'bigint': b'\x26\x08', 'float': b'\x6d\x08', 'datetime': b'\x6f\x08',
            'str': b'\xe7\x40\x1f' + COLLATION, 'strmax': b'\xe7\xff\xff' + COLLATION,
            'bytes': b'\xa5\x40\x1f', 'bytesmax': b'\xa5\xff\xff'}


# ---- values ---------------------------------------------------------------------------------
def dt_text(v):
    """The text form datetime values take in SQLite, so that they sort and compare."""
    return v.strftime('%Y-%m-%d %H:%M:%S.') + '%03d' % (v.microsecond // 1000)


def parse_dt(raw):
    s = raw.decode('utf-8', 'replace')
    for fmt in ('%Y-%m-%d %H:%M:%S.%f', '%Y-%m-%d %H:%M:%S', '%Y-%m-%dT%H:%M:%S.%f',
                '%Y-%m-%dT%H:%M:%S', '%Y-%m-%d %H:%M', '%Y-%m-%d'):
        try:
            return dt.datetime.strptime(s, fmt)
        except ValueError:
            pass
    return s                                          # not a date after all: stays text


for _name in ('DATETIME', 'DATETIME2', 'SMALLDATETIME', 'DATE'):
    sqlite3.register_converter(_name, parse_dt)


def to_sqlite(sql):
    """N'..' literals become '..'; BEGIN/COMMIT/ROLLBACK TRAN[SACTION] [name] lose the rest."""
    sql = re.sub(r"'(?:[^']|'')*'|\b[Nn](?=')", lambda m: m.group(0) if m.group(0)[0] == "'" else '', sql)
    return re.sub(r'^\s*(BEGIN|COMMIT|ROLLBACK)\s+TRAN(?:SACTION)?\b[^;]*;?\s*$', r'\1', sql, flags=re.I)


def bvar(s):                                          # B_VARCHAR: char count byte + UTF-16LE
    e = s.encode('utf-16-le')
    return bytes([len(e) // 2]) + e


def token(tok, body):
    return bytes([tok]) + struct.pack('<H', len(body)) + body


def envchange(kind, new, old):
    return token(0xE3, bytes([kind]) + new + old)


def done(status=0, count=0, cmd=0, tok=0xFD):
    return struct.pack('<BHHQ', tok, status, cmd, count)


def error(msg, number=50000):
    m = msg.encode('utf-16-le')
    return token(0xAA, struct.pack('<iBBH', number, 1, 16, len(m) // 2) + m
                 + bvar('tds_server') + bvar('') + struct.pack('<i', 1))


def kind_of_decl(decl):
    d = (decl or '').upper()
    if 'BIGINT' in d:
        return 'bigint'
    if 'INT' in d or 'BIT' in d:
        return 'int'
    if 'DATE' in d or 'TIME' in d:
        return 'datetime'
    if any(x in d for x in ('REAL', 'FLOA', 'DOUB', 'DEC', 'NUM', 'MONEY')):
        return 'float'
    return 'bytes' if any(x in d for x in ('BIN', 'BLOB', 'IMAGE')) else 'str'


def kind_of_values(vals):
    kinds = {type(v) for v in vals}
    if kinds <= {int}:
        return 'int' if all(-2**31 <= v < 2**31 for v in vals) else 'bigint'
    if kinds <= {int, float}:
        return 'float'
    if kinds == {dt.datetime}:
        return 'datetime'
    if kinds == {bytes}:
        return 'bytesmax' if any(len(v) > 8000 for v in vals) else 'bytes'
    return 'strmax' if any(len(str(v)) > 4000 for v in vals) else 'str'


def encode(kind, v):
    """One column value of a ROW token."""
    if kind in ('int', 'bigint', 'float', 'datetime'):
        if v is None:
            return b'\x00'
        if kind == 'int':
            return b'\x04' + struct.pack('<i', v)
        if kind == 'bigint':
            return b'\x08' + struct.pack('<q', v)
        if kind == 'float':
            return b'\x08' + struct.pack('<d', float(v))
        delta = v - EPOCH
        ticks = round((delta.seconds * 1000 + delta.microseconds / 1000) * 0.3)
        return b'\x08' + struct.pack('<iI', delta.days + ticks // 25920000, ticks % 25920000)
    if v is not None:
        if kind.startswith('str'):
            v = (dt_text(v) if isinstance(v, dt.datetime) else str(v)).encode('utf-16-le')
        else:
            v = v if isinstance(v, bytes) else str(v).encode()
    if kind.endswith('max'):                          # PLP: total length, one chunk, terminator
        if v is None:
            return b'\xff' * 8
        return struct.pack('<Q', len(v)) + (struct.pack('<I', len(v)) + v if v else b'') + b'\0\0\0\0'
    return b'\xff\xff' if v is None else struct.pack('<H', len(v)) + v


class Reader:
    def __init__(self, data, pos=0):
        self.d, self.p = data, pos

    def take(self, n):
        if self.p + n > len(self.d):
            raise ValueError('truncated TDS message')
        self.p += n
        return self.d[self.p - n:self.p]

    def u(self, fmt):
        return struct.unpack('<' + fmt, self.take(struct.calcsize(fmt)))[0]

    def bvar(self):
        return self.take(2 * self.u('B')).decode('utf-16-le')

    def plp(self):
        if self.u('Q') == 0xFFFFFFFFFFFFFFFF:
            return None
        out = bytearray()
        while True:
            n = self.u('I')
            if not n:
                return bytes(out)
            out += self.take(n)

    def param(self):
        """TYPE_INFO and value of one RPC parameter, as a value SQLite can bind."""
        t, info = self.u('B'), None
        if t in FIXED:
            return decode(t, self.take(FIXED[t]), None)
        if t in USHORTLEN:
            maxlen, coll = self.u('H'), self.take(5) if t in CHARTYPES else None
            if maxlen == 0xFFFF:
                raw = self.plp()
            else:
                n = self.u('H')
                raw = None if n == 0xFFFF else self.take(n)
            return chars(t, raw, coll)
        if t in (0x22, 0x23, 0x63):                   # IMAGE, TEXT, NTEXT
            self.u('I')
            coll = self.take(5) if t != 0x22 else None
            n = self.u('I')
            return chars(t, None if n == 0xFFFFFFFF else self.take(n), coll)
        if t in BYTELEN:
            self.u('B')
        elif t in (0x6A, 0x6C):                       # DECIMALN, NUMERICN: len, precision, scale
            self.u('B'), self.u('B')
            info = self.u('B')
        elif t == 0x2A:                               # DATETIME2N: scale
            info = self.u('B')
        elif t != 0x28:                               # DATEN has no TYPE_INFO beyond the type
            raise ValueError('unsupported parameter type 0x%02X' % t)
        n = self.u('B')
        return decode(t, self.take(n), info) if n else None


def decode(t, b, info):
    if t == 0x1F:
        return None
    if t in (0x32, 0x68):
        return int(b[0] != 0)
    if t in (0x30, 0x34, 0x38, 0x7F, 0x26):
        return int.from_bytes(b, 'little', signed=len(b) > 1)
    if t in (0x3B, 0x3E, 0x6D):
        return struct.unpack('<f' if len(b) == 4 else '<d', b)[0]
    if t in (0x3C, 0x7A, 0x6E):                       # money: 4 bytes, or high then low DWORD
        n = struct.unpack('<i', b)[0] if len(b) == 4 else struct.unpack('<i', b[:4])[0] << 32 | struct.unpack('<I', b[4:])[0]
        return n / 10000
    if t in (0x3A, 0x3D, 0x6F):                       # smalldatetime / datetime
        if len(b) == 4:
            days, mins = struct.unpack('<HH', b)
            return dt_text(EPOCH + dt.timedelta(days=days, minutes=mins))
        days, ticks = struct.unpack('<iI', b)
        return dt_text(EPOCH + dt.timedelta(days=days, milliseconds=round(ticks * 10 / 3)))
    if t in (0x6A, 0x6C):
        n = Decimal(int.from_bytes(b[1:], 'little')).scaleb(-info)
        return float(n if b[0] else -n)
    if t == 0x24:
        return str(uuid.UUID(bytes_le=bytes(b))).upper()
    days = int.from_bytes(b[-3:], 'little')           # DATEN / DATETIME2N: [time] + 3-byte date
    units = int.from_bytes(b[:-3], 'little') if t == 0x2A else 0
    return dt_text(dt.datetime(1, 1, 1) + dt.timedelta(days=days, microseconds=units * 10**6 // 10**(info or 0)))


def chars(t, raw, coll):
    if raw is None:
        return None
    if t in (0xE7, 0xEF, 0x63):
        return raw.decode('utf-16-le')
    if coll is None:
        return bytes(raw)
    return raw.decode(CODEPAGES.get(int.from_bytes(coll[:4], 'little') & 0xFFFFF, 'cp1252'), 'replace')


class Params(dict):
    """SQL Server parameter names are case-insensitive; SQLite looks them up exactly."""
    def __missing__(self, key):
        for k, v in self.items():
            if k.lower() == key.lower():
                return v
        raise KeyError(key)


# ---- the connection -------------------------------------------------------------------------
class Handler(socketserver.BaseRequestHandler):
    db_path = None

    def handle(self):
        self.packet_size, self.spid, self.xact = 4096, next(SPIDS) & 0xFFFF, 0
        self.db = sqlite3.connect(self.db_path, timeout=10, isolation_level=None,
                                  detect_types=sqlite3.PARSE_DECLTYPES)
        handlers = {0x12: self.prelogin, 0x10: self.login, 0x01: self.batch, 0x03: self.rpc,
                    0x0E: self.tm, 0x06: lambda data: done(DONE_ATTN)}
        try:
            while True:
                typ, data = self.read_message()
                try:
                    out = handlers[typ](data) if typ in handlers else error('unsupported packet type %d' % typ) + done(DONE_ERROR)
                except Exception as e:               # malformed request: report it, keep going
                    out = error('%s: %s' % (type(e).__name__, e)) + done(DONE_ERROR)
                self.send(out)
                if typ == 0x10:
                    self.packet_size = self.new_packet_size
        except (EOFError, OSError):
            pass
        finally:
            self.db.close()

    def recv_exact(self, n):
        buf = bytearray()
        while len(buf) < n:
            chunk = self.request.recv(n - len(buf))
            if not chunk:
                raise EOFError
            buf += chunk
        return bytes(buf)

    def read_message(self):
        data = bytearray()
        while True:                                   # status 0x08/0x10 (reset connection) ignored
            typ, status, length = struct.unpack('>BBH4x', self.recv_exact(8))
            data += self.recv_exact(length - 8)
            if status & 0x01:
                return typ, bytes(data)

    def send(self, payload):
        size, out = self.packet_size - 8, bytearray()
        chunks = [payload[i:i + size] for i in range(0, len(payload), size)] or [b'']
        for i, chunk in enumerate(chunks):
            last = i == len(chunks) - 1
            out += struct.pack('>BBHHBB', 0x04, 1 if last else 0, len(chunk) + 8, self.spid, (i + 1) & 0xFF, 0) + chunk
        self.request.sendall(out)

    def prelogin(self, data):
        opts = [(0, bytes([15, 0, 0x07, 0xD0, 0, 0])),  # VERSION 15.0.2000
                (1, b'\x02'),                         # ENCRYPTION: ENCRYPT_NOT_SUP
                (2, b'\x00'), (3, b''), (4, b'\x00')]  # INSTOPT ok, THREADID, MARS off
        head, body = bytearray(), bytearray()
        for tok, val in opts:
            head += struct.pack('>BHH', tok, 5 * len(opts) + 1 + len(body), len(val))
            body += val
        return bytes(head) + b'\xff' + bytes(body)

    def login(self, data):
        wanted = struct.unpack_from('<I', data, 8)[0]
        self.new_packet_size = min(max(wanted, 512), 32767) if wanted else 4096
        ib, cch = struct.unpack_from('<HH', data, 68)
        database = data[ib:ib + 2 * cch].decode('utf-16-le') or 'master'
        ack = b'\x01' + bytes([0x74, 0, 0, 4]) + bvar('SQL Server') + bytes([15, 0, 0x07, 0xD0])
        return (envchange(1, bvar(database), bvar('master'))
                + envchange(7, bytes([5]) + COLLATION, b'\x00')
                + envchange(4, bvar(str(self.new_packet_size)), bvar('4096'))
                + token(0xAD, ack) + done())

    def batch(self, data):
        sql = data[struct.unpack_from('<I', data)[0]:].decode('utf-16-le')
        return self.execute(sql, {}, rpc=False)

    def rpc(self, data):
        r = Reader(data, struct.unpack_from('<I', data)[0])
        n = r.u('H')
        proc = r.u('H') if n == 0xFFFF else r.take(2 * n).decode('utf-16-le')
        if proc not in (10, 'sp_executesql'):
            return error('only sp_executesql is supported, not %s' % proc) + done(DONE_ERROR, tok=0xFE)
        r.u('H')                                      # option flags
        params = []
        while r.p < len(data) and data[r.p] not in (0x80, 0xFF):  # one RPC per request
            name = r.bvar()
            r.u('B')                                  # status flags
            params.append((name, r.param()))
        values = Params((name.lstrip('@'), v) for name, v in params[2:])
        return self.execute(params[0][1], values, rpc=True)

    def execute(self, sql, params, rpc):
        """Token stream for one statement: [COLMETADATA ROW*] DONE, or ERROR DONE."""
        last = 0xFE if rpc else 0xFD
        try:
            cur = self.db.execute(to_sqlite(sql), params)
            rows = cur.fetchall()
        except Exception as e:
            return error(str(e)) + done(DONE_ERROR, tok=last)
        cmd = CURCMD.get((sql.split() or [''])[0].upper(), 0)
        if cur.description:
            out, count = bytearray(self.rows(cur.description, rows, sql)), len(rows)
        else:
            out, count = bytearray(), cur.rowcount
        status = DONE_COUNT if count >= 0 else 0
        if rpc:                                       # as a procedure: DONEINPROC, RETURNSTATUS, DONEPROC
            return bytes(out + done(status | DONE_MORE, max(count, 0), cmd, 0xFF)
                         + b'\x79' + struct.pack('<i', 0) + done(tok=0xFE))
        return bytes(out + done(status, max(count, 0), cmd))

    def rows(self, description, rows, sql):
        names = [d[0] for d in description]
        kinds = []
        for i, name in enumerate(names):
            vals = [r[i] for r in rows if r[i] is not None]
            kinds.append(kind_of_values(vals) if vals else self.declared(name, sql))
        out = bytearray(b'\x81' + struct.pack('<H', len(names)))
        for name, kind in zip(names, kinds):          # user type, flags (nullable), TYPE_INFO, name
            out += struct.pack('<IH', 0, 0x0001) + TYPEINFO[kind] + bvar(name[:128])
        for r in rows:
            out += b'\xd1' + b''.join(encode(kind, v) for kind, v in zip(kinds, r))
        return bytes(out)

    def declared(self, column, sql):
        """Declared type of a column name, from the tables the SQL names first, then any table."""
        tables = [t for (t,) in self.db.execute("SELECT name FROM sqlite_master WHERE type='table'")]
        tables.sort(key=lambda t: not re.search(r'\b%s\b' % re.escape(t), sql, re.I))
        for t in tables:
            for col in self.db.execute('PRAGMA table_info("%s")' % t.replace('"', '""')):
                if col[1].lower() == column.lower():
                    return kind_of_decl(col[2])
        return 'str'

    def tm(self, data):
        r = Reader(data, struct.unpack_from('<I', data)[0])
        kind = r.u('H')
        if kind not in (5, 7, 8):
            return error('unsupported transaction request %d' % kind) + done(DONE_ERROR)
        try:
            self.db.execute({5: 'BEGIN IMMEDIATE', 7: 'COMMIT', 8: 'ROLLBACK'}[kind])
        except sqlite3.Error as e:
            return error(str(e)) + done(DONE_ERROR)
        if kind == 5:
            self.xact += 1
            return envchange(8, b'\x08' + struct.pack('<Q', self.xact), b'\x00') + done()
        return envchange(9 if kind == 7 else 10, b'\x00', b'\x08' + struct.pack('<Q', self.xact)) + done()


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


def init_db(path, schema):
    con = sqlite3.connect(path)
    try:
        if not con.execute("SELECT count(*) FROM sqlite_master WHERE type='table'").fetchone()[0]:
            with open(schema, encoding='utf-8-sig') as f:
                text = f.read()
            for batch in re.split(r'^\s*GO\s*$', text, flags=re.M | re.I):
                batch = re.sub(r'\s*IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)', '', to_sqlite(batch), flags=re.I)
                if batch.strip():
                    con.executescript(batch)
    finally:
        con.close()


def main():
    ap = argparse.ArgumentParser(description='SQL Server stand-in (TDS over SQLite)')
    ap.add_argument('--port', type=int, required=True)
    ap.add_argument('--db', required=True, help='SQLite database file')
    ap.add_argument('--schema', required=True, help='SQL Server script run on a new database')
    args = ap.parse_args()
    init_db(args.db, args.schema)
    Handler.db_path = args.db
    server = Server(('127.0.0.1', args.port), Handler)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    print('listening on 127.0.0.1:%d' % server.server_address[1], flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass
    finally:
        server.server_close()


if __name__ == '__main__':
    main()
