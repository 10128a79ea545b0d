#!/usr/bin/env python3
"""Writes the neutral .resx of the reference-data forms and panels (issue 9) from the keys their InitializeComponent
reads: Text in Russian from the control's name and use; Location/Size/Dock so the controls stay apart; no images
(the keys of pictureBox images are not read). Every GetString key a Designer reads is written (a missing one
would be null in Items.AddRange)."""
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
     'Anchor': 'System.Windows.Forms.AnchorStyles, System.Windows.Forms', 'bool': 'System.Boolean, mscorlib',
     'Orientation': 'System.Windows.Forms.Orientation, System.Windows.Forms'}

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
def head(name, t): return [(name + '.HeaderText', 'str', t)]
def box(name, x, y, w, h): return [(name + '.Location', 'Point', '%d, %d' % (x, y)), (name + '.Size', 'Size', '%d, %d' % (w, h))]
def dock(name, d): return [(name + '.Dock', 'Dock', d)]
def anchor(name, a): return [(name + '.Anchor', 'Anchor', a)]
def items(name, values): return [(name + '.Items' + ('' if i == 0 else str(i)), 'str', v) for i, v in enumerate(values)]
def form(title, w, h): return [('$this.Text', 'str', title), ('$this.ClientSize', 'Size', '%d, %d' % (w, h))]
def panel(w, h): return [('$this.Size', 'Size', '%d, %d' % (w, h))]
UNLIM = 'Без лимита'
LIMITS = [UNLIM, '50', '100', '200', '300', '500', '1000', '2000', '5000']

# Lists: tool strip on top, status strip at the bottom, the grid fills the rest; the search box top right
def list_form(rel, title, grid, tools, extra=[]):
    write(rel, dock('toolStripUsers', 'Top') + dock('statusStrip', 'Bottom') + dock(grid, 'Fill')
          + sum((text(n, t) for n, t in tools), []) + extra + form(title, 900, 520))

def search(box_name):
    return (box(box_name, 730, 2, 140, 20) + anchor(box_name, 'Top, Right') + [(box_name + '.ToolTip', 'str', 'Поиск')]
            + box('pictureBox1', 874, 2, 20, 20) + anchor('pictureBox1', 'Top, Right') + [('pictureBox1.ToolTip', 'str', 'Поиск')])

list_form('Config/FormUsers.resx', 'Пользователи', 'dataGridViewUsers',
          [('btnAdd', 'Добавить'), ('btnConfig', 'Изменить'), ('btnDelete', 'Удалить'), ('tsbWriteLimitUsers', 'Записать лимиты'),
           ('tbsExcelImport', 'Импорт из Excel'), ('toolStripButtonExportExcel', 'Экспорт в Excel'), ('btnFindByRfid', 'Найти по карте'),
           ('toolStripButtonEditPassword', 'Пароль'), ('toolStripLabel1', 'Показать:')],
          items('cbSelect', ['Все', 'Водители', 'Операторы', 'Администраторы', 'Старшие операторы']) + [('cbSelect.Size', 'Size', '140, 25')]
          + search('textBoxSearchUsers'))
list_form('Config/FormCars.resx', 'Транспортные средства', 'dataGridViewCars',
          [('btnAdd', 'Добавить'), ('btnConfig', 'Изменить'), ('btnDelete', 'Удалить'), ('tbsExcelImport', 'Импорт из Excel'),
           ('toolStripButtonExport', 'Экспорт в Excel'), ('toolStripLabel1', 'Организация:'), ('toolStripLabel2', 'RFID:'),
           ('toolStripButton1', 'Считать карту')],
          [('_orgsBox.Size', 'Size', '160, 25'), ('toolStripTextBox1.Size', 'Size', '120, 25')] + search('textBoxSearchCars'))
list_form('Config/FormOrgs.resx', 'Организации', 'dataGridViewOrgs',
          [('btnAdd', 'Добавить'), ('btnConfig', 'Изменить'), ('btnDelete', 'Удалить')],
          head('idDataGridViewTextBoxColumn', 'ID') + head('nameDataGridViewTextBoxColumn', 'Название')
          + head('shortNameDataGridViewTextBoxColumn', 'Краткое название') + head('innDataGridViewTextBoxColumn', 'ИНН')
          + head('kppDataGridViewTextBoxColumn', 'КПП') + head('AcountStateDataGridViewTextBoxColumn', 'Состояние счета')
          + head('AcountLimitDataGridViewTextBoxColumn', 'Лимит счета') + head('isDeletedDataGridViewTextBoxColumn', 'Удалена')
          + head('dateAddDataGridViewTextBoxColumn', 'Добавлена') + head('dateDeleteDataGridViewTextBoxColumn', 'Удалена (дата)')
          + head('dateChangeConfigDataGridViewTextBoxColumn', 'Изменена') + head('dateChangeConfigStringDataGridViewTextBoxColumn', 'Изменена')
          + head('AccountSum', 'Сумма на счете') + head('Limit_Absolut', 'Абсолютный лимит'))
