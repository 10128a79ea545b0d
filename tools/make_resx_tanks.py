#!/usr/bin/env python3
"""Writes the neutral .resx of the tank / level-meter / fuel-arrival forms (issue 10) from the keys their
InitializeComponent reads: Text in Russian from the control's name and use; Location/Size/Dock so the controls stay
apart; images none (the forms take theirs from Properties.Resources)."""
import os
from xml.sax.saxutils import escape
src = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', '002_SolroNor', 'src')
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
def tip(name, t): return [(name + '.ToolTipText', 'str', t)]

# FormTanks: list of tanks with add / edit / delete
write('Source/Config/FormTanks.resx',
      dock('toolStripUsers', 'Top') + text('btnAdd', 'Добавить') + text('btnConfig', 'Изменить') + text('btnDelete', 'Удалить')
      + dock('statusStrip', 'Bottom') + dock('dataGridViewTanks', 'Fill') + box('dataGridViewTanks', 0, 31, 640, 387)
      + form('Резервуары', 640, 440))

# FormTankConfig: page list on the left, the page, OK / Cancel below
write('Source/Config/FormTankConfig.resx',
      dock('OptionsFormSplit', 'Fill') + [('OptionsFormSplit.SplitterDistance', 'int', '120')]
      + dock('UserTreePanel', 'Fill') + dock('listBoxGroup', 'Fill')
      + dock('CatHeaderPanel', 'Top') + box('CatHeaderPanel', 0, 0, 120, 24)
      + dock('CatHeader', 'Fill') + text('CatHeader', 'Разделы')
      + dock('OptionsSplitContainer', 'Fill') + [('OptionsSplitContainer.Panel2Collapsed', 'bool', 'True')]
      + dock('OptionPanelContainer', 'Fill')
      + dock('panel1', 'Bottom') + box('panel1', 0, 420, 476, 40)
      + box('OKBtn', 300, 8, 80, 26) + text('OKBtn', 'ОК') + [('OKBtn.Anchor', 'Anchor', 'Bottom, Right')]
      + box('CancelBtn', 388, 8, 80, 26) + text('CancelBtn', 'Отмена') + [('CancelBtn.Anchor', 'Anchor', 'Bottom, Right')]
      + dock('OptionsPanelPath', 'Top') + box('OptionsPanelPath', 0, 0, 476, 24) + text('OptionsPanelPath', 'Общие')
      + dock('label2', 'Bottom') + box('label2', 0, 418, 476, 2)
      + form('Резервуар', 640, 460))

# FormViewCalibrTable: points of a level meter's calibration table
write('Source/Config/FormViewCalibrTable.resx',
      dock('toolStripUsers', 'Top') + text('btnAdd', 'Добавить точку') + text('btnConfig', 'Изменить точку')
      + text('toolStripButton1', 'Очистить таблицу') + text('btnDelete', 'Удалить точку')
      + text('tbsExcelImport', 'Загрузить из Excel') + text('tbsExcelExport', 'Сохранить в Excel')
      + dock('statusStrip', 'Bottom') + dock('dataGridViewTable', 'Fill') + box('dataGridViewTable', 0, 31, 480, 387)
      + [('openFileDialog1.Filter', 'str', 'Excel (*.xlsx)|*.xlsx')]
      + form('Градуировочная таблица', 480, 440))

# FormLevelMeters: live readings, a column per level meter, totals on the right
cols = [170, 260, 350, 440]
rows = ['Уровень, см', 'Температура, °C', 'Заполнение, %', 'Объём, л', 'Масса, кг', 'Плотность, кг/м³', 'Объём топлива, л', 'Уровень воды, мм']
row_labels = ['label5', 'label6', 'label7', 'label8', 'label9', 'label10', 'label11', 'lbName']
fields = ['lbLevel', 'lbTemp', 'lbFill', 'lbAllVolume', 'lbMass', 'lbDensity', 'lbFuelVolume', 'lbWaterLevel', 'lbCritical']
e = []
for i in range(4):
    e += box('label%d' % (i + 1), cols[i], 10, 85, 20) + text('label%d' % (i + 1), 'Уровнемер %d' % (i + 1))
for r, (lab, t) in enumerate(zip(row_labels + ['label12'], rows + ['Критический уровень'])):
    y = 36 + r * 24
    e += box(lab, 10, y, 155, 20) + text(lab, t)
    for i in range(4):
        e += box('%s%d' % (fields[r], i + 1), cols[i], y, 85, 20) + text('%s%d' % (fields[r], i + 1), '---')
e += box('label13', 535, 10, 85, 20) + text('label13', 'Итого')
for name, r in (('lbAllVolumeAll', 3), ('lbMassAll', 4), ('lbFuelVolumeAll', 6)):
    e += box(name, 535, 36 + r * 24, 85, 20) + text(name, '---')
e += box('labelTime', 10, 260, 300, 20) + text('labelTime', '')
e += box('textBoxLog', 10, 284, 610, 90)
e += box('checkBox1', 10, 384, 300, 22) + text('checkBox1', 'Закрыть через минуту')
e += box('btnOK', 450, 382, 80, 26) + text('btnOK', 'ОК') + box('btnCancel', 540, 382, 80, 26) + text('btnCancel', 'Отмена')
write('Source/FormLevelMeters.resx', e + form('Показания уровнемеров', 632, 418))

