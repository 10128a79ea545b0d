/*
 * Holds a minimum and a maximum float for each of eight measured quantities and moves them between
 * two forms: the decimal Up and Low columns of a DbController row, and a fixed 64-byte buffer.
 * SetToDataBase and SetFromDataBase convert float to decimal and back, so a value can lose digits
 * on each trip. GetBytes(struct) and FromBytes pack and unpack the buffer through the GetBytes
 * slice and SetBytes helpers, which are plain byte copies with no bounds checks of their own. The
 * two buffer methods share one offset table and must be changed together.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace Fendevik.Reports.FendevikDB
{
    /// <summary>
    /// A value type: assigning or passing it copies all sixteen limits, so setting a property on a
    /// copy leaves the original unchanged.
    /// </summary>
    public struct ControllerCriticalLevel
    {
        /// <summary>
        /// Writes each Max into the matching Up column and each Min into Low, and leaves the row's
        /// Use flags untouched. Convert.ToDecimal keeps about seven significant digits of a float.
        /// A NaN or infinite limit throws OverflowException, and any columns before it have already
        /// been written.
        /// </summary>
        public void SetToDataBase(DbController controller)
        {
            controller.LevelUp = Convert.ToDecimal(LevelMax);
            controller.LevelLow = Convert.ToDecimal(LevelMin);

            controller.TemperatureUp = Convert.ToDecimal(TemperatureMax);
            controller.TemperatureLow = Convert.ToDecimal(TemperatureMin);

            controller.AllVolumeUp = Convert.ToDecimal(AllVolumeMax);
            controller.AllVolumeLow = Convert.ToDecimal(AllVolumeMin);

            controller.FillUp = Convert.ToDecimal(FillMax);
            controller.FillLow = Convert.ToDecimal(FillMin);

            controller.MassUp = Convert.ToDecimal(MassMax);
            controller.MassLow = Convert.ToDecimal(MassMin);

            controller.DensityUp = Convert.ToDecimal(DensityMax);
            controller.DensityLow = Convert.ToDecimal(DensityMin);

            controller.FuelVolumeUp = Convert.ToDecimal(FuelVolumeMax);
            controller.FuelVolumeLow = Convert.ToDecimal(FuelVolumeMin);

            controller.LevelWaterUp = Convert.ToDecimal(LevelWaterMax);
            controller.LevelWaterLow = Convert.ToDecimal(LevelWaterMin);
        }
        /// <summary>
        /// Reads Low into Min and Up into Max. Narrowing a decimal to float rounds it, so a column
        /// of 1234.5678 comes back as the nearest float and may not equal the stored value when it
        /// is written back.
        /// </summary>
        public void SetFromDataBase(DbController config)
        {
            LevelMin = Convert.ToSingle(config.LevelLow);
            LevelMax = Convert.ToSingle(config.LevelUp);

            TemperatureMin = Convert.ToSingle(config.TemperatureLow);
            TemperatureMax = Convert.ToSingle(config.TemperatureUp);
                                    
            AllVolumeMin = Convert.ToSingle(config.AllVolumeLow);
            AllVolumeMax = Convert.ToSingle(config.AllVolumeUp);
                                    
            FillMin = Convert.ToSingle(config.FillLow);
            FillMax = Convert.ToSingle(config.FillUp);
                                    
            MassMin = Convert.ToSingle(config.MassLow);
            MassMax = Convert.ToSingle(config.MassUp);
                                    
            DensityMin = Convert.ToSingle(config.DensityLow);
            DensityMax = Convert.ToSingle(config.DensityUp);
                                    
            FuelVolumeMin = Convert.ToSingle(config.FuelVolumeLow);
            FuelVolumeMax = Convert.ToSingle(config.FuelVolumeUp);
                                    
            LevelWaterMin = Convert.ToSingle(config.LevelWaterLow);
            LevelWaterMax = Convert.ToSingle(config.LevelWaterUp);
        }

        /// <summary>
        /// Marshal.SizeOf gives 64 bytes for the sixteen 4-byte float fields. All minimums come
        /// first, at offsets 0 through 28, and the maximums follow in the same quantity order at 32
        /// through 60. For example, LevelMax occupies bytes 32 to 35. BitConverter uses the host's
        /// byte order.
        /// </summary>
        public static byte[] GetBytes(ControllerCriticalLevel str)
        {
            byte[] arr = new byte[Marshal.SizeOf(str)];
            SetBytes(ref arr, 0, 4, BitConverter.GetBytes(str.LevelMin));
            SetBytes(ref arr, 4, 4, BitConverter.GetBytes(str.TemperatureMin));
            SetBytes(ref arr, 8, 4, BitConverter.GetBytes(str.AllVolumeMin));
            SetBytes(ref arr, 12, 4, BitConverter.GetBytes(str.FillMin));
            SetBytes(ref arr, 16, 4, BitConverter.GetBytes(str.MassMin));
            SetBytes(ref arr, 20, 4, BitConverter.GetBytes(str.DensityMin));
            SetBytes(ref arr, 24, 4, BitConverter.GetBytes(str.FuelVolumeMin));
            SetBytes(ref arr, 28, 4, BitConverter.GetBytes(str.LevelWaterMin));

            SetBytes(ref arr, 32, 4, BitConverter.GetBytes(str.LevelMax));
            SetBytes(ref arr, 36, 4, BitConverter.GetBytes(str.TemperatureMax));
            SetBytes(ref arr, 40, 4, BitConverter.GetBytes(str.AllVolumeMax));
            SetBytes(ref arr, 44, 4, BitConverter.GetBytes(str.FillMax));
            SetBytes(ref arr, 48, 4, BitConverter.GetBytes(str.MassMax));
            SetBytes(ref arr, 52, 4, BitConverter.GetBytes(str.DensityMax));
            SetBytes(ref arr, 56, 4, BitConverter.GetBytes(str.FuelVolumeMax));
            SetBytes(ref arr, 60, 4, BitConverter.GetBytes(str.LevelWaterMax));
            return arr;
        }
        /// <summary>
        /// Reads sixteen floats at the same offsets that GetBytes(struct) writes. The array needs
        /// at least 64 bytes, or the slice copy throws IndexOutOfRangeException. Bytes after 64 are
        /// ignored. On the same host, a round trip restores every value bit for bit.
        /// </summary>
        public static ControllerCriticalLevel FromBytes(byte[] arr)
        {
            ControllerCriticalLevel str = new ControllerCriticalLevel();
            // Each read copies four bytes into a new array and decodes it at index 0, so the
            // offset appears only in the slice call.
            str.LevelMin = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 0, 4), 0);
            str.TemperatureMin = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 4, 4), 0);
            str.AllVolumeMin = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 8, 4), 0);
            str.FillMin = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 12, 4), 0);
            str.MassMin = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 16, 4), 0);
            str.DensityMin = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 20, 4), 0);
            str.FuelVolumeMin = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 24, 4), 0);
            str.LevelWaterMin = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 28, 4), 0);

            str.LevelMax = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 32, 4), 0);
            str.TemperatureMax = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 36, 4), 0);
            str.AllVolumeMax = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 40, 4), 0);
            str.FillMax = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 44, 4), 0);
            str.MassMax = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 48, 4), 0);
            str.DensityMax = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 52, 4), 0);
            str.FuelVolumeMax = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 56, 4), 0);
            str.LevelWaterMax = BitConverter.ToSingle(ControllerCriticalLevel.GetBytes(arr, 60, 4), 0);

            return str;
        }

        /// <summary>
        /// Returns a new array holding array[start] through array[start + len - 1]. With start 8
        /// and len 4 it copies bytes 8, 9, 10 and 11. A len of 0 gives an empty array, and a range
        /// past the end throws IndexOutOfRangeException.
        /// </summary>
        public static byte[] GetBytes(byte[] array, int start, int len)
        {
            byte[] tmp = new byte[len];
            int j = 0;
            for (int i = start; i < start + len; i++)
            {
                tmp[j] = array[i];
                j++;
            }

            return tmp;
        }
        /// <summary>
        /// Overwrites len bytes of arr in place, starting at start, with the first len bytes of
        /// arr2. If either array is too short, IndexOutOfRangeException is thrown after the earlier
        /// bytes have already been written.
        /// </summary>
        public static void SetBytes(ref byte[] arr, int start, int len, byte[] arr2)
        {
            int j = 0;
            for (int i = start; i < start + len; i++)
            {
                arr[i] = arr2[j];
                j++;
            }
        }

        /// <summary>
        /// Nothing checks that a Min lies below its Max.
        /// </summary>
        public float LevelMin { get; set; }
        public float TemperatureMin { get; set; }
        public float AllVolumeMin { get; set; }
        public float FillMin { get; set; }
        public float MassMin { get; set; }
        public float DensityMin { get; set; }
        public float FuelVolumeMin { get; set; }
        public float LevelWaterMin { get; set; }

        public float LevelMax { get; set; }
        public float TemperatureMax { get; set; }
        public float AllVolumeMax { get; set; }
        public float FillMax { get; set; }
        public float MassMax { get; set; }
        public float DensityMax { get; set; }
        public float FuelVolumeMax { get; set; }
        public float LevelWaterMax { get; set; }
    }
}
