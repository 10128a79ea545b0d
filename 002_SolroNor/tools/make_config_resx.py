#!/usr/bin/env python3
"""Writes the neutral .resx of the controller configuration windows and pages (issue 8) from the keys their
InitializeComponent reads: ApplyResources keys get Text (by control type, from tools/config_texts.tsv or the name),
Location/Size/TabIndex from a plain two-column layout (containers sized by their children), Dock/Anchor where the
window needs them (OVERRIDES); GetString keys get their texts (combo items numbered when no text is given).
Run from anywhere; rewrites the files."""
import os, re, sys
from xml.sax.saxutils import escape
tools = os.path.dirname(os.path.abspath(__file__))
src = os.path.join(tools, '..', 'src')
FILES = ['Config/FormConfigController.Designer.cs', 'Source/Utils2/Forms/FormConfigController_v2.Designer.cs',
         'Config/ControllerAutoPanel1.Designer.cs', 'Config/ControllerGeneralPanel.Designer.cs',
         'Config/ControllerLevelPanel.Designer.cs', 'Config/ControllerOpeningPanel1.Designer.cs',
         'Source/Config/FormLinkParams.Designer.cs'] + \
        ['Source/Utils2/Forms/ControlController%s.Designer.cs' % n for n in
         ('Cars', 'FlowRate', 'General', 'PrintCheck', 'Pump', 'Smart', 'Smart485', 'SmartGO', 'SmartGilbarco')] + \
        ['Source/Utils2/Forms/ControlControllerFilling.cs', 'Source/Utils2/Forms/ControlControllerLevelMeters.cs']
HEAD = '''<?xml version="1.0" encoding="utf-8"?>
<root>
  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>
  <resheader name="version"><value>2.0</value></resheader>
  <resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
  <resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
  <assembly alias="System.Drawing" name="System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" />
  <assembly alias="System.Windows.Forms" name="System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" />
'''
TYPES = {'Point': 'System.Drawing.Point, System.Drawing', 'Size': 'System.Drawing.Size, System.Drawing',
         'int': 'System.Int32, mscorlib', 'bool': 'System.Boolean, mscorlib',
         'Dock': 'System.Windows.Forms.DockStyle, System.Windows.Forms',
         'Anchor': 'System.Windows.Forms.AnchorStyles, System.Windows.Forms',
         'Orientation': 'System.Windows.Forms.Orientation, System.Windows.Forms',
         'StartPosition': 'System.Windows.Forms.FormStartPosition, System.Windows.Forms'}
TEXTED = ('Label', 'Button', 'CheckBox', 'RadioButton', 'GroupBox', 'TabPage', 'LinkLabel', 'ToolStripButton',
          'ToolStripMenuItem', 'ToolStripLabel', 'ToolStripStatusLabel', 'ToolStripDropDownButton')
CONTAINERS = ('GroupBox', 'Panel', 'TabPage', 'FlowLayoutPanel', 'TableLayoutPanel', 'SplitterPanel')
SIZES = {'TextBox': (200, 20), 'ComboBox': (200, 21), 'NumericUpDown': (120, 20), 'Button': (110, 25),
         'DataGridView': (560, 300), 'ListBox': (180, 300), 'CheckedListBox': (200, 80), 'DateTimePicker': (200, 20),
         'MaskedTextBox': (200, 20), 'PictureBox': (32, 32), 'ProgressBar': (200, 20), 'TrackBar': (200, 45)}

