using SolroNor.Config;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Вкладка "Кнопка Пуск/Стоп" (v2): та же страница, что ControllerButtonPanel (v1)
    /// </summary>
    public class ControlControllerButton : ControllerButtonPanel
    {
    }
}
