#!/usr/bin/env python3
"""Builds the game data SQLite files from the table classes and the SQL text beside this script.

usage: python3 data/gamedata/make-gamedata.py OUTDIR

Each table class (src/ZenteDex/GameData, a class with _QuotedTableName and _ColumnNames) gives one
table: its columns in _ColumnNames order, typed from the reader calls in the class (GetInt32 ->
INTEGER, GetString -> TEXT, ...). The *.sql files here fill the rows. Written (plain, unencrypted):
  OUTDIR/GameData/<Table>.bytes   one file per table (DBC_SERVER_SQL_Table_List.RegisterAll)
  OUTDIR/GameData/GameData.bytes  every table in one file (RsGameDataMgr's m_DefaultGameData)
"""
import glob, os, re, sqlite3, sys

HERE = os.path.dirname(os.path.abspath(__file__))
SRC = os.path.join(HERE, '..', '..', 'src', 'ZenteDex', 'GameData')
TYPES = {'Int32': 'INTEGER', 'Int64': 'INTEGER', 'Int16': 'INTEGER', 'Boolean': 'BOOLEAN',
         'Float': 'REAL', 'Double': 'REAL', 'String': 'TEXT'}


def tables():
    found = {}
    for path in sorted(glob.glob(os.path.join(SRC, '*.cs'))):
        text = open(path, encoding='utf-8-sig').read()
        for block in re.split(r'\bclass\s+(?=DBC_)', text)[1:]:
            name = re.search(r'_QuotedTableName\s*=\s*@?"([^"]+)"', block)
            cols = re.search(r'_ColumnNames\s*=\s*((?:@?"[^"]*"\s*\+?\s*)+);', block)
            if not name or not cols:
                continue
            types = {}
            for kind, idx in re.findall(r'\.Get(\w+)\s*\(\s*(0x[0-9A-Fa-f]+|\d+)\s*\)', block):
                if kind in TYPES:
                    types.setdefault(int(idx, 0), TYPES[kind])
            columns = [c.strip() for c in ''.join(re.findall(r'"([^"]*)"', cols.group(1))).split(',')]
            found[name.group(1)] = ['"%s" %s' % (c, types.get(i, '')) for i, c in enumerate(columns)]
    return found


def main():
    if len(sys.argv) != 2:
        sys.exit(__doc__)
    out = os.path.join(sys.argv[1], 'GameData')
    os.makedirs(out, exist_ok=True)
    schema = tables()
    combined = os.path.join(out, 'GameData.bytes')
    if os.path.exists(combined):
        os.remove(combined)
    db = sqlite3.connect(combined)
    for name, columns in sorted(schema.items()):
        db.execute('CREATE TABLE "%s" (%s)' % (name, ', '.join(columns)))
    for sql in sorted(glob.glob(os.path.join(HERE, '*.sql'))):
        try:
            db.executescript(open(sql, encoding='utf-8').read())
        except sqlite3.Error as e:
            sys.exit('%s: %s' % (os.path.basename(sql), e))
    db.commit()
    for name, columns in sorted(schema.items()):
        path = os.path.join(out, name + '.bytes')
        if os.path.exists(path):
            os.remove(path)
        db.execute('ATTACH DATABASE ? AS one', (path,))
        db.execute('CREATE TABLE one."%s" (%s)' % (name, ', '.join(columns)))
        db.execute('INSERT INTO one."%s" SELECT * FROM main."%s"' % (name, name))
        db.commit()
        db.execute('DETACH DATABASE one')
    db.execute('VACUUM')
    db.close()
    print('game data: %d tables -> %s' % (len(schema), out))


if __name__ == '__main__':
    main()
