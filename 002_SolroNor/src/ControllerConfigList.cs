using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NLog;

namespace SolroNor
{
    /// <summary>
    /// Контроллер в списке автоопроса: Id в базе и разрешен ли его автоматический опрос.
    /// </summary>
    public class ControllerConfig
    {
        public long Id;
        public bool Run;
    }

    /// <summary>
    /// Список контроллеров для автоопроса из controllers_config.xml рядом с программой
    /// (&lt;controllers&gt;&lt;controller id="1" run="1"/&gt;...&lt;/controllers&gt;). Нет файла - списка нет и опрашиваются все.
    /// </summary>
    public static class ControllerConfigList
    {
        public const string XmlConfigName = "controllers_config.xml";
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private static readonly Lazy<List<ControllerConfig>> _controllers = new Lazy<List<ControllerConfig>>(Read);

        public static bool ConfigExist => _controllers.Value != null;

        public static List<ControllerConfig> Controllers => _controllers.Value;

        private static List<ControllerConfig> Read()
        {
            if (!File.Exists(XmlConfigName))
                return null;
            try
            {
                return XDocument.Load(XmlConfigName).Root.Elements("controller")
                    .Select(c => new ControllerConfig { Id = (long)c.Attribute("id"), Run = (int?)c.Attribute("run") != 0 })
                    .ToList();
            }
            catch (Exception ex)
            {
                // Испорченный список не останавливает опрос: опрашиваются все контроллеры.
                _logger.Error(ex, "Список контроллеров автоопроса {0} не прочитан", XmlConfigName);
                return null;
            }
        }
    }
}