# Window layouts that a two-column grid can't give (docked splitters and panels), and fixed texts.
OVERRIDES = {
    'FormConfigController': {
        'OptionsFormSplit.Dock': ('Dock', 'Fill'), 'OptionsFormSplit.SplitterDistance': ('int', '200'),
        'CatTreePanel.Dock': ('Dock', 'Fill'), 'listBoxGroup.Dock': ('Dock', 'Fill'),
        'CatHeaderPanel.Dock': ('Dock', 'Top'), 'CatHeaderPanel.Size': ('Size', '200, 24'),
        'CatHeader.Dock': ('Dock', 'Fill'), 'CatHeader.Text': ('str', 'Разделы'),
        'OptionsPanelPath.Dock': ('Dock', 'Top'), 'OptionsPanelPath.Size': ('Size', '600, 24'),
        'OptionsSplitContainer.Dock': ('Dock', 'Fill'), 'OptionsSplitContainer.Orientation': ('Orientation', 'Horizontal'),
        'OptionsSplitContainer.SplitterDistance': ('int', '470'), 'OptionPanelContainer.Dock': ('Dock', 'Fill'),
        'OptionPanelContainer.AutoScroll': ('bool', 'True'),
        'button1.Location': ('Point', '10, 10'), 'button2.Location': ('Point', '130, 10'),
        'OKBtn.Location': ('Point', '360, 10'), 'CancelBtn.Location': ('Point', '480, 10'),
        'button1.Text': ('str', 'Записать'), 'button2.Text': ('str', 'Закрыть'),
        '$this.ClientSize': ('Size', '820, 560'), '$this.Text': ('str', 'Настройка контроллера '),
        '$this.StartPosition': ('StartPosition', 'CenterParent')},
    'FormConfigController_v2': {
        'CatHeader.Location': ('Point', '0, 0'), 'CatHeader.Size': ('Size', '200, 24'), 'CatHeader.Text': ('str', 'Разделы'),
        'OptionsPanelPath.Location': ('Point', '200, 0'), 'OptionsPanelPath.Size': ('Size', '620, 24'),
        'OptionPanelContainer.Location': ('Point', '0, 24'), 'OptionPanelContainer.Size': ('Size', '820, 490'),
        'listBoxGroup.Dock': ('Dock', 'Left'), 'listBoxGroup.Size': ('Size', '200, 490'),
        'panel1.Dock': ('Dock', 'Fill'), 'panel1.AutoScroll': ('bool', 'True'),
        'btnSave.Location': ('Point', '580, 525'), 'btnSave.Text': ('str', 'Записать'),
        'button2.Location': ('Point', '700, 525'), 'button2.Text': ('str', 'Закрыть'),
        '$this.ClientSize': ('Size', '820, 560'), '$this.Text': ('str', 'Настройка контроллера '),
        '$this.StartPosition': ('StartPosition', 'CenterParent')},
}

def texts():
    d = {}
    p = os.path.join(tools, 'config_texts.tsv')
    if os.path.exists(p):
        for line in open(p, encoding='utf-8'):
            if line.strip() and not line.startswith('#'):
                k, v = line.rstrip('\n').split('\t', 1)
                d[k] = v
    return d

WORDS = [('address', 'Адрес'), ('fuel', 'Вид топлива'), ('type', 'Тип'), ('port', 'Порт'), ('server', 'Сервер'),
         ('name', 'Название'), ('level', 'Уровнемер'), ('time', 'Время'), ('speed', 'Скорость'), ('pump', 'Насос'),
         ('valve', 'Клапан'), ('button', 'Кнопка'), ('filling', 'Заправка'), ('doze', 'Доза'), ('org', 'Организация'),
         ('car', 'ТС'), ('user', 'Пользователь'), ('password', 'Пароль'), ('link', 'Связь'), ('mode', 'Режим'),
         ('group', 'Группа'), ('save', 'Сохранить'), ('cancel', 'Отмена'), ('ok', 'OK'), ('param', 'Параметры'),
         ('search', 'Поиск'), ('all', 'Все'), ('timer', 'Таймер'), ('critical', 'Критический уровень'),
         ('card', 'Считыватель карт'), ('party', 'Партии'), ('sleeve', 'Рукав'), ('print', 'Печать'),
         ('header', 'Заголовок'), ('footer', 'Подвал'), ('com', 'COM-порт'), ('gerkon', 'Геркон'), ('start', 'Пуск')]

def guess(name, kind):
    low = name.lower()
    for w, t in WORDS:
        if w in low:
            num = re.search(r'(\d+)$', name)
            return t + (' ' + num.group(1) if num and kind not in ('Label',) else '')
    return {'GroupBox': 'Параметры', 'TabPage': 'Страница', 'Button': 'Выбрать', 'CheckBox': 'Включить'}.get(kind, 'Параметр')

def entry(key, kind, value):
    if kind == 'str':
        return '  <data name="%s" xml:space="preserve"><value>%s</value></data>\n' % (escape(key, {'"': '&quot;'}), escape(value))
    return '  <data name="%s" type="%s"><value>%s</value></data>\n' % (key, TYPES[kind], escape(value))

