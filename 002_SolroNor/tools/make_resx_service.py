#!/usr/bin/env python3
"""Writes the neutral .resx of the controller service forms (issue 12) from the keys their InitializeComponent reads:
a label next to the field it names, in rows (a label takes its text from the field beside it), buttons in a row below,
lists/grids under them; containers sized to what they hold. Texts short and Russian (TEXTS by control name)."""
import os, re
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
     'Dock': 'System.Windows.Forms.DockStyle, System.Windows.Forms', 'int': 'System.Int32, mscorlib'}
# field name (without its type prefix) -> label text
TEXTS = {
 # FormAboutController_v2
 'IP': 'IP адрес', 'IDInDatabase': 'ID в базе', 'VersionLoader': 'Версия загрузчика', 'Volt': 'Напряжение', 'BS': 'Тип БС',
 'DateTimeAssembly': 'Дата сборки', 'VersionStructConfig': 'Версия структуры', 'MaxCountJournalMessage': 'Записей журнала',
 'MaxCountUsers': 'Пользователей', 'MaxCountOrgs': 'Организаций', 'VersionProtocol': 'Версия протокола',
 'HardwareController': 'Аппаратная версия', 'VersionController': 'Версия ПО', 'IDController': 'ID контроллера',
 'FramTotalVolume': 'Объем FRAM', 'FramType': 'Тип FRAM', 'FlashTotalVolume': 'Объем Flash', 'FlashType': 'Тип Flash',
 'GSMVersionInsertion': 'Версия модема', 'GSMType': 'Тип модема', 'InterfacePanel': 'Панель', 'InterfacePanelHardware': 'Аппаратная версия',
 'InterfacePanelFirmware': 'Версия ПО панели', 'TypeModule': 'Тип модуля',
 'tabControl1': '', 'tabPage1': 'Общие', 'tabPage2': 'Память', 'tabPage3': 'Модули', 'groupBox1': 'Модем', 'groupBox2': 'Flash', 'groupBox3': 'FRAM',
 # FormCheckController
 'ModemK': 'K', 'ModemF': 'F', 'ModemA': 'A',
 # FormTest
 'button1': 'Отправить', 'checkBox1': 'Повтор',
 # FormPasswordHashController, install, GOST
 'buttonApply': 'Применить', 'checkBoxIsSee': 'Показать', 'btnSetHadrwareConfig': 'Записать', 'TypeController': 'Тип контроллера',
 'buttonWriteSettings': 'Записать метрологию', 'buttonChangePassword': 'Сменить пароль', 'buttonGetServiceCode': 'Сервисный код',
 'buttonResetPassword': 'Сбросить пароль', 'buttonClose': 'Закрыть', 'StatusController': 'Состояние', 'CountImpuls1L': 'Импульсов на литр',
 'AdjustingFactor': 'Коэффициент', 'FlowDirectionFuel': 'Направление потока', 'SpeedThreadFuel': 'Скорость, л/мин',
 'CurrentCountImpuls': 'Текущие импульсы', 'CountK': 'Счетчик K', 'SummatorIdRow': 'Запись сумматора', 'Summator': 'Сумматор',
 'StatusData': 'Данные',
 # filling
 'DozeFilling': 'Отпущено', 'DozeSet': 'Доза', 'FuelType': 'Топливо', 'Controller': 'Контроллер', 'btnStartStop': 'Пуск',
 'Doze': 'Доза, л', 'OutDoze': 'Отпущено, л', 'buttonDoze': 'Доза', 'buttonStart': 'Пуск', 'buttonStop': 'Стоп', 'labelState': 'Состояние',
 'labelInfo': '', 'DozeReal': 'Отпущено', 'labelPrice': 'Цена', 'Price': 'Цена', 'labelFuelType': 'Топливо',
 'Column1': 'Интерфейс', 'Column2': 'Приём', 'Column3': 'Передача',
}
FIELDS = ('TextBox', 'ComboBox', 'NumericUpDown', 'DateTimePicker', 'MaskedTextBox')
BIG = ('ListBox', 'DataGridView', 'RichTextBox', 'ListView', 'TabControl')
BOX = ('GroupBox', 'Panel', 'TabPage', 'TableLayoutPanel', 'FlowLayoutPanel')

