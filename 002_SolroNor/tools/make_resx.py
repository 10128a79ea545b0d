#!/usr/bin/env python3
"""Writes the neutral .resx files of SolroNor from the keys the code reads (run from anywhere; rewrites them):
- src/FormMain.resx: every key InitializeComponent (FormMain.10.cs) reads: GetObject keys with their cast type
  (images: blank PNG), and for ApplyResources the text (tools/formmain_texts.tsv, by control name or Click handler)
  and the layout below;
- src/Properties/Resources.resx + Resources.Designer.cs: every Properties.Resources image the code reads (blank);
- src/Localization/Dialogs.resx, Errors.resx: every key reskeys.py finds, texts from tools/dialogs.tsv, errors.tsv;
- src/Localization/FormNames.resx, src/Source/Data/DataHeaders.resx: the keys of their Designer.cs (and for
  DataHeaders every key read through LocStrings.GetH/_locH), texts from the Designer's comments;
- src/Source/Action/Action.resx (SolroNor.Source.Action.Action): actionkeys.py's keys, texts from tools/action.tsv."""
import base64, os, re, struct, sys, zlib
from xml.sax.saxutils import escape
sys.path.insert(0, os.path.dirname(os.path.abspath(__file__)))
import reskeys
tools = os.path.dirname(os.path.abspath(__file__))
src = os.path.join(tools, '..', 'src')
root = os.path.join(tools, '..', '..')

def png(size):
    raw = b''.join(b'\x00' + b'\xff\xff\xff\x00' * size for _ in range(size))
    ch = lambda t, d: struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d) & 0xffffffff)
    return base64.b64encode(b'\x89PNG\r\n\x1a\n' + ch(b'IHDR', struct.pack('>IIBBBBB', size, size, 8, 6, 0, 0, 0))
                            + ch(b'IDAT', zlib.compress(raw, 9)) + ch(b'IEND', b'')).decode()

def ico(size=16):
    # 32-bit DIB icon, transparent (AND mask set)
    xor = b'\x00' * (size * size * 4); mask = b'\xff' * (size * 4)
    dib = struct.pack('<IiiHHIIiiII', 40, size, size * 2, 1, 32, 0, len(xor) + len(mask), 0, 0, 0, 0) + xor + mask
    return base64.b64encode(struct.pack('<HHH', 0, 1, 1) + struct.pack('<BBBBHHII', size, size, 0, 0, 1, 32, len(dib), 22) + dib).decode()

HEAD = '''<?xml version="1.0" encoding="utf-8"?>
<root>
  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>
  <resheader name="version"><value>2.0</value></resheader>
  <resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
  <resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
  <assembly alias="System.Drawing" name="System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" />
  <assembly alias="System.Windows.Forms" name="System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" />
'''
TYPES = {'Image': 'System.Drawing.Bitmap, System.Drawing', 'Icon': 'System.Drawing.Icon, System.Drawing',
         'Point': 'System.Drawing.Point, System.Drawing', 'Size': 'System.Drawing.Size, System.Drawing',
         'int': 'System.Int32, mscorlib', 'bool': 'System.Boolean, mscorlib',
         'Dock': 'System.Windows.Forms.DockStyle, System.Windows.Forms',
         'Anchor': 'System.Windows.Forms.AnchorStyles, System.Windows.Forms'}

def write(path, entries):
    out = [HEAD]
    for key, kind, value in entries:
        if kind == 'str':
            out.append('  <data name="%s" xml:space="preserve"><value>%s</value></data>\n' % (escape(key, {'"': '&quot;'}), escape(value)))
        elif kind in ('Image', 'Icon'):
            out.append('  <data name="%s" type="%s" mimetype="application/x-microsoft.net.object.bytearray.base64"><value>%s</value></data>\n' % (key, TYPES[kind], value))
        else:
            out.append('  <data name="%s" type="%s"><value>%s</value></data>\n' % (key, TYPES[kind], escape(value)))
    out.append('</root>\n')
    open(path, 'w', encoding='utf-8').write(''.join(out))
    print(os.path.relpath(path, root), len(entries))

