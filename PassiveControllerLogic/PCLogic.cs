/*
 * Turns the readings of a three-phase controller, reached through a PCData object, into scaled
 * values, text and fault code lists, and drives its parameter commands. fetchDataset pulls twelve
 * waveforms and twelve spectra, divides each value by ten and fills the public lists. When
 * doLocalFFT is on, it recomputes the spectra here from those waveforms. The formatting and
 * scaling helpers use the numeric value of a DataCategory as their divisor. SaveParameters and
 * UnlockParameterAccess queue commands into data.ParamTable and poll that table until the value
 * reads back, giving up after a timeout.
 */
using PassiveControllerData;
using PassiveControllerEntites;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;

namespace PassiveControllerLogic
{
    public class PCLogic
    {
        /// <summary>
        /// Source of every reading and of the parameter table; all public methods here go through
        /// it.
        /// </summary>
        private PCData data;
        /// <summary>
        /// Raw waveform and spectrum values are divided by these, so a raw 1205 becomes 120.5.
        /// </summary>
        private const int vScale = 10;
        private const int iScale = 10;
        private const int sScale = 10;
        public WaveformTypes activeWaveform;
        public List<double> Time;
        private bool _doLocalFFT;
        /// <summary>
        /// Setting this also sets data.fetchSpectrums to the opposite value, so spectra come either
        /// from the device or from doFFT. The setter therefore needs data to be assigned before it
        /// runs.
        /// </summary>
        public bool doLocalFFT
        {
            set
            {
                _doLocalFFT = value;
                data.fetchSpectrums = !value;
            }
            get
            {
                return _doLocalFFT;
            }
        }
        /// <summary>
        /// Taken as the number of samples in one cycle. doFFT analyses only the first 128 samples,
        /// and fetchDataset spaces Time as if 128 samples span one 60 Hz cycle.
        /// </summary>
        public readonly double PointsPerCycle = 128;
        /// <summary>
        /// Scaled waveform samples, refilled by fetchDataset. The A, B and C voltage lists hold the
        /// AB, BC and CA readings, while the current lists hold per-phase readings.
        /// </summary>
        public List<double> PHALineCurrent,
            PHBLineCurrent,
            PHCLineCurrent,
            PHALineVoltage,
            PHBLineVoltage,
            PHCLineVoltage,
            PHALoadCurrent,
            PHBLoadCurrent,
            PHCLoadCurrent,
            PHALoadVoltage,
            PHBLoadVoltage,
            PHCLoadVoltage;
        //FFT
        public List<double> VLineAFFT, VLineBFFT, VLineCFFT,
                                        ILineAFFT, ILineBFFT, ILineCFFT,
                                        VLoadAFFT, VLoadBFFT, VLoadCFFT,
                                        ILoadAFFT, ILoadBFFT, ILoadCFFT;
        /// <summary>
        /// Hex digits indexed by a 0–15 remainder in IntToHex.
        /// </summary>
        private readonly string intToHexTable = "0123456789ABCDEF";
        public PCLogic(PCData data)
        {
            this.data = data;
            // Runs after data is assigned because the setter writes data.fetchSpectrums.
            doLocalFFT = true;
            activeWaveform = WaveformTypes.LineVoltage;
            Time = new List<double>();
            PHALineCurrent = new List<double>();
            PHBLineCurrent = new List<double>();
            PHCLineCurrent = new List<double>();
            PHALineVoltage = new List<double>();
            PHBLineVoltage = new List<double>();
            PHCLineVoltage = new List<double>();
            PHALoadCurrent = new List<double>();
            PHBLoadCurrent = new List<double>();
            PHCLoadCurrent = new List<double>();
            PHALoadVoltage = new List<double>();
            PHBLoadVoltage = new List<double>();
            PHCLoadVoltage = new List<double>();
            //FFT
            VLineAFFT = new List<double>(); VLineBFFT = new List<double>(); VLineCFFT = new List<double>();
            ILineAFFT = new List<double>(); ILineBFFT = new List<double>(); ILineCFFT = new List<double>();
            VLoadAFFT = new List<double>(); VLoadBFFT = new List<double>(); VLoadCFFT = new List<double>();
            ILoadAFFT = new List<double>(); ILoadBFFT = new List<double>(); ILoadCFFT = new List<double>();
        }