list_form('Config/FormFuelTypes.resx', 'Виды топлива', 'dataGridView',
          [('btnAdd', 'Добавить'), ('btnConfig', 'Изменить'), ('btnDelete', 'Удалить')],
          head('idDataGridViewTextBoxColumn', 'ID') + head('longNameDataGridViewTextBoxColumn', 'Название')
          + head('shortNameDataGridViewTextBoxColumn', 'Краткое название') + head('useInAppDataGridViewCheckBoxColumn', 'Используется')
          + head('ColumnUnits', 'Единицы') + head('ColumnPrice', 'Цена') + head('ColumnChangePrice', 'Цена')
          + [('ColumnChangePrice.Text', 'str', 'Изменить')])

# Editors: the page list on the left, the page on the right, OK/Cancel at the bottom right
def editor(title, pages, extra):
    return (dock('OptionsFormSplit', 'Fill') + [('OptionsFormSplit.SplitterDistance', 'int', '170')]
            + dock('UserTreePanel', 'Fill') + dock('listBoxGroup', 'Fill') + items('listBoxGroup', pages)
            + dock('CatHeaderPanel', 'Top') + box('CatHeaderPanel', 0, 0, 170, 26) + dock('CatHeader', 'Fill') + text('CatHeader', 'Разделы')
            + dock('OptionsPanelPath', 'Top') + box('OptionsPanelPath', 0, 0, 520, 26) + text('OptionsPanelPath', pages[0])
            + dock('OptionsSplitContainer', 'Fill') + dock('OptionPanelContainer', 'Fill')
            + text('OKBtn', 'OK') + text('CancelBtn', 'Отмена') + extra + form(title, 700, 480))

write('Config/FormCarConfig.resx', editor('Транспортное средство', ['Общие', 'Лимиты', 'Контроллеры'],
      [('OptionsSplitContainer.Orientation', 'Orientation', 'Horizontal')] + [('OptionsSplitContainer.SplitterDistance', 'int', '400')]
      + box('OKBtn', 360, 8, 75, 25) + box('CancelBtn', 441, 8, 75, 25)))
write('Config/FormOrgConfig.resx', editor('Организация', ['Общие', 'Счет', 'Цены', 'Отчеты', 'Лимиты'],
      box('OptionsSplitContainer', 0, 26, 526, 410) + anchor('OptionsSplitContainer', 'Top, Bottom, Left, Right')
      + [('OptionsSplitContainer.Dock', 'Dock', 'None')]
      + box('OKBtn', 360, 445, 75, 25) + anchor('OKBtn', 'Bottom, Right') + box('CancelBtn', 441, 445, 75, 25) + anchor('CancelBtn', 'Bottom, Right')
      + box('label2', 10, 449, 300, 20) + anchor('label2', 'Bottom, Left') + text('label2', '')
      + dock('panelPrices', 'Fill') + dock('linkLabel1', 'Bottom') + text('linkLabel1', 'Журнал изменения цен')
      + dock('dataGridViewPrices', 'Fill')
      + head('fuelTypeNameDataGridViewTextBoxColumn', 'Топливо') + head('priceDataGridViewTextBoxColumn', 'Цена')
      + head('dateAddStringDataGridViewTextBoxColumn1', 'С даты') + head('Column1', 'Изменить') + head('idPricesColumn', 'ID')
      + head('idOrgDataGridViewTextBoxColumn', 'Организация') + head('idFuelTypeDataGridViewTextBoxColumn', 'Вид топлива')
      + head('isDeletedDataGridViewTextBoxColumn', 'Удалена') + head('dateAddDataGridViewTextBoxColumn', 'Добавлена')
      + head('dateDeleteDataGridViewTextBoxColumn', 'Удалена (дата)') + head('dateChangeConfigDataGridViewTextBoxColumn', 'Изменена')))

# Limit panels: label over combo, two rows
def limits(rel, rows, w=300):
    e = []
    for i, (label, combo, n) in enumerate(rows):
        e += box(label, 10, 12 + i * 50, 250, 18) + text(label, ['Суточный лимит, л', 'Месячный лимит, л', 'Абсолютный лимит, л'][n])
        e += box(combo, 10, 32 + i * 50, 150, 21)
    return e

