/*
 * Parses XML text into a message record holding an id, a title, a body, a repeat count and a
 * repeat interval. It reads the root's child elements "messageid", "messagetitle", "messagebody",
 * "timecount" and "timesec" in that fixed order. Reading stops at the first element that is
 * missing and returns the object filled up to that point. Any exception while parsing or
 * converting returns null instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Linq;
using System.Collections;
using System.Windows.Forms;

namespace SolroNor.Source.Config.MessageInfo
{
    // 7.9.0.04 - информация о новом сообщении
    /// <summary>
    /// Информация о новом сообщении
    /// Номер сообщения - значение id
    /// Заголовок сообщения - значение messagetitle
    /// Тело сообщения - значение messagebody
    /// Сколько раз выводить сообщение - значение timecount
    /// Количество секунд, чтобы повторить сообщение - значение timesec
    /// </summary>
    class FileXMLMessageInfo
    {
        /// <summary>
        /// Holds the text of the first "messageid" child of the root. It stays null if the root has
        /// no such child.
        /// </summary>
        public string ID { get; set; }

        public string MessageTitle { get; set; }

        public string MessageBody { get; set; }

        /// <summary>
        /// Stays 0 when reading stops before "timecount" is reached, so 0 can mean either "absent"
        /// or an explicit zero.
        /// </summary>
        public int TimeCount { get; set; }

        public int TimeSec { get; set; }

        // Прочитать информацию о сообщении из текста XML
        public static FileXMLMessageInfo ReadParamSiteFendevik(String text)
        {
            try
            {
                FileXMLMessageInfo messInfo = new FileXMLMessageInfo();

                var xml = XDocument.Parse(text);

                //Обработка данных
                IEnumerable<XElement> rEl = from el in xml.Root.Elements("messageid") select el;
                // When the first element is missing, the method still returns a non-null object
                // with every field at its default. Each later check works the same way. For
                // example, a document with messageid and messagetitle but no messagebody yields ID
                // and title set, body null and both counts 0.
                if (rEl.Count() == 0)
                {
                    return messInfo;
                }
                messInfo.ID = rEl.First().Value;

                rEl = from el in xml.Root.Elements("messagetitle") select el;
                if (rEl.Count() == 0)
                {
                    return messInfo;
                }
                messInfo.MessageTitle = rEl.First().Value;

                rEl = from el in xml.Root.Elements("messagebody") select el;
                if (rEl.Count() == 0)
                {
                    return messInfo;
                }
                messInfo.MessageBody = rEl.First().Value;

                rEl = from el in xml.Root.Elements("timecount") select el;
                if (rEl.Count() == 0)
                {
                    return messInfo;
                }
                // Convert.ToInt32 throws on text such as "abc". The catch then returns null, and
                // the fields already read are discarded.
                messInfo.TimeCount = Convert.ToInt32(rEl.First().Value);

                rEl = from el in xml.Root.Elements("timesec") select el;
                if (rEl.Count() == 0)
                {
                    return messInfo;
                }
                messInfo.TimeSec = Convert.ToInt32(rEl.First().Value);



                return messInfo;
                
            }
            catch
            {
                // Malformed XML or a failed number conversion ends up here. A null result
                // therefore means the text was unusable, while a non-null result may still be only
                // partly filled.
                return null;
            }
        }
    }
}
