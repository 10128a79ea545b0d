#!/usr/bin/env python3
"""Writes the neutral .resx of the firmware-update windows (FormUpdateFirmware, FormUpdater) from the keys their
InitializeComponent reads through ComponentResourceManager: short Russian texts, layout that keeps controls apart."""
import os
from xml.sax.saxutils import escape
src = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'src')
HEAD = '''<?xml version="1.0" encoding="utf-8"?>
<root>
  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>
  <resheader name="version"><value>2.0</value></resheader>
  <resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
  <resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
  <assembly alias="System.Drawing" name="System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" />
  <assembly alias="System.Windows.Forms" name="System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" />
'''
T = {'P': 'System.Drawing.Point, System.Drawing', 'S': 'System.Drawing.Size, System.Drawing', 'b': 'System.Boolean, mscorlib',
     'Scroll': 'System.Windows.Forms.ScrollBars, System.Windows.Forms', 'Start': 'System.Windows.Forms.FormStartPosition, System.Windows.Forms'}

def write(name, entries):
    out = [HEAD]
    for key, t, v in entries:
        if t == 's':
            out.append('  <data name="%s" xml:space="preserve"><value>%s</value></data>\n' % (escape(key), escape(v)))
        else:
            out.append('  <data name="%s" type="%s"><value>%s</value></data>\n' % (escape(key), T[t], v))
    out.append('</root>\n')
    open(os.path.join(src, name), 'w', encoding='utf-8').write(''.join(out))

write('Source/Utils/FormUpdateFirmware.resx', [
    ('toolStrip1.Location', 'P', '0, 0'), ('toolStrip1.Size', 'S', '584, 25'),
    ('toolStripButtonOpen.Text', 's', 'Открыть файл'), ('toolStripButtonStart.Text', 's', 'Старт'),
    ('toolStripButtonStart.Enabled', 'b', 'False'),
    ('toolStripButtonStop.Text', 's', 'Стоп'), ('toolStripButtonCancel.Text', 's', 'Выход'),
    ('textBoxDebug.Multiline', 'b', 'True'), ('textBoxDebug.ScrollBars', 'Scroll', 'Vertical'),
    ('textBoxDebug.Location', 'P', '12, 32'), ('textBoxDebug.Size', 'S', '560, 300'),
    ('openFileFirmware.Filter', 's', 'Файлы прошивки (*.bin)|*.bin|Все файлы (*.*)|*.*'),
    ('statusStrip1.Location', 'P', '0, 340'), ('statusStrip1.Size', 'S', '584, 22'),
    ('toolStripStatusLabel1.Size', 'S', '560, 17'),
    ('$this.ClientSize', 'S', '584, 362'), ('$this.StartPosition', 'Start', 'CenterParent'),
    ('$this.Text', 's', 'Обновление прошивки контроллера'),
])
write('Source/Utils2/Forms/FormUpdater.resx', [
    ('toolStrip1.Location', 'P', '0, 0'), ('toolStrip1.Size', 'S', '584, 31'),
    ('toolStripButtonOpenFile.Text', 's', 'Открыть файл'),
    ('toolStripComboBoxDevice.Size', 'S', '220, 31'),
    ('toolStripLabel1.Text', 's', 'Сторона:'), ('toolStripLabel1.Visible', 'b', 'False'),
    ('toolStripComboBox1.Items', 's', 'Сторона 1'), ('toolStripComboBox1.Items1', 's', 'Сторона 2'),
    ('toolStripComboBox1.Items2', 's', 'Обе стороны'),
    ('toolStripComboBox1.Size', 'S', '110, 31'), ('toolStripComboBox1.Visible', 'b', 'False'),
    ('toolStripSeparator3.Visible', 'b', 'False'),
    ('toolStripButtonStartUpdater.Text', 's', 'Начать'), ('toolStripButtonStartUpdater.Enabled', 'b', 'False'),
    ('toolStripButtonStopUpdater.Text', 's', 'Прервать'), ('toolStripButtonStopUpdater.Enabled', 'b', 'False'),
    ('toolStripButtonBack.Text', 's', 'В фон'), ('toolStripButtonBack.Enabled', 'b', 'False'),
    ('labelProcess.Location', 'P', '12, 40'), ('labelProcess.Size', 'S', '560, 20'), ('labelProcess.Text', 's', 'Процесс:'),
    ('progressBar1.Location', 'P', '12, 64'), ('progressBar1.Size', 'S', '500, 23'),
    ('labelProzent.Location', 'P', '520, 68'), ('labelProzent.Size', 'S', '52, 20'), ('labelProzent.Text', 's', '0 %'),
    ('labelTimeEnd.Location', 'P', '12, 92'), ('labelTimeEnd.Size', 'S', '560, 20'), ('labelTimeEnd.Text', 's', 'Осталось:'),
    ('textBoxDebug.Multiline', 'b', 'True'), ('textBoxDebug.ScrollBars', 'Scroll', 'Vertical'),
    ('textBoxDebug.Location', 'P', '12, 116'), ('textBoxDebug.Size', 'S', '560, 240'),
    ('statusStrip1.Location', 'P', '0, 364'), ('statusStrip1.Size', 'S', '584, 22'),
    ('toolStripStatusLabelFile.Size', 'S', '569, 17'),
    ('$this.ClientSize', 'S', '584, 386'), ('$this.AllowDrop', 'b', 'True'),
    ('$this.StartPosition', 'Start', 'CenterParent'), ('$this.Text', 's', 'Обновление прошивки'),
])