        public bool StartupCheck()
        {
            return data.StartupCheck();
        }

        /// <summary>
        /// Finds the magnitudes of harmonics 1 to 50 in the first 128 samples by summing cosine and
        /// sine products directly, divides each by 128, then rescales all of them so the
        /// fundamental reads 100. For example, a sine of amplitude 10 completing one cycle in 128
        /// samples gives 10·64/128 = 5 for the fundamental and near 0 elsewhere; after rescaling,
        /// entry 0 is 100 and the rest are near 0 percent. With fewer than 128 samples it returns
        /// false before clearing spectrumResult.
        /// </summary>
        private bool doFFT(List<double> signal, List<double> spectrumResult)
        {
            if (signal.Count < PointsPerCycle)
                return false;
            spectrumResult.Clear();
            int bins = (int)PointsPerCycle;
            int NumPnts = bins;
            double[] cosSum = new double[bins];
            double[] sinSum = new double[bins];
            double factor = (2 * Math.PI) / bins;
            double fundamental;

            // i is the harmonic number, and entry i−1 of spectrumResult holds harmonic i, so index
            // 0 is the fundamental.
            for (int i = 1; i <= 50; i++)
            {
                double argument = i * factor;
                for (int t = 0; t < bins; t++)
                {
                    cosSum[i] = cosSum[i] + signal[t] * Math.Cos(argument * t);
                    sinSum[i] = sinSum[i] + signal[t] * Math.Sin(argument * t);
                }
                spectrumResult.Add(Math.Sqrt(cosSum[i] * cosSum[i] + sinSum[i] * sinSum[i]) / NumPnts);
            }
            fundamental = spectrumResult[0];
            // Below this threshold, dividing by the fundamental would blow up, so the raw
            // magnitudes stay in the list and false is returned.
            if (fundamental < 0.000001)
                return false;
            for (int i = 0; i < spectrumResult.Count(); i++)
                spectrumResult[i] = spectrumResult[i] / fundamental * 100;

            return true;
        }

