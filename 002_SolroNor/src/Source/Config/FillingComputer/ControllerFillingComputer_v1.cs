/*
 * Holds the state of one fuel controller in a filling computer. Its fixed identity (index,
 * controller, fuel type and dispenser type) is set once in the constructor. Alongside it sit dose
 * limits, the requested and filled doses, enable flags and status text, which callers read and
 * write. Properties only get and set their fields, so any order or consistency between the flags
 * is left to the code that uses the class.
 */
using System;
using SolroNor.Data;

namespace SolroNor.Source.Config.FillingComputer
{
    public class ControllerFillingComputer_v1
    {
        private int _index;
        private DbController _controller;
        private DbFuelsType _fuelType;
        private int _typeFuelDispencer;

        /// <summary>
        /// The dose limits are stored as given, and nothing checks that dozeMin is not above
        /// dozeMax.
        /// </summary>
        public ControllerFillingComputer_v1(int index, DbController controller, DbFuelsType fuelType, int dozeMax,
            int dozeMin, int TypeFuelDispencer)
        {
            _index = index;
            _controller = controller;
            _fuelType = fuelType;
            DozeMax = dozeMax;
            DozeMin = dozeMin;
            _typeFuelDispencer = TypeFuelDispencer;
        }

        /// <summary>
        /// Index, Controller, FuelType and TypeFuelDispencer have getters only, so they keep their
        /// constructed values for the object's lifetime.
        /// </summary>
        public int TypeFuelDispencer
        {
            get { return _typeFuelDispencer; }
        }


        public string StatusText
        {
            get { return _statusTXT; }
            set { _statusTXT = value; }
        }

        public bool IsStart
        {
            get { return _isStart; }
            set { _isStart = value; }
        }

        public int Index
        {
            get { return _index; }
        }

        public DbController Controller
        {
            get { return _controller; }
        }

        public DbFuelsType FuelType
        {
            get { return _fuelType; }
        }

        /// <summary>
        /// The RealDoze and Fill flags are independent booleans, so setting one neither sets nor
        /// clears another.
        /// </summary>
        public bool RealDozeSet
        {
            get => _realDozeSet;
            set => _realDozeSet = value;
        }

        public bool RealDozeStart
        {
            get => _realDozeSetStart;
            set => _realDozeSetStart = value;
        }

        public bool RealDozeStop
        {
            get => _realDozeSetStop;
            set => _realDozeSetStop = value;
        }

        public bool FillPump
        {
            get => _fillPump;
            set => _fillPump = value;
        }

        public bool FillPumpStart
        {
            get => _fillPumpStart;
            set => _fillPumpStart = value;
        }

        public bool FillComplete
        {
            get => _fillComplete;
            set => _fillComplete = value;
        }

        public bool FillValid
        {
            get => _fillValid;
            set => _fillValid = value;
        }


        /// <summary>
        /// The setter stores any value without checking it against DozeMin or DozeMax.
        /// </summary>
        public int DozeSet
        {
            get { return _dozeSet; }
            set { _dozeSet = value; }
        }

        public double DozeFilling
        {
            get { return _dozeFilling; }
            set { _dozeFilling = value; }
        }

        public bool EnabledDozeSet
        {
            get { return _enabledDozeSet; }
            set { _enabledDozeSet = value; }
        }

        public bool EnabledFillingStart
        {
            get { return _enabledFillingStart; }
            set { _enabledFillingStart = value; }
        }

        public bool EnabledFillingStop
        {
            get { return _enabledFillingStop; }
            set { _enabledFillingStop = value; }
        }

        public bool IfPressDozeStart
        {
            get { return _ifPressDozeStart; }
            set { _ifPressDozeStart = value; }
        }

        public bool IfPressStopFill
        {
            get { return _ifPressStopFill; }
            set { _ifPressStopFill = value; }
        }

        public bool IsOnPump
        {
            get => _isOnPump;
            set => _isOnPump = value;
        }

        public int DozeMax
        {
            get => _dozeMax;
            set => _dozeMax = value;
        }

        public int DozeMin
        {
            get => _dozeMin;
            set => _dozeMin = value;
        }


        /// <summary>
        /// Field initializers run before the constructor body, so these defaults apply to every new
        /// instance even though they are declared below the properties. DozeSet starts at -1 rather
        /// than 0.
        /// </summary>
        private int _dozeSet = -1;
        private bool _realDozeSet;
        private bool _realDozeSetStart;
        private bool _realDozeSetStop;

        private bool _fillPump;
        private bool _fillPumpStart;
        private bool _fillComplete;
        private bool _fillValid;


        /// <summary>
        /// Unlike the integer DozeSet, DozeFilling is a double, and it also starts at -1 until a
        /// value is assigned.
        /// </summary>
        private double _dozeFilling = -1;


        /// <summary>
        /// A new instance allows dose setting but has filling start and stop disabled, and these
        /// flags change only when a caller sets them.
        /// </summary>
        private bool _enabledDozeSet = true;
        private bool _enabledFillingStart;
        private bool _enabledFillingStop;

        private bool _ifPressDozeStart;
        private bool _ifPressStopFill;

        private bool _isOnPump;


        private int _dozeMax;
        private int _dozeMin;

        /// <summary>
        /// Starts empty rather than null, so StatusText returns a string even before any status is
        /// assigned.
        /// </summary>
        private string _statusTXT = "";

        /// <summary>
        /// A new instance begins with IsStart true, while every fill, dose and press flag begins
        /// false.
        /// </summary>
        private bool _isStart = true;
    }
}
