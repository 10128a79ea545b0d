using System;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Данные телеметрии цифрового контроллера ГОСТ (окно DigitalFendevikGost); все поля 0 - нет данных.
    /// </summary>
    public class DataDigitFendevik
    {
        /// <summary>Поправочный коэффициент, x10000</summary>
        public UInt16 AdjustingFactor;
        /// <summary>Импульсов на литр</summary>
        public UInt16 CountImpulses1L;
        public UInt32 CountK;
        public UInt32 CurrentCountImpulses;
        /// <summary>Направление потока: 0, 1</summary>
        public Byte DirectionFuel;
        /// <summary>Скорость потока, импульсов в секунду</summary>
        public UInt32 SpeedFuel;
        /// <summary>Состояние контроллера: 1..8, 255</summary>
        public Byte StatusController;
        /// <summary>0 - данные считаны, 1 - не считаны</summary>
        public Byte StatusData;
        /// <summary>Сумматор, сотые литра</summary>
        public UInt32 Summator;
        public UInt32 Summator_Id_Row;
    }

    /// <summary>
    /// Ответ на авторизацию, смену и сброс пароля: Status 0 - выполнено, 1, 2 - отказ; Counter - счетчик попыток.
    /// </summary>
    public class AuthorizationDigitalFendevik
    {
        public Byte Status;
        public UInt16 Counter;
    }
}