        /// <summary>
        /// Each call creates new list objects instead of clearing the old ones, so a caller still
        /// holding an earlier list keeps the previous dataset. Spectrum lists are recreated only
        /// when spectra come from the device; in local mode doFFT clears and refills them. Always
        /// returns true.
        /// </summary>
        public bool fetchDataset()
        {
            Time = new List<double>();
            PHALineVoltage = new List<double>();
            PHBLineVoltage = new List<double>();
            PHCLineVoltage = new List<double>();
            PHALineCurrent = new List<double>();
            PHBLineCurrent = new List<double>();
            PHCLineCurrent = new List<double>();
            PHALoadVoltage = new List<double>();
            PHBLoadVoltage = new List<double>();
            PHCLoadVoltage = new List<double>();
            PHALoadCurrent = new List<double>();
            PHBLoadCurrent = new List<double>();
            PHCLoadCurrent = new List<double>();

            if (!doLocalFFT)
            {
                VLineAFFT = new List<double>(); VLineBFFT = new List<double>(); VLineCFFT = new List<double>();
                ILineAFFT = new List<double>(); ILineBFFT = new List<double>(); ILineCFFT = new List<double>();
                VLoadAFFT = new List<double>(); VLoadBFFT = new List<double>(); VLoadCFFT = new List<double>();
                ILoadAFFT = new List<double>(); ILoadBFFT = new List<double>(); ILoadCFFT = new List<double>();
            }

            List<double> temp;
            // Time is built only from the AB line voltage sample count. Each step is 1000/(60·128)
            // ≈ 0.1302 ms, so the first sample sits at 0.1302 ms and the 128th at about 16.667 ms.
            double itimeInc = 1;
            temp = data.fetchVLineABWaveform();
            double time = 0;
            for (int i = 0; i < temp.Count; i++)
            {
                PHALineVoltage.Add(temp[i] / vScale);
                time += itimeInc / (60 * PointsPerCycle) * 1000;
                Time.Add(time);
            }

            data.SetActiveWaveform(activeWaveform);

            temp = data.fetchVLineBCWaveform();
            for (int i = 0; i < temp.Count; i++)
            {
                PHBLineVoltage.Add(temp[i] / vScale);
            }

            temp = data.fetchVLineCAWaveform();
            for (int i = 0; i < temp.Count; i++)
            {
                PHCLineVoltage.Add(temp[i] / vScale);
            }

            temp = data.fetchILineAWaveform();
            for (int i = 0; i < temp.Count; i++)
            {
                PHALineCurrent.Add(temp[i] / iScale);
            }

            temp = data.fetchILineBWaveform();
            for (int i = 0; i < temp.Count; i++)
            {
                PHBLineCurrent.Add(temp[i] / iScale);
            }

            temp = data.fetchILineCWaveform();
            for (int i = 0; i < temp.Count; i++)
            {
                PHCLineCurrent.Add(temp[i] / iScale);
            }

            temp = data.fetchVLoadABWaveform();
            for (int i = 0; i < temp.Count; i++)
            {
                PHALoadVoltage.Add(temp[i] / iScale);
            }

            temp = data.fetchVLoadBCWaveform();
            for (int i = 0; i < temp.Count; i++)
            {
                PHBLoadVoltage.Add(temp[i] / iScale);
            }

            temp = data.fetchVLoadCAWaveform();
            for (int i = 0; i < temp.Count; i++)
            {
                PHCLoadVoltage.Add(temp[i] / iScale);
            }

            temp = data.fetchILoadAWaveform();
            for (int i = 0; i < temp.Count; i++)
            {
                PHALoadCurrent.Add(temp[i] / iScale);
            }

            temp = data.fetchILoadBWaveform();
            for (int i = 0; i < temp.Count; i++)
            {
                PHBLoadCurrent.Add(temp[i] / iScale);
            }

            temp = data.fetchILoadCWaveform();
            for (int i = 0; i < temp.Count; i++)
            {
                PHCLoadCurrent.Add(temp[i] / iScale);
            }

            // Spectrum values are divided by sScale. In local mode these appends are followed by
            // doFFT, which clears each list before filling it.
            temp = data.fetchVLineABSpectrum();
            for (int i = 0; i < temp.Count; i++)
            {
                VLineAFFT.Add(temp[i] / sScale);
            }

            temp = data.fetchVLineBCSpectrum();
            for (int i = 0; i < temp.Count; i++)
            {
                VLineBFFT.Add(temp[i] / sScale);
            }

            temp = data.fetchVLineCASpectrum();
            for (int i = 0; i < temp.Count; i++)
            {
                VLineCFFT.Add(temp[i] / sScale);
            }

            temp = data.fetchILineASpectrum();
            for (int i = 0; i < temp.Count; i++)
            {
                ILineAFFT.Add(temp[i] / sScale);
            }

            temp = data.fetchILineBSpectrum();
            for (int i = 0; i < temp.Count; i++)
            {
                ILineBFFT.Add(temp[i] / sScale);
            }

            temp = data.fetchILineCSpectrum();
            for (int i = 0; i < temp.Count; i++)
            {
                ILineCFFT.Add(temp[i] / sScale);
            }

            temp = data.fetchVLoadABSpectrum();
            for (int i = 0; i < temp.Count; i++)
            {
                VLoadAFFT.Add(temp[i] / sScale);
            }

            temp = data.fetchVLoadBCSpectrum();
            for (int i = 0; i < temp.Count; i++)
            {
                VLoadBFFT.Add(temp[i] / sScale);
            }

            temp = data.fetchVLoadCASpectrum();
            for (int i = 0; i < temp.Count; i++)
            {
                VLoadCFFT.Add(temp[i] / sScale);
            }

            temp = data.fetchILoadASpectrum();
            for (int i = 0; i < temp.Count; i++)
            {
                ILoadAFFT.Add(temp[i] / sScale);
            }

            temp = data.fetchILoadBSpectrum();
            for (int i = 0; i < temp.Count; i++)
            {
                ILoadBFFT.Add(temp[i] / sScale);
            }

            temp = data.fetchILoadCSpectrum();
            for (int i = 0; i < temp.Count; i++)
            {
                ILoadCFFT.Add(temp[i] / sScale);
            }

            // Each spectrum becomes its harmonics as percent of the fundamental. A channel with
            // fewer than 128 samples keeps whatever its list already held, including anything
            // appended above.
            if (doLocalFFT)
            {
                doFFT(PHALineVoltage, VLineAFFT);
                doFFT(PHBLineVoltage, VLineBFFT);
                doFFT(PHCLineVoltage, VLineCFFT);
                doFFT(PHALineCurrent, ILineAFFT);
                doFFT(PHBLineCurrent, ILineBFFT);
                doFFT(PHCLineCurrent, ILineCFFT);
                doFFT(PHALoadVoltage, VLoadAFFT);
                doFFT(PHBLoadVoltage, VLoadBFFT);
                doFFT(PHCLoadVoltage, VLoadCFFT);
                doFFT(PHALoadCurrent, ILoadAFFT);
                doFFT(PHBLoadCurrent, ILoadBFFT);
                doFFT(PHCLoadCurrent, ILoadCFFT);
            }
            return true;
        }