# FormFuelArrivalConfig: tank/section, invoice, readings at start and end, their difference, truck, price, dipstick
e = box('label9', 12, 15, 90, 20) + text('label9', 'Резервуар') + box('comboBoxTank', 105, 12, 200, 22)
e += box('label1', 320, 15, 70, 20) + text('label1', 'Секция') + box('comboBoxSection', 395, 12, 200, 22)
e += box('comboBoxTypeOperation', 610, 12, 160, 22) + [('comboBoxTypeOperation.Items', 'str', 'Поступление'), ('comboBoxTypeOperation.Items1', 'str', 'Возврат')]
e += box('groupBoxTTN', 12, 44, 758, 110) + text('groupBoxTTN', 'Товарно-транспортная накладная')
for i, (lab, t, tb) in enumerate([('label2', 'Номер', 'textBoxTTN_number'), ('label3', 'Объём, л', 'textBoxTTN_volume'),
                                  ('label4', 'Плотность', 'textBoxTTN_density'), ('label5', 'Температура', 'textBoxTTN_temperature'),
                                  ('label6', 'Масса, кг', 'textBoxTTN_mass')]):
    x = 10 + (i % 3) * 250; y = 22 + (i // 3) * 28
    e += box(lab, x, y + 3, 90, 20) + text(lab, t) + box(tb, x + 95, y, 140, 22)
e += box('label18', 510, 53, 45, 20) + text('label18', 'Дата') + box('dateTimePickerTTN', 555, 50, 100, 22) + box('dateTimePickerTTNtime', 660, 50, 90, 22)
def reading(gb, x, title, date, time, tbs, labs, button):
    r = box(gb, x, 160, 250, 260) + text(gb, title) + box(date, 10, 22, 120, 22) + box(time, 135, 22, 105, 22)
    for i, (tb, t) in enumerate(zip(tbs, ['Уровень, см', 'Объём, л', 'Плотность', 'Температура', 'Масса, кг'])):
        y = 52 + i * 28
        if labs: r += box(labs[i], 10, y + 3, 110, 20) + text(labs[i], t)
        r += box(tb, 125 if labs else 10, y, 115, 22)
    if button: r += box(button, 10, 196, 230, 26) + text(button, 'Считать уровнемер')
    return r
e += reading('groupBox1', 12, 'Начало', 'dateTimePickerBeginDate', 'dateTimePickerBeginTime',
             ['textBoxBeginLevel', 'textBoxBeginVolume', 'textBoxBeginDensity', 'textBoxBeginTemp', 'textBoxBeginMass'],
             ['label7', 'label8', 'label10', 'label11', 'label12'], 'buttonBeginLevelMeter')
e += reading('groupBox2', 268, 'Окончание', 'dateTimePickerEndDate', 'dateTimePickerEndTime',
             ['textBoxEndLevel', 'textBoxEndVolume', 'textBoxEndDensity', 'textBoxEndTemp', 'textBoxEndMass'],
             ['label13', 'label14', 'label15', 'label16', 'label17'], 'buttonEndLevelMeter')
e += box('groupBox3', 524, 160, 135, 260) + text('groupBox3', 'Разница')
for i, tb in enumerate(['textBoxDeltaLevel', 'textBoxDeltaVolume', 'textBoxDeltaDensity', 'textBoxDeltaTemp', 'textBoxDeltaMass']):
    e += box(tb, 10, 52 + i * 28, 115, 22)
e += box('groupBox4', 12, 426, 250, 84) + text('groupBox4', 'Автоцистерна')
e += box('label19', 10, 25, 110, 20) + text('label19', 'Объём, л') + box('textBoxAutoVolume', 125, 22, 115, 22)
e += box('label20', 10, 53, 110, 20) + text('label20', 'Плотность') + box('textBoxAutoDensity', 125, 50, 115, 22)
e += box('groupBox5', 268, 426, 250, 84) + text('groupBox5', 'Стоимость')
e += box('label22', 10, 25, 110, 20) + text('label22', 'Цена') + box('textBoxPrice', 125, 22, 115, 22)
e += box('gbMetreStick', 524, 426, 246, 120) + text('gbMetreStick', 'Метршток')
e += box('label21', 10, 25, 100, 20) + text('label21', 'Начало, см') + box('textBoxMetreStickStart', 115, 22, 120, 22)
e += box('label23', 10, 53, 100, 20) + text('label23', 'Окончание, см') + box('textBoxMetreStickEnd', 115, 50, 120, 22)
e += box('label24', 10, 81, 100, 20) + text('label24', 'Разница, л') + box('textBoxMetreStickDelta', 115, 78, 70, 22)
e += box('buttonUpdateMetreStick', 190, 77, 45, 24) + text('buttonUpdateMetreStick', '=')
e += box('OKBtn', 600, 556, 80, 26) + text('OKBtn', 'ОК') + box('CancelBtn', 690, 556, 80, 26) + text('CancelBtn', 'Отмена')
write('Source/Config/FormFuelArrivalConfig.resx', e + form('Поступление топлива', 782, 594))