def make(rel, T):
    path = os.path.join(src, rel)
    s = open(path, encoding='utf-8').read()
    cls = re.search(r'ComponentResourceManager\(typeof\s*\((?:[\w.]+\.)?(\w+)\)\)', s).group(1)
    types = dict((m.group(1), m.group(2).split('.')[-1]) for m in re.finditer(r'this\.(\w+) = new ([\w.]+)\(', s))
    types['$this'] = 'Form' if ('Form' in cls) else 'UserControl'
    parent, children = {}, {}
    for m in re.finditer(r'this\.(?:(\w+)(?:\.(Panel[12]))?\.)?Controls\.Add\(this\.(\w+)\)', s):
        p = (m.group(1) or '$this') + ('.' + m.group(2) if m.group(2) else '')
        if m.group(3) not in parent:
            parent[m.group(3)] = p
            children.setdefault(p, []).append(m.group(3))
    for m in re.finditer(r'this\.(\w+)\.Controls\.AddRange\(new [\w.]+\[\]\s*\{([^}]*)\}', s):
        for c in re.findall(r'this\.(\w+)', m.group(2)):
            if c not in parent:
                parent[c] = m.group(1); children.setdefault(m.group(1), []).append(c)
    applied = re.findall(r'ApplyResources\(this(?:\.(\w+))?, "([^"]+)"\)', s)
    ov = OVERRIDES.get(cls, {})
    out = {}
    # layout: children in the order the Designer adds them, reversed (Designer adds the last-drawn first)
    size = {}
    def lay(p):
        kids = list(reversed(children.get(p, [])))
        x0, y0 = 10, (22 if types.get(p) == 'GroupBox' else 10)
        col, y, rowh, maxw = 0, y0, 0, 0
        for i, c in enumerate(kids):
            k = types.get(c, 'Control')
            if c in children or k in CONTAINERS or k in ('TabControl', 'SplitContainer'):
                w, h = lay(c)
                if k == 'TabControl':
                    w, h = max([size.get(t, (300, 200)) for t in children.get(c, [])] or [(300, 200)]); h += 30; w += 10
            else:
                w, h = SIZES.get(k, (200, 17) if k in ('Label', 'CheckBox', 'RadioButton', 'LinkLabel') else (120, 23))
            wide = w > 220
            if wide and col == 1:
                y += rowh + 6; col, rowh = 0, 0
            x = x0 + col * 230
            size[c] = (w, h)
            out[c + '.Location'] = ('Point', '%d, %d' % (x, y))
            out[c + '.Size'] = ('Size', '%d, %d' % (w, h))
            out[c + '.TabIndex'] = ('int', str(i))
            rowh = max(rowh, h); maxw = max(maxw, x + w)
            if wide or col == 1:
                y += rowh + 6; col, rowh = 0, 0
            else:
                col = 1
        if col == 1: y += rowh + 6
        return (max(maxw + 10, 120), max(y + 4, 40))
    for top in [p for p in children if p not in parent and '.' not in p]:
        w, h = lay(top)
        if top == '$this':
            out['$this.ClientSize' if types['$this'] == 'Form' else '$this.Size'] = ('Size', '%d, %d' % (max(w, 460), max(h, 300)))
    for p in [p for p in children if '.' in p]:
        lay(p)
    entries = []
    for ctl, key in applied:
        ctl = ctl or '$this'
        k = types.get(ctl, 'Control')
        if k in TEXTED or (ctl == '$this' and k == 'Form'):
            out.setdefault(key + '.Text', ('str', T.get(cls + '.' + key, T.get(key, guess(key if ctl != '$this' else cls, k)))))
        if k in ('Label', 'CheckBox', 'RadioButton'):
            out.setdefault(key + '.AutoSize', ('bool', 'True'))
        if k.endswith('Column'):
            out[key + '.HeaderText'] = ('str', T.get(cls + '.' + key, guess(key, k)))
    keys = set(a[1] for a in applied)
    for k, v in list(out.items()):
        base = k.rsplit('.', 1)[0]
        if base in keys or k.startswith('$this.'):
            entries.append((k,) + v)
    for m in re.finditer(r'resources\.GetString\("([^"]+)"\)', s):
        key = m.group(1)
        if key in [e[0] for e in entries]: continue
        im = re.match(r'(.+)\.Items(\d*)$', key)
        if im:
            n = int(im.group(2) or 0)
            val = T.get(cls + '.' + key, T.get(key, str(n + 1) if re.search('address|time|doze|delay|duration|length|speed|count|filling', im.group(1).lower()) else 'Вариант %d' % (n + 1)))
        else:
            val = T.get(cls + '.' + key, T.get(key, guess(key.split('.')[0], 'Label')))
        entries.append((key, 'str', val))
    for k, v in ov.items():
        entries = [e for e in entries if e[0] != k] + [(k,) + v]
    resx = re.sub(r'(\.Designer)?\.cs$', '.resx', path)
    open(resx, 'w', encoding='utf-8').write(HEAD + ''.join(entry(*e) for e in entries) + '</root>\n')
    print(os.path.relpath(resx, src), len(entries))

T = texts()
for f in FILES:
    make(f, T)
