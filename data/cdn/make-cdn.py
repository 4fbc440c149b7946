#!/usr/bin/env python3
"""Builds the patch CDN folder the server stand-in serves (GameServer --cdn OUTDIR) from Resources.

usage: python3 data/cdn/make-cdn.py RESOURCES OUTDIR [--without BUNDLE]

One bundle per entry of the build info's BundlePaths (Prefabs/RsBuildInfo.prefab), in the engine
stand-in's bundle format ({"assets": [Resources paths of that folder]}), plus the manifest bundle
"assetbundles". Written:
  OUTDIR/android.<appVersion>.index, ios.<appVersion>.index   the patch folder's name (Patch_1)
  OUTDIR/Patch_1/Patch.xml          the file list RsPatcher reads (PatchInfo rows as JSON in XML)
  OUTDIR/Patch_1/<bundle>.lzma      each bundle, LZMA-alone compressed
--without BUNDLE leaves that bundle's file out (Patch.xml still lists it).
"""
import hashlib, json, lzma, os, shutil, sys
from xml.sax.saxutils import escape

PATCH = 'Patch_1'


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

    bundles = {'assetbundles': {'manifest': {p['BundleName'].lower(): [] for p in paths}}}
    for p in paths:
        folder = os.path.join(res, p['Path'])
        names = sorted(os.path.splitext(f)[0] for f in os.listdir(folder) if not f.endswith('.meta'))
        bundles[p['BundleName'].lower()] = {'assets': [p['Path'] + '/' + n for n in names]}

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