        /// <summary>
        /// The category's numeric value acts as both divisor and precision: the format uses
        /// floor(log10(category)) decimals. A category worth 100 gives "F2", so a raw 1234 prints
        /// as "12.34". Any exception is written to the console and an empty string is returned.
        /// </summary>
        public string getFormattedValue(double value, DataCategory category)
        {
            try
            {
                switch (category)
                {
                    case DataCategory.SOFTWARE:
                        {
                            // Shows the revision as ASCII text built from its bytes, with NULs
                            // removed. The result is empty when either of the first two bytes is
                            // zero.
                            var revBytes = BitConverter.GetBytes(data.getRevision());
                            return revBytes[0] != 0x00 && revBytes[1] != 0x00 ? Encoding.ASCII.GetString(revBytes).Replace("\0", "") : "";
                        }
                    case DataCategory.LOCK:
                        {
                            if (value == 1) return "Yes";
                            else if (value == 0) return "No";
                            return "";
                        }
                    case DataCategory.ROTATION:
                        {
                            if (value == 1) return "ABC";
                            else if (value == 2) return "ACB";
                            return "undef";
                        }
                    case DataCategory.POWER_FACTOR:
                        {
                            string format = "F" + (int)Math.Log10((int)category);
                            string suffix = "";
                            // With a category value of 100, a raw 100 gives ratio 1 and "1.00
                            // unity", 85 gives "0.85 lead", −85 gives "-0.85 lag", and 0 gets no
                            // suffix.
                            if (value / (int)category == 1) suffix = " unity";
                            else if (value / (int)category > 0) suffix = " lead";
                            else if (value / (int)category < 0) suffix = " lag";
                            return (value / (int)category).ToString(format) + suffix;
                        }
                    default:
                        {
                            string format = "F" + (int)Math.Log10((int)category);
                            return (value / (int)category).ToString(format);
                        }
                }
            }
            catch (Exception error)
            {
                Console.WriteLine(error.Message);
                Console.WriteLine(error.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Builds uppercase hex digits from the least significant digit up by repeated division by
        /// 16, then left-pads to four digits. For example, 255 gives "FF" and then "00FF", while 0
        /// skips the loop and becomes "0000". A UInt16 never needs more than four digits, so
        /// padding is the only adjustment.
        /// </summary>
        public string IntToHex(UInt16 value)
        {
            string downString = "";
            while (value > 0)
            {
                int mod = value % 16;
                downString = intToHexTable[mod] + downString;
                value /= 16;
            }
            return downString.PadLeft(4, '0');
        }
        /// <summary>
        /// Frequency is multiplied by 10 instead of divided. Other categories are divided by their
        /// enum value, so a category of 100 turns 1234 into 12.34. Exceptions are logged to the
        /// console and yield 0.
        /// </summary>
        public double getScaledValue(double value, DataCategory category)
        {
            try
            {
                if (category == DataCategory.FREQUENCY) return value * 10;
                return value / (int)category;
            }
            catch (Exception error)
            {
                Console.WriteLine(error.Message);
                Console.WriteLine(error.StackTrace);
                return 0;
            }
        }
        /// <summary>
        /// Loads the parameter table only when both revision bytes and the first model byte are
        /// non-zero. The revision is passed as ASCII text and the model byte as its decimal digits,
        /// so 3 becomes "3". Otherwise nothing is loaded and true is returned, so true alone does
        /// not show that a table was loaded.
        /// </summary>
        public bool UpdateTableFromRev()
        {
            var revBytes = BitConverter.GetBytes(data.getRevision());
            var modelBytes = BitConverter.GetBytes(data.getModel());
            return (revBytes[0] != 0x00 && revBytes[1] != 0x00 && modelBytes[0] != 0x00) ?
                data.loadParamTable(
                    Encoding.ASCII.GetString(revBytes).Replace("\0", ""),
                    modelBytes[0].ToString().Replace("\0", "")) : true;

        }
        /// <summary>
        /// Turns the two fault words into 1-based codes by reading bits from the least significant
        /// up. Bit n of the lower word gives code n+1, and bit n of the upper word gives code n+17.
        /// For example, lower 0x0005 and upper 0x0002 yield {1, 3, 18}, and both zero yield an
        /// empty array.
        /// </summary>
        public int[] GetErrorCodes()
        {
            List<int> result = new List<int>();
            int triggerCount = 1;
            UInt16 faultSingle = (UInt16)data.ParamTable[(int)UiParameterMap.SYS_FAULT_UPPER].Value;
            UInt16 faultMulti = (UInt16)data.ParamTable[(int)UiParameterMap.SYS_FAULT_LOWER].Value;
            if (faultSingle < UInt16.MinValue || faultSingle > UInt16.MaxValue) return result.ToArray();
            if (faultMulti < UInt16.MinValue || faultMulti > UInt16.MaxValue) return result.ToArray();
            while (faultMulti > 0)
            {
                if (faultMulti % 2 == 1) result.Add(triggerCount);
                triggerCount++;
                faultMulti /= 2;
            }
            triggerCount = 17; // the single faults follow the 16 bits of the multi fault word
            while (faultSingle > 0)
            {
                if (faultSingle % 2 == 1) result.Add(triggerCount);
                triggerCount++;
                faultSingle /= 2;
            }
            return result.ToArray();
        }
        private enum ModbusStates
        {
            SetSlaveAddress,
            SetBaudRate,
            SetParity,
            TriggerUpdate
        };
        /// <summary>
        /// Passes the settings straight to data with no checks at this level.
        /// </summary>
        public void doModbusSettingsUpdateRoutine(int slaveAddress, int baud, Parity parity)
        {
            data.doModbusSettingsUpdateRoutine(slaveAddress, baud, parity);
        }
        /// <summary>
        /// Sends STOP, then SAVE_CURRENT_VALUES, then STOP, in that order. Each step rewrites the
        /// command every 50 ms until the command register reads back the same value. Each step gets
        /// its own 10 s limit because LastStep is reset before it and the local function reads the
        /// captured variable. A timeout returns false at once, so the later steps are never sent.
        /// </summary>
        public bool SaveParameters()
        {
            DateTime LastStep = DateTime.Now;
            bool connectionTimeout()
            {
                if (DateTime.Now.Subtract(LastStep).TotalMilliseconds > 10000)
                    return true;
                return false;
            }
            LastStep = DateTime.Now;
            while (data.ParamTable[(int)UiParameterMap.PARAM_USER_CMD_REQ].Value != (int)ParamStateCommands.STOP)
            {
                data.ParamTable.EnqueueWriteParam((int)UiParameterMap.PARAM_USER_CMD_REQ, (int)ParamStateCommands.STOP);
                Thread.Sleep(50);
                if (connectionTimeout())
                    return false;
            }
            LastStep = DateTime.Now;
            while (data.ParamTable[(int)UiParameterMap.PARAM_USER_CMD_REQ].Value != (int)ParamStateCommands.SAVE_CURRENT_VALUES)
            {
                data.ParamTable.EnqueueWriteParam((int)UiParameterMap.PARAM_USER_CMD_REQ, (int)ParamStateCommands.SAVE_CURRENT_VALUES);
                Thread.Sleep(50);
                if (connectionTimeout())
                    return false;
            }
            LastStep = DateTime.Now;
            while (data.ParamTable[(int)UiParameterMap.PARAM_USER_CMD_REQ].Value != (int)ParamStateCommands.STOP)
            {
                data.ParamTable.EnqueueWriteParam((int)UiParameterMap.PARAM_USER_CMD_REQ, (int)ParamStateCommands.STOP);
                Thread.Sleep(50);
                if (connectionTimeout())
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Levels 0, 1 and 2 send the user, tech or factory access command. Levels 1 and 2 first
        /// write a fixed key value to PARAM_KEY and wait for it to read back. Any other level
        /// returns false without writing anything. Each write is queued once, then polled in a loop
        /// with no sleep and a 1 s limit per step.
        /// </summary>
        public bool UnlockParameterAccess(int level)
        {
            DateTime LastStep = DateTime.Now;
            bool connectionTimeout()
            {
                if (DateTime.Now.Subtract(LastStep).TotalMilliseconds > 1000)
                    return true;
                return false;
            }
            if (level == 0)
            {
                data.ParamTable.EnqueueWriteParam((int)UiParameterMap.PARAM_USER_CMD_REQ, (int)ParamStateCommands.SET_USER_ACCESS);
                LastStep = DateTime.Now;
                while (data.ParamTable[(int)UiParameterMap.PARAM_USER_CMD_REQ].Value != (int)ParamStateCommands.SET_USER_ACCESS)
                    if (connectionTimeout())
                        return false;
            }
            else if (level == 1)
            {
                data.ParamTable.EnqueueWriteParam((int)UiParameterMap.PARAM_KEY, 7878);
                LastStep = DateTime.Now;
                while (data.ParamTable[(int)UiParameterMap.PARAM_KEY].Value != 7878)
                    if (connectionTimeout())
                        return false;
                data.ParamTable.EnqueueWriteParam((int)UiParameterMap.PARAM_USER_CMD_REQ, (int)ParamStateCommands.SET_TECH_ACCESS);
                LastStep = DateTime.Now;
                while (data.ParamTable[(int)UiParameterMap.PARAM_USER_CMD_REQ].Value != (int)ParamStateCommands.SET_TECH_ACCESS)
                    if (connectionTimeout())
                        return false;
            }
            else if (level == 2)
            {
                data.ParamTable.EnqueueWriteParam((int)UiParameterMap.PARAM_KEY, 8686);
                LastStep = DateTime.Now;
                while (data.ParamTable[(int)UiParameterMap.PARAM_KEY].Value != 8686)
                    if (connectionTimeout())
                        return false;
                data.ParamTable.EnqueueWriteParam((int)UiParameterMap.PARAM_USER_CMD_REQ, (int)ParamStateCommands.SET_FACTORY_ACCESS);
                LastStep = DateTime.Now;
                while (data.ParamTable[(int)UiParameterMap.PARAM_USER_CMD_REQ].Value != (int)ParamStateCommands.SET_FACTORY_ACCESS)
                    if (connectionTimeout())
                        return false;
            }
            else return false;
            // After the access command, STOP is sent, then a read of the read-only access level is
            // queued. Success means that level reads back equal to the requested one.
            data.ParamTable.EnqueueWriteParam((int)UiParameterMap.PARAM_USER_CMD_REQ, (int)ParamStateCommands.STOP);
            LastStep = DateTime.Now;
            while (data.ParamTable[(int)UiParameterMap.PARAM_USER_CMD_REQ].Value != (int)ParamStateCommands.STOP)
                if (connectionTimeout())
                    return false;
            data.ParamTable.EnqueueReadParam((int)UiParameterMap.PARAM_ACCESS_LEVEL_RO, true);
            LastStep = DateTime.Now;
            while (data.ParamTable[(int)UiParameterMap.PARAM_ACCESS_LEVEL_RO].Value != level)
                if (connectionTimeout())
                    return false;
            return true;
        }
    }
}
