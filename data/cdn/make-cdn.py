#!/usr/bin/env python3
"""Builds the patch CDN folder the server stand-in serves (GameServer --cdn OUTDIR) from Resources.

usage: python3 data/cdn/make-cdn.py RESOURCES OUTDIR [--without BUNDLE]

One bundle per entry of the build info's BundlePaths (Prefabs/RsBuildInfo.prefab), in the engine
stand-in's bundle format ({"assets": [Resources paths of that folder]}), an empty one for each other
bundle the game opens (eBundleNameType in src/Enums.cs but None, Shader, raw_*), plus the manifest
bundle "assetbundles". Written:
  OUTDIR/android.<appVersion>.index, ios.<appVersion>.index   the patch folder's name (Patch_1)
  OUTDIR/Patch_1/Patch.xml          the file list RsPatcher reads (PatchInfo rows as JSON in XML)
  OUTDIR/Patch_1/<bundle>.lzma      each bundle, LZMA-alone compressed
--without BUNDLE leaves that bundle's file out (Patch.xml still lists it).
"""
import hashlib, json, lzma, os, re, shutil, sys
from xml.sax.saxutils import escape

PATCH = 'Patch_1'
ENUMS = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', '..', 'src', 'Enums.cs')


def main():
    args = sys.argv[1:]
    without = None
    if '--without' in args:
        i = args.index('--without')
        without = args[i + 1].lower()
        del args[i:i + 2]
    if len(args) != 2:
        sys.exit(__doc__)
    res, out = args
    info = json.load(open(os.path.join(res, 'Prefabs', 'RsBuildInfo.prefab'), encoding='utf-8'))
    paths = info['components'][0]['fields']['BundlePaths']
    version = json.load(open(os.path.join(res, 'ValrinorConfiguration.asset'), encoding='utf-8'))['fields']['_appVersion']

    body = re.search(r'enum eBundleNameType\s*{([^}]*)}', open(ENUMS, encoding='utf-8-sig').read()).group(1)
    names = [n.lower() for n in re.findall(r'^\s*(\w+)', re.sub(r'//.*', '', body), re.M)]
    bundles = {n: {'assets': []} for n in names if n not in ('none', 'shader') and not n.startswith('raw_')}
    for p in paths:
        folder = os.path.join(res, p['Path'])
        names = sorted(os.path.splitext(f)[0] for f in os.listdir(folder) if not f.endswith('.meta'))
        bundles[p['BundleName'].lower()] = {'assets': [p['Path'] + '/' + n for n in names]}
    bundles['assetbundles'] = {'manifest': {n: [] for n in bundles}}

    shutil.rmtree(out, ignore_errors=True)
    os.makedirs(os.path.join(out, PATCH))
    for platform in ('android', 'ios'):
        open(os.path.join(out, '%s.%s.index' % (platform, version)), 'w').write(PATCH)
    rows = []
    for name, content in bundles.items():
        raw = json.dumps(content).encode('utf-8')
        packed = lzma.compress(raw, format=lzma.FORMAT_ALONE)
        if name != without:
            open(os.path.join(out, PATCH, name + '.lzma'), 'wb').write(packed)
        rows.append({'Version': '1', 'FileName': name + '.lzma', 'ABMD5': hashlib.md5(raw).hexdigest(),
                     'LzmaMD5': hashlib.md5(packed).hexdigest(), 'lzmaFileSize': len(raw),
                     'FileSize': len(packed) / 1048576.0})
    xml = ('<?xml version="1.0" encoding="utf-8"?>\n<RsLocalUserConfigData>\n  <userInfoDB_json>%s</userInfoDB_json>\n'
           '</RsLocalUserConfigData>\n' % escape(json.dumps(rows)))
    open(os.path.join(out, PATCH, 'Patch.xml'), 'w', encoding='utf-8').write(xml)
    print('%s: %d bundles in %s' % (out, len(bundles), PATCH))


if __name__ == '__main__':
    main()
