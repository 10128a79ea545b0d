#!/usr/bin/env python3
"""Writes the neutral .resx of SettingsAutoReports (issue 15) from the keys its InitializeComponent reads: Text in Russian
from the control's name and use; Location/Size/Dock so the controls stay apart; no images. Both GetString keys of the
version combo are written (a missing one would be null in Items.AddRange)."""
import os
from xml.sax.saxutils import escape
src = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'src')
HEAD = '''<?xml version="1.0" encoding="utf-8"?>
<root>
  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>
  <resheader name="version"><value>2.0</value></resheader>
  <resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
  <resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
'''
T = {'Point': 'System.Drawing.Point, System.Drawing', 'Size': 'System.Drawing.Size, System.Drawing',
     'Dock': 'System.Windows.Forms.DockStyle, System.Windows.Forms', 'int': 'System.Int32, mscorlib',
     'bool': 'System.Boolean, mscorlib'}

def box(name, x, y, w, h): return [(name + '.Location', 'Point', '%d, %d' % (x, y)), (name + '.Size', 'Size', '%d, %d' % (w, h))]
def size(name, w, h): return [(name + '.Size', 'Size', '%d, %d' % (w, h))]
def text(name, t): return [(name + '.Text', 'str', t)]

e = [('$this.Text', 'str', 'Настройка автоотчёта'), ('$this.ClientSize', 'Size', '640, 300')]
# Mono refuses TableLayoutPanel.LayoutSettings from resources: counts only, rows and columns take the sizes of their controls.
e += [('tableLayoutPanel2.Dock', 'Dock', 'Fill'), ('tableLayoutPanel2.ColumnCount', 'int', '1'), ('tableLayoutPanel2.RowCount', 'int', '2')]
e += size('panel1', 630, 230) + size('panel2', 630, 62)
e += [('tableLayoutPanel1.Dock', 'Dock', 'Fill'), ('tableLayoutPanel1.ColumnCount', 'int', '3'), ('tableLayoutPanel1.RowCount', 'int', '7')]
for p, l, w, t in (('panel3', 'label1', 200, 'Отчёт'), ('panel4', 'label2', 110, 'Период'), ('panel5', 'label3', 300, 'Настройка')):
    e += size(p, w, 24) + box(l, 3, 5, w - 6, 16) + text(l, t)
rows = [('User', 'User', 'Users', 'User', 'Отпуск по пользователям'), ('TC', 'Cars', 'Cars', 'TC', 'Отпуск по ТС'),
        ('Org', 'Org', 'Org', 'Org', 'Отпуск по организациям'), ('SumOrg', 'SumOrg', 'SumOrg', 'SumOrg', 'Суммы по организациям'),
        ('Price', 'Transaction', 'Transaction', 'Price', 'Транзакции'), ('FuelSupply', 'FuelSupply', 'FuelSupply', 'FuelSupply', 'Поступление топлива')]
for n, (chk, dele, edit, combo, t) in enumerate(rows):
    panel = 'panel%d' % (6 + n)
    e += size('checkBoxAuto' + chk, 200, 24) + text('checkBoxAuto' + chk, t)
    e += size('dateTimePickerAuto' + chk, 110, 22) + [('dateTimePickerAuto' + chk + '.CustomFormat', 'str', 'HH:mm:ss')]
    e += size(panel, 300, 28) + box('comboBoxAuto' + combo, 0, 3, 230, 21)
    e += box(('butEditingConfig' if edit == 'Users' else 'butEditConfig') + edit, 234, 2, 24, 24)
    e += box('butDeletingConfig' + dele, 262, 2, 24, 24)
e += box('label5', 3, 8, 55, 16) + text('label5', 'Папка:') + box('labelPathFolder', 60, 8, 380, 16)
e += box('SelectFolder', 450, 3, 80, 24) + text('SelectFolder', 'Обзор...')
e += box('label4', 3, 36, 55, 16) + text('label4', 'Формат:') + box('comboBoxVersionTypeAutoReport', 60, 33, 160, 21)
e += [('comboBoxVersionTypeAutoReport.Items', 'str', 'Обычный'), ('comboBoxVersionTypeAutoReport.Items1', 'str', 'v1 (с плотностью)')]
e += box('butOK', 450, 32, 80, 24) + text('butOK', 'OK') + box('buttonCancel', 540, 32, 80, 24) + text('buttonCancel', 'Отмена')

out = [HEAD]
for key, kind, value in e:
    if kind == 'str':
        out.append('  <data name="%s" xml:space="preserve"><value>%s</value></data>\n' % (escape(key), escape(value)))
    else:
        out.append('  <data name="%s" type="%s"><value>%s</value></data>\n' % (escape(key), T[kind], escape(value)))
out.append('</root>\n')
open(os.path.join(src, 'AutoReports', 'SettingsAutoReports.resx'), 'w', encoding='utf-8').write(''.join(out))
print('AutoReports/SettingsAutoReports.resx', len(e))
