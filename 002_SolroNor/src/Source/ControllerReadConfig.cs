/*
 * Holds four flags that choose which parts of a controller are read and whether limits are
 * enabled; it carries no logic of its own.
 */
namespace SolroNor.Source
{
    public class ControllerReadConfig
    {

        public bool ReadLogger;
        public bool ReadLimits;
        public bool ReadCalibrationTable;
        public bool EnableLimits;

        public ControllerReadConfig()
        {
            ReadLogger = false;
            ReadLimits = false;
            EnableLimits = false;
            ReadCalibrationTable = false;
        }

        /// <summary>
        /// With either argument, logger reading and limit enabling are on, and limit and
        /// calibration-table reading are off.
        /// </summary>
        public ControllerReadConfig(bool readAll)
        {
            if (readAll)
            {
                ReadLogger = true;
                ReadLimits = false;
                EnableLimits = true;
                ReadCalibrationTable = false;
            }
            else
            {
                ReadLogger = true;
                ReadLimits = false;
                EnableLimits = true;
                ReadCalibrationTable = false;
            }
        }

    }
}
