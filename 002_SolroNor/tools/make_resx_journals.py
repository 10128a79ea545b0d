#!/usr/bin/env python3
"""Writes the neutral .resx of the journals/reading forms (issue 11) from the keys their InitializeComponent reads:
Text in Russian from the control's name and use; Location/Size/Dock so the controls stay apart; images none."""
import os, sys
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
     'Anchor': 'System.Windows.Forms.AnchorStyles, System.Windows.Forms', 'bool': 'System.Boolean, mscorlib'}

def write(rel, entries):
    out = [HEAD]
    for key, kind, value in entries:
        if kind == 'str':
            out.append('  <data name="%s" xml:space="preserve"><value>%s</value></data>\n' % (escape(key), escape(value)))
        else:
            out.append('  <data name="%s" type="%s"><value>%s</value></data>\n' % (escape(key), T[kind], escape(value)))
    out.append('</root>\n')
    open(os.path.join(src, rel), 'w', encoding='utf-8').write(''.join(out))
    print(rel, len(entries))

def text(name, t): return [(name + '.Text', 'str', t)]
def box(name, x, y, w, h): return [(name + '.Location', 'Point', '%d, %d' % (x, y)), (name + '.Size', 'Size', '%d, %d' % (w, h))]
def dock(name, d): return [(name + '.Dock', 'Dock', d)]
def form(title, w, h): return [('$this.Text', 'str', title), ('$this.ClientSize', 'Size', '%d, %d' % (w, h))]

# FormReadInfo: progress of a controller read (one controller: label + bar; all: the grid below, shown when the form grows)
write('Source/FormReadInfo.resx',
      box('labelControllerName', 12, 9, 460, 20) + text('labelControllerName', 'Чтение данных')
      + box('labelInfo', 12, 34, 460, 20) + text('labelInfo', 'Подключение...')
      + box('progressBar', 12, 60, 460, 23)
      + box('dataGridView1', 12, 130, 460, 145)
      + [('Column1.HeaderText', 'str', 'Контроллер'), ('Column2.HeaderText', 'str', 'Состояние'), ('Column3.HeaderText', 'str', '%')]
      + box('btnCancel', 397, 95, 75, 25) + text('btnCancel', 'Отмена')
      + form('Чтение данных контроллера', 484, 130))

# Journal (connections of a controller: list or chart for the period)
write('Source/Config/Journals/Journal.resx',
      dock('tableLayoutPanel1', 'Fill') + [('tableLayoutPanel1.ColumnCount', 'int', '1'), ('tableLayoutPanel1.RowCount', 'int', '2')]
      + dock('toolStrip1', 'Top')
      + text('toolStripLabelStart', 'С') + text('toolStripButBegin', 'Начало') + text('toolStripLabelEnd', 'по')
      + text('toolStripButEnd', 'Конец') + text('tsButtonFindConnects', 'Найти') + text('toolStripButtonChart', 'График')
      + dock('panelLoadJournal', 'Fill') + box('panelLoadJournal', 3, 28, 473, 480)
      + form('Журнал подключений', 479, 517))

# JournalMessageAll (v1 controller messages)
def journal_msgs(rel, extra):
    write(rel, dock('toolStrip1', 'Top')
          + text('toolStripLabel1', 'С') + text('toolStripButtonBeginDate', 'Начало')
          + text('toolStripLabel2', 'по') + text('toolStripButtonEndDate', 'Конец')
          + text('toolStripSearch', 'Найти') + text('toolStripButtonToday', 'Сегодня')
          + extra + dock('dataGridView1', 'Fill') + box('dataGridView1', 0, 25, 900, 475)
          + form('Журнал сообщений контроллера', 900, 500))
journal_msgs('Config/JournalMessageAll.resx',
             text('toolStripButUpFindRed', 'Ошибка выше') + text('toolStripButDownFindRed', 'Ошибка ниже')
             + text('toolStripButUpFindYellow', 'Предупреждение выше') + text('toolStripButDownFindYellow', 'Предупреждение ниже')
             + box('buttonVisibleColumns', 0, 25, 20, 20) + text('buttonVisibleColumns', '...'))
journal_msgs('Source/Utils2/Forms/JournalMessageAll_v2.resx',
             text('toolStripButtonTheEnd', 'Последние') + text('toolStripButtonPdf', 'PDF'))

# GSM errors / hatch openings of a controller for a period
def log_form(rel, title, items):
    write(rel, dock('statusStrip', 'Bottom') + dock('toolStripUsers', 'Top') + box('cbSelect', 0, 0, 121, 25)
          + [('cbSelect.Items' + ('' if i == 0 else str(i)), 'str', t) for i, t in enumerate(items)]
          + dock('dataGridViewLog', 'Fill') + box('dataGridViewLog', 0, 31, 700, 397)
          + form(title, 700, 450))
log_form('Source/FormViewGsmLog.resx', 'Журнал ошибок GSM', ['За сутки', 'За неделю', 'За месяц'])
log_form('Source/FormViewHatchOpens.resx', 'Открытия люков', ['За сутки', 'За неделю', 'За месяц', 'За год'])

# InformationForm: a message with an icon and two buttons
write('InformationForm.resx',
      box('pictureBox1', 12, 12, 48, 48) + box('label1', 70, 12, 380, 40) + text('label1', 'Информация')
      + dock('panel1', 'Top') + box('panel1', 0, 0, 464, 66)
      + dock('richTextBox1', 'Fill') + box('richTextBox1', 0, 66, 464, 134)
      + dock('panel2', 'Bottom') + box('panel2', 0, 200, 464, 40)
      + box('button1', 296, 8, 75, 25) + text('button1', 'OK')
      + box('button2', 377, 8, 75, 25) + text('button2', 'Закрыть')
      + form('Информация', 464, 240))