def strip(name):
    return re.sub(r'^(textBox|tb|cb|comboBox|numericUpDown|combo|label)', '', name)

def text_of(name):
    if name in TEXTS: return TEXTS[name]
    return TEXTS.get(strip(name), '')

def gen(cs_files, rel, title, extra_strings=()):
    s = ''.join(open(os.path.join(src, f), encoding='utf-8-sig').read() for f in cs_files)
    types = {m.group(1): m.group(2) for m in re.finditer(r'(?:this\.)?(\w+)\s*=\s*new\s+(?:System\.Windows\.Forms\.)?(\w+)\(\)', s)}
    parent = {}
    for m in re.finditer(r'(?:this\.)?(\w+)\.Controls\.Add\((?:this\.)?(\w+)', s):
        parent[m.group(2)] = m.group(1)
    for m in re.finditer(r'(?<![\w.])Controls\.Add\((?:this\.)?(\w+)', s):
        parent.setdefault(m.group(1), 'this')
    keys = [m.group(1) for m in re.finditer(r'ApplyResources\([^,]+,\s*"([^"]+)"\)', s)]
    out = []
    def add(key, kind, value): out.append((key, kind, value))
    kids = {}
    for k in keys:
        if k != '$this': kids.setdefault(parent.get(k, 'this'), []).append(k)

    def layout(p):
        """Lays out the children of p; returns the size they need."""
        items = kids.get(p, [])
        fields = [k for k in items if types.get(k) in FIELDS]
        labels = [k for k in items if types.get(k) == 'Label']
        # a label takes the field next to it in the Designer's order
        pair = {}
        for l in labels:
            i = keys.index(l)
            for j in (i - 1, i + 1, i - 2, i + 2):
                if 0 <= j < len(keys) and keys[j] in fields and keys[j] not in pair.values():
                    pair[l] = keys[j]; break
            else:
                free = [f for f in fields if f not in pair.values()]
                if free: pair[l] = free[0]
        rows = [(l, pair[l]) for l in labels if l in pair] + [(l, None) for l in labels if l not in pair]
        rows += [(None, f) for f in fields if f not in pair.values()]
        rows += [(None, k) for k in items if types.get(k) in ('CheckBox', 'RadioButton')]
        y = 22 if types.get(p) == 'GroupBox' else 8
        w = 10
        per_col, col_w = 14, 420
        for i, (l, f) in enumerate(rows):
            x = 8 + (i // per_col) * col_w; yy = y + (i % per_col) * 28
            if l:
                add(l + '.Location', 'Point', '%d, %d' % (x, yy + 3)); add(l + '.Size', 'Size', '180, 18')
                add(l + '.Text', 'str', text_of(f) if f else text_of(l))
            if f:
                fx = x + (185 if l else 0)
                add(f + '.Location', 'Point', '%d, %d' % (fx, yy)); add(f + '.Size', 'Size', '%d, 21' % (220 if l else 380))
                if types.get(f) in ('CheckBox', 'RadioButton'): add(f + '.Text', 'str', text_of(f) or strip(f))
            w = max(w, x + 410)
        if rows: y += min(len(rows), per_col) * 28 + 6
        buttons = [k for k in items if types.get(k) == 'Button']
        for i, b in enumerate(buttons):
            add(b + '.Location', 'Point', '%d, %d' % (8 + i * 150, y)); add(b + '.Size', 'Size', '140, 25')
            add(b + '.Text', 'str', text_of(b) or 'OK')
        if buttons: y += 32; w = max(w, 8 + len(buttons) * 150)
        for k in items:
            t = types.get(k)
            if t in BIG or t in BOX:
                iw, ih = layout(k) if t in BOX or t == 'TabControl' else (0, 0)
                if t == 'TabControl':
                    pages = kids.get(k, [])
                    sizes = [layout(pg) for pg in pages]
                    iw = max([a for a, b in sizes] + [400]); ih = max([b for a, b in sizes] + [200]) + 30
                    for pg in pages:
                        add(pg + '.Text', 'str', text_of(pg) or pg)
                bw, bh = (max(iw + 10, 380), max(ih + 10, 120)) if (iw or ih) else (400, 150)
                add(k + '.Location', 'Point', '8, %d' % y); add(k + '.Size', 'Size', '%d, %d' % (bw, bh))
                if t == 'GroupBox': add(k + '.Text', 'str', text_of(k))
                y += bh + 8; w = max(w, bw + 16)
        return w, y

    if types.get(kids.get('this', [''])[0]) == 'TableLayoutPanel' and len(kids.get('this', [])) == 1:
        tl = kids['this'][0]
        add(tl + '.Dock', 'Dock', 'Fill'); add(tl + '.ColumnCount', 'int', str(len(kids.get(tl, []))))
        add(tl + '.RowCount', 'int', '1')
        for k in kids.get(tl, []):
            add(k + '.Size', 'Size', '120, 23')
            if types.get(k) in ('Button', 'Label'): add(k + '.Text', 'str', text_of(k))
        add('$this.Size', 'Size', '%d, 30' % (125 * len(kids.get(tl, []))))
    else:
        w, h = layout('this')
        for k in keys:
            if types.get(k) == 'DataGridViewTextBoxColumn': add(k + '.HeaderText', 'str', text_of(k))
        if '$this' in keys:
            add('$this.ClientSize', 'Size', '%d, %d' % (max(w, 300), h + 8)); add('$this.Text', 'str', title)
    seen = set(); body = [HEAD]
    for key, kind, value in [(k, 'str', v) for k, v in extra_strings] + out:
        if key in seen: continue
        seen.add(key)
        if kind == 'str': body.append('  <data name="%s" xml:space="preserve"><value>%s</value></data>\n' % (escape(key), escape(value)))
        else: body.append('  <data name="%s" type="%s"><value>%s</value></data>\n' % (escape(key), T[kind], escape(value)))
    body.append('</root>\n')
    open(os.path.join(src, rel), 'w', encoding='utf-8').write(''.join(body))
    print(rel, len(seen))

F = 'Source/Utils2/Forms/'
gen([F + 'FormAboutController_v2.Designer.cs'], F + 'FormAboutController_v2.resx', 'Информация о контроллере')
gen([F + 'FormCheckController.Designer.cs'], F + 'FormCheckController.resx', 'Проверка внешних цепей',
    [('checkBoxInp%d.Text' % i, 'Вход %d' % i) for i in range(1, 8)] + [('checkBoxOut%d.Text' % i, 'Выход %d' % i) for i in range(1, 6)])
gen([F + 'FormTest.cs'], F + 'FormTest.resx', 'Тест команды',
    [('label1.Text', 'Команда (hex)'), ('label2.Text', 'Подкоманда (hex)'), ('label3.Text', 'Ответ'), ('label4.Text', 'Длина ответа'),
     ('checkBox1.Text', 'Выход после команды'), ('button1.Text', 'Отправить')])
gen([F + 'FormQualityInterface.cs'], F + 'FormQualityInterface.resx', 'Качество связи')
gen([F + 'FormPasswordHashController.cs'], F + 'FormPasswordHashController.resx', 'Пароль контроллера', [('label1.Text', 'Пароль (5-20 символов)')])
gen([F + 'FormInstallSettingsController_v2.cs'], F + 'FormInstallSettingsController_v2.resx', 'Установка конфигурации',
    [('label2.Text', 'Тип контроллера')] + [('cbTypeController.Items' + ('' if i == 0 else str(i)), v)
     for i, v in enumerate(['Механическая ТРК', 'Smart ТРК', 'Smart ТРК 485', 'Gilbarco', 'Tokheim'])])
gen([F + 'DigitalFendevikGost.Designer.cs'], F + 'DigitalFendevikGost.resx', 'Цифровой контроллер ГОСТ')
gen([F + 'DigitalFendevikWriteMetrology.Designer.cs'], F + 'DigitalFendevikWriteMetrology.resx', 'Запись метрологии')
gen([F + 'GetServiceCodeDigitalFendevik.cs'], F + 'GetServiceCodeDigitalFendevik.resx', 'Сервисный код', [('label1.Text', 'Сервисный код')])
gen(['Source/Config/FillingComputer/ControlFillingControllerOne.Designer.cs'], 'Source/Config/FillingComputer/ControlFillingControllerOne.resx', '')
gen(['Source/FormFill.cs'], 'Source/FormFill.resx', 'Отпуск топлива', [('label1.Text', 'Доза, л'), ('label2.Text', 'Отпущено, л')])