def tsv(name):
    d = {}
    for line in open(os.path.join(tools, name), encoding='utf-8'):
        if line.strip() and not line.startswith('#'):
            k, v = line.rstrip('\n').split('\t', 1); d[k] = v.replace('\\n', '\n')
    return d

# ---- FormMain.resx
fm = open(os.path.join(src, 'FormMain.10.cs'), encoding='utf-8-sig').read()
texts = tsv('formmain_texts.tsv')
handler = {m.group(1): m.group(2) for m in re.finditer(r'this\.(\w+)\.Click \+= new System\.EventHandler\(this\.(\w+)\)', fm)}
kind = {}
for m in re.finditer(r'this\.(\w+) = new ([\w.]+)\(', fm):
    kind[m.group(1)] = m.group(2).split('.')[-1]
LAYOUT = {
    '$this': [('ClientSize', 'Size', '1024, 720')],
    'toolStripMain': [('Visible', 'bool', 'False')],
    # Mono refuses TableLayoutPanel.LayoutSettings from resources ("cannot be set directly"): rows take the sizes below.
    'tableLayoutPanel1': [('Dock', 'Dock', 'Fill'), ('ColumnCount', 'int', '1'), ('RowCount', 'int', '2')],
    # Row height for the three detail lines exListBoxItem draws under a controller's name.
    'exListBox1': [('Dock', 'Dock', 'Fill'), ('Size', 'Size', '1016, 360'), ('ItemHeight', 'int', '110')],
    'dataGridViewStateControllerAuto': [('Dock', 'Dock', 'Fill'), ('Size', 'Size', '1016, 140')],
    'buttonChangeUser': [('Anchor', 'Anchor', 'Top, Right'), ('Location', 'Point', '855, 0'), ('Size', 'Size', '165, 24')],
    'pictureBoxzenlator': [('Anchor', 'Anchor', 'Top, Right'), ('Location', 'Point', '760, 0'), ('Size', 'Size', '90, 24')],
}
NOTEXT = {'MenuStrip', 'StatusStrip', 'ToolStrip', 'ToolStripSeparator', 'ContextMenuStrip', 'DataGridView', 'TableLayoutPanel',
          'exListBox', 'PictureBox', 'Ribbon', 'BindingSource'}
entries, seen, missing = [], set(), []
for m in re.finditer(r'\(\(([\w.]+)\)\(resources\.GetObject\("([^"]+)"\)\)\)', fm):
    t, key = m.group(1).split('.')[-1], m.group(2)
    if key in seen: continue
    seen.add(key)
    if t == 'Image': entries.append((key, 'Image', png(16 if key.endswith('SmallImage') else 32)))
    elif t == 'Point': entries.append((key, 'Point', '0, 0'))
    elif t == 'Size': entries.append((key, 'Size', '200, 100'))
    elif t == 'int': entries.append((key, 'int', '0'))
    else: raise SystemExit('unknown cast ' + t)
for m in re.finditer(r'resources\.ApplyResources\(this\.?\w*, "([^"]+)"\)', fm):
    name = m.group(1)
    k = 'Form' if name == '$this' else kind.get(name, '?')
    for prop, t, v in LAYOUT.get(name, []):
        entries.append(('%s.%s' % (name, prop), t, v))
    if k in NOTEXT: continue
    text = texts.get(name) or texts.get(handler.get(name, ''))
    if text is None: missing.append(name); continue
    entries.append(('%s.%s' % (name, 'HeaderText' if k == 'DataGridViewTextBoxColumn' else 'Text'), 'str', text))
if missing: raise SystemExit('FormMain: no text for ' + ' '.join(missing))
write(os.path.join(src, 'FormMain.resx'), entries)

# ---- Properties.Resources
imgs = set()
for part in ('002_SolroNor/src', '001_FendevikReports/src'):
    for d, _, fs in os.walk(os.path.join(root, part)):
        for f in fs:
            if f.endswith('.cs'):
                s = open(os.path.join(d, f), encoding='utf-8-sig').read()
                imgs.update(re.findall(r'Properties\.Resources\.(\w+)', s))
                if re.search(r'^using SolroNor\.Properties;', s, re.M):
                    imgs.update(n for n in re.findall(r'(?<![\w.])Resources\.(\w+)', s) if n not in ('ResourceManager',))
