#!/usr/bin/env python3
"""Keys of SolroNor.Source.Action.Action (Action.Designer.cs and every _locAction.GetString("key") in the code) and,
for each, how many {n} placeholders its text may hold: the fewest arguments of a string.Format that takes the text
itself as its format; 0 if the text is ever concatenated or used alone."""
import os, re
root = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', '..')
src = os.path.join(root, '002_SolroNor', 'src')
keys = set(re.findall(r'GetString\("([^"]+)"', open(os.path.join(src, 'Source', 'Action', 'Action.Designer.cs'), encoding='utf-8-sig').read()))
args = {}
def count_args(s, i):
    depth, n, j = 0, 0, i
    while j < len(s):
        c = s[j]
        if c in '([{': depth += 1
        elif c in ')]}':
            if depth == 0: return n
            depth -= 1
        elif c == ',' and depth == 0: n += 1
        elif c == '"':
            j += 1
            while j < len(s) and s[j] != '"': j += 2 if s[j] == '\\' else 1
        j += 1
    return n
for d, _, fs in os.walk(src):
    for f in fs:
        if not f.endswith('.cs'): continue
        s = open(os.path.join(d, f), encoding='utf-8-sig').read()
        for m in re.finditer(r'_locAction\s*\.\s*GetString\(\s*"([^"]+)"\s*\)', s):
            k = m.group(1); keys.add(k)
            pre = s[max(0, m.start() - 40):m.start()]
            n = count_args(s, m.end()) if re.search(r'[Ff]ormat\(\s*(FormMain\.)?$', pre) and re.match(r'\s*,', s[m.end():]) else 0
            args[k] = min(args.get(k, n), n)
if __name__ == '__main__':
    for k in sorted(keys): print('%s\t%d' % (k, args.get(k, 0)))
