#!/usr/bin/env python3
"""Lists the keys the code reads from the string resources SolroNor.Dialogs and SolroNor.Errors:
for every .cs file, the fields/variables it sets to new ResourceManager("SolroNor.Dialogs"/"...Errors"), plus
FormMain._loc (Dialogs) and FormMain._loc2 (Errors) as FormMain.11.cs sets them, and each X.GetString("key") read through them."""
import re, os, sys, collections
root = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', '..')
bases = {'SolroNor.Dialogs': 'Dialogs', 'SolroNor.Errors': 'Errors'}
keys = collections.defaultdict(lambda: collections.defaultdict(list))
for part in ('002_SolroNor/src', '001_FendevikReports/src'):
    for d, _, fs in os.walk(os.path.join(root, part)):
        for f in fs:
            if not f.endswith('.cs'): continue
            p = os.path.join(d, f); s = open(p, encoding='utf-8-sig').read()
            names = {'FormMain._loc': 'Dialogs', 'FormMain._loc2': 'Errors', 'LocStrings._loc': 'Dialogs', 'LocStrings._loc2': 'Errors'}
            if f.startswith('FormMain'): names.update({'_loc': 'Dialogs', '_loc2': 'Errors'})
            # A partial class may set the field in another piece (X.Designer.cs, X.2.cs) of the same folder.
            stem = f.split('.')[0]
            decl = ''.join(open(os.path.join(d, g), encoding='utf-8-sig').read() for g in fs if g.endswith('.cs') and g.split('.')[0] == stem)
            for m in re.finditer(r'(\w+)\s*=\s*new\s+(?:System\.Resources\.)?ResourceManager\(\s*"([\w.]+)"', decl):
                if m.group(2) in bases: names[m.group(1)] = bases[m.group(2)]
                elif not f.startswith('FormMain'): names.pop(m.group(1), None)
            for m in re.finditer(r'(?<![\w.])LocStrings\s*\.\s*(Get2?)\(\s*"([^"]+)"', s):
                line = s[:m.start()].count('\n') + 1
                keys['Errors' if m.group(1) == 'Get2' else 'Dialogs'][m.group(2)].append((os.path.relpath(p, root), line, ''))
            for n, b in names.items():
                for m in re.finditer(r'(?<![\w.])' + re.escape(n) + r'\s*\.\s*GetString\(\s*"([^"]+)"', s):
                    line = s[:m.start()].count('\n') + 1
                    ctx = s[s.rfind('\n', 0, m.start())+1 : s.find('\n', m.end())].strip()
                    keys[b][m.group(1)].append((os.path.relpath(p, root), line, ctx))
if __name__ == '__main__':
    for b in keys:
        print(b, len(keys[b]))
        if len(sys.argv) > 1:
            for k, v in sorted(keys[b].items()):
                print('  %s\t%s:%d\t%s' % (k, v[0][0], v[0][1], v[0][2][:150]))