icons = {'logo'}
write(os.path.join(src, 'Properties', 'Resources.resx'),
      [(n, 'Icon' if n in icons else 'Image', ico() if n in icons else png(24)) for n in sorted(imgs)])
props = ''.join('''
        internal static global::System.Drawing.%s %s {
            get {
                object obj = ResourceManager.GetObject("%s", resourceCulture);
                return ((global::System.Drawing.%s)(obj));
            }
        }
''' % (('Icon', n, n, 'Icon') if n in icons else ('Bitmap', n, n, 'Bitmap')) for n in sorted(imgs))
open(os.path.join(src, 'Properties', 'Resources.Designer.cs'), 'w', encoding='utf-8').write('''//------------------------------------------------------------------------------
// Картинки программы (Properties.Resources), в форме сгенерированного Resources.Designer.cs.
// Written by tools/make_resx.py with Resources.resx (blank placeholder images).
//------------------------------------------------------------------------------

namespace SolroNor.Properties {
    
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SolroNor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
%s    }
}
''' % props)

# ---- SolroNor.Dialogs / SolroNor.Errors
for base, fname in (('Dialogs', 'dialogs.tsv'), ('Errors', 'errors.tsv')):
    if not os.path.exists(os.path.join(tools, fname)): continue
    t = tsv(fname)
    keys = sorted(set(reskeys.keys[base]) | set(t))
    lack = [k for k in keys if k not in t]
    if lack: raise SystemExit('%s: no text for %s' % (base, ' '.join(lack)))
    write(os.path.join(src, 'Localization', base + '.resx'), [(k, 'str', t[k]) for k in keys])

# ---- SolroNor.Source.Action.Action (journal of user actions)
import actionkeys
t = tsv('action.tsv')
lack = [k for k in sorted(actionkeys.keys) if k not in t]
if lack: raise SystemExit('Action: no text for ' + ' '.join(lack))
for k in actionkeys.keys:
    used = len(set(re.findall(r'\{(\d+)', t[k])))
    if used > actionkeys.args.get(k, 0): raise SystemExit('Action: %s has more placeholders than arguments' % k)
write(os.path.join(src, 'Source', 'Action', 'Action.resx'), [(k, 'str', t[k]) for k in sorted(set(actionkeys.keys) | set(t))])

# ---- SolroNor.Localization.FormNames, SolroNor.Source.Data.DataHeaders: the keys of their Designer.cs, texts from
# its comments; DataHeaders also every key read through LocStrings.GetH / _locH (texts below for those not in it)
EXTRA_HEADERS = {'password': 'Пароль', '_controller': 'Контроллер', 'Message': 'Сообщение'}
def from_designer(designer, extra_keys=(), extra_texts={}):
    s = open(designer, encoding='utf-8-sig').read()
    texts = {}
    for m in re.finditer(r'похожую на (.*?)\.?\s*\n(?:.*\n){1,4}?\s*return ResourceManager\.GetString\("([^"]+)"', s):
        texts[m.group(2)] = m.group(1)
    keys = set(re.findall(r'GetString\("([^"]+)"', s)) | set(extra_keys)
    return [(k, 'str', texts.get(k) or extra_texts.get(k) or 'SolroNor') for k in sorted(keys)]
write(os.path.join(src, 'Localization', 'FormNames.resx'), from_designer(os.path.join(src, 'Localization', 'FormNames.Designer.cs')))
hkeys = set()
for part in ('002_SolroNor/src', '001_FendevikReports/src'):
    for d, _, fs in os.walk(os.path.join(root, part)):
        for f in fs:
            if f.endswith('.cs'):
                hkeys.update(re.findall(r'(?:LocStrings\.GetH|_locH\.GetString)\(\s*"([^"]+)"', open(os.path.join(d, f), encoding='utf-8-sig').read()))
write(os.path.join(src, 'Source', 'Data', 'DataHeaders.resx'),
      from_designer(os.path.join(src, 'Source', 'Data', 'DataHeaders.Designer.cs'), hkeys, EXTRA_HEADERS))
