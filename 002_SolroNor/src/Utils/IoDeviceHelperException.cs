using System;

namespace SolroNor.Utils
{
    /// <summary>
    /// Ошибка порта ввода-вывода (IoDeviceHelper) при обмене с контроллером; чтение лимитов при ней повторяется.
    /// </summary>
    public class IoDeviceHelperException : Exception
    {
    }
}