write('Source/Config/PanelCarLimit/CarLimitDefault.resx',
      limits('', [('label1', 'cbCarDayLimit', 0), ('label2', 'cbCarMonthLimit', 1)]) + items('cbCarDayLimit', LIMITS[:6])
      + items('cbCarMonthLimit', LIMITS[:6]) + panel(300, 120))
write('Source/Config/PanelCarLimit/CarAbsolutLimit.resx',
      limits('', [('labelCarLimitAbsolut', 'cbUserAbsolutLimit', 2)]) + items('cbUserAbsolutLimit', LIMITS[:6]) + panel(300, 70))
write('Source/Config/PanelUserLimit/UserLimitDefault.resx',
      limits('', [('labelDayLimit', 'cbUserDayLimit', 0), ('labelMonthLimit', 'cbUserMonthLimit', 1)]) + items('cbUserDayLimit', LIMITS[:6])
      + items('cbUserMonthLimit', LIMITS) + panel(300, 120))
write('Source/Config/PanelUserLimit/UserLimitAbsolut.resx',
      limits('', [('labelUserLimitAbsolut', 'cbUserAbsolutLimit', 2)]) + items('cbUserAbsolutLimit', LIMITS[:6]) + panel(300, 70))

# Limit page (users and cars): type of limit, end date, the chosen limit panel
def limit_page(rel):
    write(rel, dock('groupBoxGeneral', 'Fill') + text('groupBoxGeneral', 'Лимиты')
          + dock('tableLayoutPanel1', 'Fill') + [('tableLayoutPanel1.ColumnCount', 'int', '1'), ('tableLayoutPanel1.RowCount', 'int', '3')]
          + box('panelSelectLimit', 3, 3, 480, 56) + box('panel2', 3, 62, 480, 56) + box('PanelLoadTypeLimit', 3, 121, 480, 140)
          + box('labelSelectLimit', 7, 5, 250, 18) + text('labelSelectLimit', 'Тип лимита')
          + box('comboBoxSelectLimit', 7, 26, 200, 21) + items('comboBoxSelectLimit', ['Суточный и месячный', 'Абсолютный', UNLIM])
          + box('labelTimeActiv', 7, 5, 250, 18) + text('labelTimeActiv', 'Действует до')
          + box('dateTimePickerEndDate', 7, 26, 200, 20) + panel(500, 300))
limit_page('Config/UserLimitPanel.resx')
limit_page('Config/CarLimitPanel.resx')

# User general page: label left, field right, one row each
rows = [('label1', 'textBoxFullName', 'Полное имя'), ('label2', 'textBoxShortName', 'Краткое имя'), ('label3', 'cbUserType', 'Тип пользователя'),
        ('label9', 'cbOrg', 'Организация'), ('label4', 'cbUserAuthType', 'Авторизация'), ('label5', 'tbRFID', 'RFID карта'),
        ('label6', 'tbPassword', 'Пароль на контроллере'), ('label12', 'tbPasswordSoft', 'Пароль в программе'),
        ('label8', 'tbExternCode', 'Внешний код'), ('label10', 'tbContract', 'Договор'), ('label11', 'tbNote', 'Примечание')]
e = dock('groupBoxGeneral', 'Fill') + text('groupBoxGeneral', 'Общие')
for i, (label, field, t) in enumerate(rows):
    e += box(label, 10, 25 + i * 28, 150, 18) + text(label, t) + box(field, 165, 22 + i * 28, 220, 21)
e += box('btnReadRFID', 390, 21 + 5 * 28, 30, 23) + text('btnReadRFID', '...')
e += box('btnChangePassword', 390, 21 + 6 * 28, 30, 23) + text('btnChangePassword', '...')
e += box('btnChangePasswordSoft', 390, 21 + 7 * 28, 30, 23) + text('btnChangePasswordSoft', '...')
e += box('label7', 10, 25 + 11 * 28, 150, 18) + text('label7', 'Автоавторизация')
e += box('cbAuthAuto', 165, 23 + 11 * 28, 220, 20) + text('cbAuthAuto', 'Авторизация без карты')
e += box('checkBoxVisibleAllControllers', 165, 23 + 12 * 28, 250, 20) + text('checkBoxVisibleAllControllers', 'Видит все контроллеры')
e += items('cbUserAuthType', ['RFID карта', 'Пароль', 'RFID карта + пароль'])
e += items('cbUserType', ['Водитель', 'Оператор', 'Администратор', 'Старший оператор'])
write('Config/UserGeneralPanel.resx', e + panel(440, 400))
