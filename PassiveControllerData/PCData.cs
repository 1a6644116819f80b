using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using PassiveControllerEntites;
using System.Collections.Concurrent;
using ParameterManager;
using System.IO;
using System.Threading;

namespace PassiveControllerData
{
    /// <summary>
    /// Owns the Modbus link to the controller. Each timer tick sends at most one request and waits
    /// for its response before the next. Responses arrive on the serial event thread and are stored
    /// into the waveform and spectrum arrays or into the parameter table.
    /// </summary>
    public class PCData
    {
        private enum ModbusUpdateState { writeaddress, writebaud, writeparity, setupdate, restartcoms, handshakesend, handshakereceive }

        /// <summary>
        /// Used as the per-byte ReadTimeout and as the pause between steps of the settings update.
        /// </summary>
        private const int serialPortReadTimeoutTimeMilliseconds = 100;
        /// <summary>
        /// Ticks to wait for a response. At the 10 ms timer period this is at least 500 ms, and
        /// longer when ticks take time, because the period runs from the end of each tick.
        /// </summary>
        private const int serialResponseWatchdogCountMax = 50;
        private const int dataRefreshTimerPeriod = 10;
        private const int traceChannelSize = 192; // data points per channel from DPC2
        private const int spectrumChannelSize = 50;
        /// <summary>
        /// 192 points at 128 per cycle is 1.5 cycles per trace.
        /// </summary>
        private const int tracePointsPerCycle = 128;
        /// <summary>
        /// Half a trace channel: each channel is read as two requests of 96 registers. 96 registers
        /// are 192 data bytes, which still fits the one-byte count in the response.
        /// </summary>
        private const int waveformRefreshReadSize = 96;

        private int arbSentCount = 0;

        private Gate backgroundLoopGate;
        public ConcurrentParameterTable ParamTable;

        private string[] portNames;
        private string portSelected;
        private SerialPort port;

        private volatile bool isWaitingForResponse;

        private Packet activePacket;
        private Packet receivedPacket;

        private int serialResponseWatchdogCount;

        private Packet CustomActivePacket;
        private Packet CustomRecievedPacket;

        private System.Timers.Timer dataRefreshTimer;

        private ConnectionWatchdog commWatchdog;

        private RefreshState refreshState;
        private WaveformTypes activeWaveform;

        private ConcurrentQueue<TraceChannels> waveformRefereshList;
        private ConcurrentQueue<SpectrumChannels> spectrumRefereshList;

        private int[] VLineABWaveform;
        private int[] VLineBCWaveform;
        private int[] VLineCAWaveform;
        private int[] VLoadABWaveform;
        private int[] VLoadBCWaveform;
        private int[] VLoadCAWaveform;
        private int[] ILineAWaveform;
        private int[] ILineBWaveform;
        private int[] ILineCWaveform;
        private int[] ILoadAWaveform;
        private int[] ILoadBWaveform;
        private int[] ILoadCWaveform;

        private int[] VLineABSpectrum;
        private int[] VLineBCSpectrum;
        private int[] VLineCASpectrum;
        private int[] VLoadABSpectrum;
        private int[] VLoadBCSpectrum;
        private int[] VLoadCASpectrum;
        private int[] ILineASpectrum;
        private int[] ILineBSpectrum;
        private int[] ILineCSpectrum;
        private int[] ILoadASpectrum;
        private int[] ILoadBSpectrum;
        private int[] ILoadCSpectrum;

        public bool fetchSpectrums { get; set; } = false; // this determines if we should be pulling spectrum data for active view.

        // some settings revolve around the ModBus comms, those are accessed via properties which use the public ParameterTable/HashTable Properties baud, parity, and default ID.

        private enum RefreshState { PARAMTER, WAVEFORM, SETPOINTS, PARAMS }

        public readonly int RevisionAddress = (int)UiParameterMap.DSP_SW_VER;
        public readonly int ModelAddress = (int)UiParameterMap.DSP_MODEL_NUM;

        /// <summary>
        /// Each set saves user settings immediately; mbMutex keeps a get from interleaving with a
        /// set and save.
        /// </summary>
        public int modbusSlaveID { get {lock (mbMutex) { return Properties.Settings.Default.SlaveAddress; } }
                                   set {lock(mbMutex){ Properties.Settings.Default.SlaveAddress = value; Properties.Settings.Default.Save(); } } }
        public int baud { get { lock (mbMutex) { return Properties.Settings.Default.baud; } }
                          set { lock (mbMutex) { Properties.Settings.Default.baud = value; Properties.Settings.Default.Save(); } } }
        public Parity parity { get { lock (mbMutex) { return Properties.Settings.Default.Parity; } }
                               set { lock (mbMutex) { Properties.Settings.Default.Parity = value; Properties.Settings.Default.Save(); } } }
        private readonly object mbMutex = new object();
        
        /// <summary>
        /// Parameter table folders live under CommonApplicationData. Every path built from this
        /// ends in a separator.
        /// </summary>
        private string paramTables = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/EVDARIA/PQ Connect/Parameter Tables/";
        /// <summary>
        /// "Default/" never equals a revision plus model string, so the first loadParamTable for a
        /// real unit always loads.
        /// </summary>
        private string currentTable = "Default/";

        public PCData()
        {
            backgroundLoopGate = new Gate();

            GetPortNames();
            portSelected = "";


            
            isWaitingForResponse = false;
            activePacket = new Packet();
            receivedPacket = new Packet();

            CustomActivePacket = new Packet();
            CustomRecievedPacket = new Packet();

            dataRefreshTimer = new System.Timers.Timer(dataRefreshTimerPeriod);
            dataRefreshTimer.Elapsed += OnDataRefreshTick;
            // AutoReset is false and every path through OnDataRefreshTick restarts the timer.
            // Ticks therefore never overlap, and the 10 ms counts from the end of one tick.
            dataRefreshTimer.AutoReset = false;
            dataRefreshTimer.Enabled = true;
            dataRefreshTimer.Start();

            // With portSelected still empty the port cannot open. The result is ignored, and
            // SetPort opens the real port later.
            openComs();

            commWatchdog = new ConnectionWatchdog();

            VLineABWaveform = new int[traceChannelSize];
            VLineBCWaveform = new int[traceChannelSize];
            VLineCAWaveform = new int[traceChannelSize];
            VLoadABWaveform = new int[traceChannelSize];
            VLoadBCWaveform = new int[traceChannelSize];
            VLoadCAWaveform = new int[traceChannelSize];
            ILineAWaveform = new int[traceChannelSize];
            ILineBWaveform = new int[traceChannelSize];
            ILineCWaveform = new int[traceChannelSize];
            ILoadAWaveform = new int[traceChannelSize];
            ILoadBWaveform = new int[traceChannelSize];
            ILoadCWaveform = new int[traceChannelSize];        

            VLineABSpectrum = new int[spectrumChannelSize];
            VLineBCSpectrum = new int[spectrumChannelSize];
            VLineCASpectrum = new int[spectrumChannelSize];
            VLoadABSpectrum = new int[spectrumChannelSize];
            VLoadBCSpectrum = new int[spectrumChannelSize];
            VLoadCASpectrum = new int[spectrumChannelSize];
            ILineASpectrum = new int[spectrumChannelSize];
            ILineBSpectrum = new int[spectrumChannelSize];
            ILineCSpectrum = new int[spectrumChannelSize];
            ILoadASpectrum = new int[spectrumChannelSize];
            ILoadBSpectrum = new int[spectrumChannelSize];
            ILoadCSpectrum = new int[spectrumChannelSize];

            refreshState = RefreshState.WAVEFORM;
            activeWaveform = WaveformTypes.LineVoltage;

            waveformRefereshList = new ConcurrentQueue<TraceChannels>();
            spectrumRefereshList = new ConcurrentQueue<SpectrumChannels>();
            
            // Loads the Default folder at startup; loadParamTable replaces it once the unit's
            // revision and model are known.
            ParamTable = new ConcurrentParameterTable(paramTables + currentTable); // load the table, default on startup

        }

        /// <summary>
        /// Call this from the main form's closed routine.
        /// </summary>
        public void Terminate()
        {
            closeComs();
            dataRefreshTimer.Stop();
            commWatchdog.Terminate();
        }

        /// <summary>
        /// Returns true when the parameter folder or the Default table file is missing.
        /// </summary>
        public bool StartupCheck()
        {
            bool resetRequired = false;
            // Just check for folder structure, if it is not there - reset it
            if (!Directory.Exists(paramTables))
                resetRequired = true;

            // If the folder is there, but the default ParameterTable was deleted, trigger reset
            // there will always be a default directory and parameter table in the folder, each revision version as well.
            // (that will get checked in the constructor if we ever try to use them)
            if (!File.Exists(paramTables + "Default/ParameterTable.xml"))
                resetRequired = true;

            return resetRequired;
        }
        private void OnDataRefreshTick(Object source, System.Timers.ElapsedEventArgs e)
        {
            // When the gate cannot be entered, for example while SuspendBackgroundProcess holds
            // it, the whole tick is skipped but the timer still restarts.
            if (backgroundLoopGate.Enter())
            {
                manageComPort(); // inside the gate, so that it never restarts the port under a routine that holds the gate
                // if the port is not open, then leave the loop, we'll need to reopen the port.
                if (port == null || !port.IsOpen)
                {
                    backgroundLoopGate.Exit();
                    dataRefreshTimer.Start();
                    return;
                }

                //if there is a command out, check if we've waited too long and should try again.
                if (isWaitingForResponse)
                {
                    if (serialResponseWatchdogCount > 0)
                        serialResponseWatchdogCount--;
                    else
                    {
                        isWaitingForResponse = false;
                        // Discarding input stops a late reply to the abandoned request from being
                        // taken as the answer to the next one.
                        port.DiscardInBuffer();
                    }
                    //if weve reached too long, we'll then let the code flow get to releasing to pick up and send the next packet (which is waiting in the fifo)
                    backgroundLoopGate.Exit();
                    dataRefreshTimer.Start();
                    return;
                }
                // Reloaded only when nothing is outstanding, so the countdown starts from the send
                // made below.
                serialResponseWatchdogCount = serialResponseWatchdogCountMax;


                switch (refreshState)
                {
                    case (RefreshState.WAVEFORM):
                        UpdateWaveforms();
                        break;
                    case (RefreshState.PARAMS):
                        UpdateParameters();
                        break;
                    // PARAMTER and SETPOINTS have no handler and fall back to waveforms.
                    default:
                        refreshState = RefreshState.WAVEFORM;
                        break;
                }
                backgroundLoopGate.Exit();
            }
            dataRefreshTimer.Start();
        }

        /// <summary>
        /// This method will make sure the active port is present and matches the active comm params.
        /// 
        /// This isn't really a good thing to put into the background loop because it happens so frequently it will interrupt and drastically slow down other commands,
        /// and it won't get serviced by the Exit() that can't happen because that exit() refreshes the timer.
        /// 
        /// It may be better to put this inside of some method that is not used as often
        ///    
        /// </summary>
        void manageComPort()
        {
            if (port != null && port.IsOpen) // this will hault the background loop and allow us to fire commands
            {
                // Settings changed through the properties take effect on the next tick by
                // restarting the port.
                if (this.baud != port.BaudRate || this.parity != port.Parity)
                    RestartComs();
            }
        }

        /// <summary>
        /// Sends one read per call. Channel lists refill only when both queues are empty, so a
        /// change of activeWaveform takes effect after the current set drains. While spectrum reads
        /// remain, each waveform turn sends one of them and then hands over to parameters.
        /// </summary>
        private void UpdateWaveforms()
        {
            if (activeWaveform == WaveformTypes.LineVoltage)
            {
                if (waveformRefereshList.Count == 0 && spectrumRefereshList.Count == 0)
                {
                    waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_V_LINE_AB_1);
                    waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_V_LINE_AB_2);
                    waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_V_LINE_BC_1);
                    waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_V_LINE_BC_2);
                    waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_V_LINE_CA_1);
                    waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_V_LINE_CA_2);

                    if(fetchSpectrums) // this determines if we should be pulling spectrum data for active view.
                    {
                        spectrumRefereshList.Enqueue(SpectrumChannels.FFT_CHANNEL_V_LINE_AB);
                        spectrumRefereshList.Enqueue(SpectrumChannels.FFT_CHANNEL_V_LINE_BC);
                        spectrumRefereshList.Enqueue(SpectrumChannels.FFT_CHANNEL_V_LINE_CA);
                    }
                    
                    
                }
            }
            else if (activeWaveform == WaveformTypes.LineCurrent)
            {
                if(spectrumRefereshList.Count == 0)
                {
                    if (waveformRefereshList.Count == 0)
                    {
                        waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_I_LINE_A_1);
                        waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_I_LINE_A_2);
                        waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_I_LINE_B_1);
                        waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_I_LINE_B_2);
                        waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_I_LINE_C_1);
                        waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_I_LINE_C_2);
                        if (fetchSpectrums) // this determines if we should be pulling spectrum data for active view.
                        {
                            spectrumRefereshList.Enqueue(SpectrumChannels.FFT_CHANNEL_I_LINE_A);
                            spectrumRefereshList.Enqueue(SpectrumChannels.FFT_CHANNEL_I_LINE_B);
                            spectrumRefereshList.Enqueue(SpectrumChannels.FFT_CHANNEL_I_LINE_C);
                        }
                        
                        
                    }
                }
                
            }
            else if (activeWaveform == WaveformTypes.LoadVoltage)
            {
                if(spectrumRefereshList.Count == 0)
                {
                    if (waveformRefereshList.Count == 0)
                    {
                        waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_V_LOAD_AB_1);
                        waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_V_LOAD_AB_2);
                        waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_V_LOAD_BC_1);
                        waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_V_LOAD_BC_2);
                        waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_V_LOAD_CA_1);
                        waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_V_LOAD_CA_2);
                        if (fetchSpectrums) // this determines if we should be pulling spectrum data for active view.
                        {
                            spectrumRefereshList.Enqueue(SpectrumChannels.FFT_CHANNEL_V_LOAD_AB);
                            spectrumRefereshList.Enqueue(SpectrumChannels.FFT_CHANNEL_V_LOAD_BC);
                            spectrumRefereshList.Enqueue(SpectrumChannels.FFT_CHANNEL_V_LOAD_CA);
                        }
                    }

                }
                
            }
            else if (activeWaveform == WaveformTypes.LoadCurrent && spectrumRefereshList.Count == 0)
            {
                if (waveformRefereshList.Count == 0)
                {
                    waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_I_LOAD_A_1);
                    waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_I_LOAD_A_2);
                    waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_I_LOAD_B_1);
                    waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_I_LOAD_B_2);
                    waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_I_LOAD_C_1);
                    waveformRefereshList.Enqueue(TraceChannels.TRACE_CHANNEL_I_LOAD_C_2);
                    if (fetchSpectrums) // this determines if we should be pulling spectrum data for active view.
                        {
                        spectrumRefereshList.Enqueue(SpectrumChannels.FFT_CHANNEL_I_LOAD_A);
                        spectrumRefereshList.Enqueue(SpectrumChannels.FFT_CHANNEL_I_LOAD_B);
                        spectrumRefereshList.Enqueue(SpectrumChannels.FFT_CHANNEL_I_LOAD_C);
                    }
                    
                }
            }

            // now if there's a channel in the wavefrom list get the next one and request it, else check if there's a new spectrum and send read out that command
            TraceChannels channelToGet;
            if(waveformRefereshList.TryDequeue(out channelToGet))
            {
                // The register address is channel × 96, so a channel value of 3 starts at register
                // 288.
                activePacket.SetPacketCommand(modbusSlaveID, FunctionCodes.READ_ANALOG_INPUT, (int)channelToGet * waveformRefreshReadSize, waveformRefreshReadSize);
                List<byte> rawPacket = activePacket.GetPacketCommandBytes();
                sendCommand(rawPacket.ToArray()); //we won't ever get concurrency problem between this thread and the datarefreshbackground thread, because nothing else hits the port.

            }
            else
            {
                SpectrumChannels spectrumChannelToGet;
                if (spectrumRefereshList.TryDequeue(out spectrumChannelToGet))
                {
                    // A channel value of 2 reads registers 2404 to 2453.
                    activePacket.SetPacketCommand(modbusSlaveID, FunctionCodes.READ_ANALOG_INPUT, 2304 + ((int)spectrumChannelToGet * spectrumChannelSize), spectrumChannelSize); // spectrum data starts at register 2304
                    List<byte> rawPacket = activePacket.GetPacketCommandBytes();
                    sendCommand(rawPacket.ToArray()); //we won't ever get concurrency problem between this thread and the datarefreshbackground thread, because nothing else hits the port.
                }
            }

            // Switches as soon as the trace list is empty, including right after the last trace
            // request of a set.
            if (waveformRefereshList.Count == 0)
                refreshState = RefreshState.PARAMS;
        }

        /// <summary>
        /// Queues a read and returns the value from the last completed read, not from this one. The
        /// new value lands later through StorePacketData.
        /// </summary>
        public int getRevision()
        {
            ParamTable.EnqueueReadParam(RevisionAddress, true);
            return ParamTable[RevisionAddress].Value;
        }

        public int getModel()
        {
            ParamTable.EnqueueReadParam(ModelAddress, true);
            return ParamTable[ModelAddress].Value;
        }



        /// <summary>
        /// Writes take priority over reads. Returns whether a request went out.
        /// </summary>
        bool UpdateParameters()
        {
            List<byte> rawPacket;
            bool success = false;
            bool aPacketToSend = false;
            if (ParamTable.HasParamsToWrite())
            {
                Parameter elementToWrite = ParamTable.DequeueWriteParam();
                if (elementToWrite != null)
                {
                    activePacket.SetPacketCommand(modbusSlaveID, FunctionCodes.WRITE_HOLDING_REGS, elementToWrite.Address, (int)elementToWrite.Requested, 1);
                    // Queues a read of the written register's chain so the table picks up what the
                    // device actually holds.
                    ParamTable.EnqueueReadParam(elementToWrite.Address, true);
                    aPacketToSend = true;
                }

            }
            else if (ParamTable.HasParamsToRead())
            {
                Parameter elementToRead = ParamTable.DequeueReadParam();

                if (elementToRead != null)
                {
                    // Reads the whole chain from its head; the response fills every member through
                    // StorePacketData.
                    activePacket.SetPacketCommand(modbusSlaveID, FunctionCodes.READ_HOLDING_REGS, elementToRead.ChainHead, elementToRead.ChainLength);
                    aPacketToSend = true;
                }

            }

            if (aPacketToSend)
            {
                rawPacket = activePacket.GetPacketCommandBytes(); // this is thread safe (every time a packetis recieved it gets fully decoded into a new packet instance)
                success = sendCommand(rawPacket.ToArray());
                arbSentCount++;
            }

            // Caps a parameter turn at 30 requests so a long read or write backlog cannot hold off
            // waveform refresh. The count resets only here.
            if ((!ParamTable.HasParamsToRead() && !ParamTable.HasParamsToWrite()) || arbSentCount >= 30)
            {
                refreshState = RefreshState.WAVEFORM;  //move this to a selector if we have more comm modes.
                arbSentCount = 0;
            }

            return success;
        }
        /// <summary>
        /// This will set a single reg and wait for the response, does not check for encoding errors etc.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="value"></param>
        public bool WriteModbusSingle(int address, int value)
        {
            if (port != null && port.IsOpen)
            {
                activePacket.SetPacketCommand(modbusSlaveID, FunctionCodes.WRITE_HOLDING_REGS, address, value, 1);
                List<byte> rawSetPacket = activePacket.GetPacketCommandBytes();
                return sendCommand(rawSetPacket.ToArray());
            }
            return false;
        }

        /// <summary>
        /// This will read a single reg and wait for the response, does not check for encoding errors etc.
        /// </summary>
        /// <param name="address"></param>
        public bool ReadModbusSingle(int address)
        {
            if (port != null && port.IsOpen)
            {
                activePacket.SetPacketCommand(modbusSlaveID, FunctionCodes.READ_HOLDING_REGS, address, 1);
                List<byte> rawSetPacket = activePacket.GetPacketCommandBytes();
                return sendCommand(rawSetPacket.ToArray());
            }
            return false;
        }



        /// <summary>
        /// Stores the response held in receivedPacket. Packets from another slave ID are ignored,
        /// so during a settings change the new ID must already be set locally.
        /// </summary>
        private void StorePacketData()
        {
            if (!receivedPacket.HasValidData())
                return;

            if (receivedPacket.GetSlaveID() != modbusSlaveID)
                return;
            //
            // At this point we should have enough verification that the packet we have is probably something we should pay attention to.
            //
            //next, see what function code type it is (read/write regs), get the address, and decode to erad ParamTable.Packet.GetData()
            if (receivedPacket.GetFunctionCode() == FunctionCodes.READ_ANALOG_INPUT) //this is our response back from a request for a "Read-Only" data block
            {               
                int address = receivedPacket.GetDataAddress();
                // Spectrum registers span 2304 to 2903: 12 channels × 50 = 600 registers.
                if (address >= 2904) // this should be the end of the spectrum channel data, anything after here is acual packet error and we should ignore it
                    return;
                if (address >= 2304) // start of the spectrum channel data
                {
                    // Channel from offset: address 2404 gives (2404 - 2304) / 50 = 2.
                    int i_channelNumber = (receivedPacket.GetDataAddress() - 2304) / spectrumChannelSize;

                    for (int i = 0; i < receivedPacket.GetNumberDataPoints() && i < spectrumChannelSize; i++)
                    {
                        switch (i_channelNumber)
                        {
                            case (int)SpectrumChannels.FFT_CHANNEL_V_LINE_AB:
                                VLineABSpectrum[i] = receivedPacket.GetData(i);
                                break;
                            case (int)SpectrumChannels.FFT_CHANNEL_V_LINE_BC:
                                VLineBCSpectrum[i] = receivedPacket.GetData(i);
                                break;
                            case (int)SpectrumChannels.FFT_CHANNEL_V_LINE_CA:
                                VLineCASpectrum[i] = receivedPacket.GetData(i);
                                break;
                            case (int)SpectrumChannels.FFT_CHANNEL_I_LINE_A:
                                ILineASpectrum[i] = receivedPacket.GetData(i);
                                break;
                            case (int)SpectrumChannels.FFT_CHANNEL_I_LINE_B:
                                ILineBSpectrum[i] = receivedPacket.GetData(i);
                                break;
                            case (int)SpectrumChannels.FFT_CHANNEL_I_LINE_C:
                                ILineCSpectrum[i] = receivedPacket.GetData(i);
                                break;
                            case (int)SpectrumChannels.FFT_CHANNEL_V_LOAD_AB:
                                VLoadABSpectrum[i] = receivedPacket.GetData(i);
                                break;
                            case (int)SpectrumChannels.FFT_CHANNEL_V_LOAD_BC:
                                VLoadBCSpectrum[i] = receivedPacket.GetData(i);
                                break;
                            case (int)SpectrumChannels.FFT_CHANNEL_V_LOAD_CA:
                                VLoadCASpectrum[i] = receivedPacket.GetData(i);
                                break;
                            case (int)SpectrumChannels.FFT_CHANNEL_I_LOAD_A:
                                ILoadASpectrum[i] = receivedPacket.GetData(i);
                                break;
                            case (int)SpectrumChannels.FFT_CHANNEL_I_LOAD_B:
                                ILoadBSpectrum[i] = receivedPacket.GetData(i);
                                break;
                            case (int)SpectrumChannels.FFT_CHANNEL_I_LOAD_C:
                                ILoadCSpectrum[i] = receivedPacket.GetData(i);
                                break;
                        }
                    }                    
                }
                else
                {
                    //addresses are in blocks of 96, so this gives which block the address was for, not how many items in the array have been read.

                    int i_channelNumber = receivedPacket.GetDataAddress() / waveformRefreshReadSize;  //if we were doing the next 96 data points, they would be stored at 4,5  they're blocks of 2
                    // Rounded down to the first-half block, and only _1 members appear as cases
                    // below. Each _1 member must therefore be even, with its _2 member one more.
                    i_channelNumber = i_channelNumber - i_channelNumber % 2; //make sure we have the block lower so we can do the 96 count increment later is used for our internal store
                    // This is 0 for a first half and 96 for a second half. Address 288 gives block
                    // 3, rounded down to 2, and 288 % 192 = 96, so the data fills indexes 96 to
                    // 191.
                    int i_emptySpaceAtFront = receivedPacket.GetDataAddress() % traceChannelSize; // when we've done a half a set (96 reads on a 98-192 block, 192%192 = 96, or 96 on(48-96 block) would be 96%192 = 96 for the starting point in the array.
                    // Below 2304 there are 24 blocks of 96, i.e. 12 channels in two halves.
                    if (i_channelNumber >= 36) // this should be the end of the trace channel data, anything after here is acual packet error and we should ignore it
                        return;

                    // Now, we'll make sure that we're going to pull at least enough data to fill the remainder of the channel data we're looking for

                    if (i_emptySpaceAtFront + receivedPacket.GetNumberDataPoints() > traceChannelSize)
                        return;

                   //the part where the data actually goes in, instead of storign them in objects because we have constant properties of size 192, so we'll cut out the middle man (which doesn't offer a memcopy() method)
                    for (int i = 0; i < receivedPacket.GetNumberDataPoints() && i < traceChannelSize; i++)
                    {
                        switch (i_channelNumber)
                        {
                            case (int)TraceChannels.TRACE_CHANNEL_V_LINE_AB_1:
                                VLineABWaveform[i + i_emptySpaceAtFront] = receivedPacket.GetData(i);
                                break;
                            case (int)TraceChannels.TRACE_CHANNEL_V_LINE_BC_1:
                                VLineBCWaveform[i + i_emptySpaceAtFront] = receivedPacket.GetData(i);
                                break;
                            case (int)TraceChannels.TRACE_CHANNEL_V_LINE_CA_1:
                                VLineCAWaveform[i + i_emptySpaceAtFront] = receivedPacket.GetData(i);
                                break;
                            case (int)TraceChannels.TRACE_CHANNEL_V_LOAD_AB_1:
                                VLoadABWaveform[i + i_emptySpaceAtFront] = receivedPacket.GetData(i);
                                break;
                            case (int)TraceChannels.TRACE_CHANNEL_V_LOAD_BC_1:
                                VLoadBCWaveform[i + i_emptySpaceAtFront] = receivedPacket.GetData(i);
                                break;
                            case (int)TraceChannels.TRACE_CHANNEL_V_LOAD_CA_1:
                                VLoadCAWaveform[i + i_emptySpaceAtFront] = receivedPacket.GetData(i);
                                break;
                            case (int)TraceChannels.TRACE_CHANNEL_I_LINE_A_1:
                                ILineAWaveform[i + i_emptySpaceAtFront] = receivedPacket.GetData(i);
                                break;
                            case (int)TraceChannels.TRACE_CHANNEL_I_LINE_B_1:
                                ILineBWaveform[i + i_emptySpaceAtFront] = receivedPacket.GetData(i);
                                break;
                            case (int)TraceChannels.TRACE_CHANNEL_I_LINE_C_1:
                                ILineCWaveform[i + i_emptySpaceAtFront] = receivedPacket.GetData(i);
                                break;
                            case (int)TraceChannels.TRACE_CHANNEL_I_LOAD_A_1:
                                ILoadAWaveform[i + i_emptySpaceAtFront] = receivedPacket.GetData(i);
                                break;
                            case (int)TraceChannels.TRACE_CHANNEL_I_LOAD_B_1:
                                ILoadBWaveform[i + i_emptySpaceAtFront] = receivedPacket.GetData(i);
                                break;
                            case (int)TraceChannels.TRACE_CHANNEL_I_LOAD_C_1:
                                ILoadCWaveform[i + i_emptySpaceAtFront] = receivedPacket.GetData(i);
                                break;
                        }
                    }
                }
            }
            //this is NOT the response back from a "Read-Only" data block, because there is no packets yet that are writable which are data blocks back to UI
            else if (receivedPacket.GetFunctionCode() == FunctionCodes.WRITE_HOLDING_REGS)
            {

                //We may want to enforce some return coherancy here, to make sure what we got back was at least half way expected.
                int address = receivedPacket.GetDataAddressDecoded();
            }
            else if (receivedPacket.GetFunctionCode() == FunctionCodes.READ_HOLDING_REGS) //this is a response to a "Read-Write-enabled" data block, which will want to take the packet data and it into the data lookup
            {
                //we want to enforce some coherancy here, to make sure it was a response for a denote parameter because it could have been written elsewhere.
                int address = receivedPacket.GetDataAddress();

                // Consecutive registers from the request's address go to consecutive parameters. A
                // register with no parameter is logged and skipped, and the rest are still stored.
                for (int i = 0, e = receivedPacket.GetDataCount(); i < e; i++)
                {
                    try
                    {
                        ParamTable[i + address].Value = receivedPacket.GetData(i);
                    }
                    catch (KeyNotFoundException)
                    {
                        Console.WriteLine("Received data for packet that is not in the parameter list");
                    }
                }
            }

        }


        /// <summary>
        /// Builds the folder from the Models name split on '_': a name X_Y_Z with revision R gives
        /// R/X/ZY/. A model number with no Models name converts to digits, contains no '_' and
        /// returns false. Only the folder's existence is checked; files that fail to load still
        /// give true and a table without those entries.
        /// </summary>
        public bool loadParamTable(string revision, string model)
        {
            
            int newTable; 

            if (!Int32.TryParse(model, out newTable))
                return false;
            // When this table is already current, nothing reloads and the call succeeds.
            if (!currentTable.Equals(revision+model))
            {
                string[] modelName = ((Models)newTable).ToString().Split('_');
                if (modelName.Length == 3)
                {
                    string loadTable = paramTables + revision + "/" + modelName[0] + "/" + modelName[2] + modelName[1] + "/";

                    if (Directory.Exists(loadTable))
                    {
                        currentTable = revision + model;
                        // Replacing the table drops its queued reads, queued writes and pending
                        // flags. A thread already holding the old reference keeps using it.
                        ParamTable = new ConcurrentParameterTable(loadTable);
                        return true;
                    }
                    else
                        return false;
                }
                return false; // no table name for this model
            }

            return true;
        }

        public bool IsCommActive()
        {
            return commWatchdog.IsConnected;
        }
        public bool IsCommExpired()
        {
            return commWatchdog.IsConnectionExpired;
        }

        /// <summary>
        /// Holds the gate, then waits up to 50 × 10 = 500 ms for the outstanding reply. After that
        /// the flag is cleared anyway, so sendCommand does not refuse the caller's own requests.
        /// Does nothing when the gate is already locked.
        /// </summary>
        public void SuspendBackgroundProcess()
        {
            if (!backgroundLoopGate.IsLocked) //if the background thread isn't locked, then lock it so we can write a command
            {
                backgroundLoopGate.Lock();
                //then wait for the pervious awaiting packet to be recieved, as long as the response watchdog would wait for it
                SpinWait.SpinUntil(() => !isWaitingForResponse, serialResponseWatchdogCountMax * dataRefreshTimerPeriod);
                isWaitingForResponse = false;
            }
        }

        public void ReleaseBackgroundProcess()
        {
            while (backgroundLoopGate.IsLocked)
                backgroundLoopGate.Unlock();
        }

        /// <summary>
        /// Order matters. The three settings are written over the old link, then the save flag is
        /// set to 1, then local settings switch and the port restarts. Under the new settings the
        /// device is expected to show 2 in the save flag, which is answered by writing 0. If the
        /// routine runs past 1000 ms, the old local settings are restored and the port restarts.
        /// </summary>
        public bool doModbusSettingsUpdateRoutine(int slaveAddress, int baud, Parity parity)
        {
            SuspendBackgroundProcess();
            ModbusUpdateState uState = ModbusUpdateState.writeaddress; //we should change this to have the setup/changemode/setimmediate/restart coms; essentially ACK it before restarting comms, so we know the stuff is set.
            int oldSlave = modbusSlaveID;
            int oldBaud = this.baud;
            Parity oldParity = this.parity;
            ParamTable[(int)UiParameterMap.MB_SAVE_SET_FLAG].Value = 0; // the device's confirmation of this update is still to come

            DateTime timerStart = DateTime.Now;
            while (true)
            {
                switch (uState)
                {
                    case (ModbusUpdateState.writeaddress):
                        // Each write step repeats on later passes until sendCommand accepts the
                        // request; acceptance means the bytes were written, not acknowledged.
                        if (WriteModbusSingle((int)UiParameterMap.MB_SLAVE_ADDRESS, slaveAddress)) //_serialNumberConfigRegister on DPC, for now we're not going to allow serial number changing yet there's no use doing the REST of DPC modbus stuff yet might as well lock the box down to only send from the DPC2k itself.
                            uState = ModbusUpdateState.writebaud;
                        break;
                    case (ModbusUpdateState.writebaud):
                        // Sent in units of DataCategory.BAUD, not bits per second.
                        if (WriteModbusSingle((int)UiParameterMap.MB_BAUD_RATE, baud / (int)DataCategory.BAUD))
                            uState = ModbusUpdateState.writeparity;
                        break;
                    case (ModbusUpdateState.writeparity):
                        // Sends the Parity enum's integer value, e.g. Even is 2.
                        if (WriteModbusSingle((int)UiParameterMap.MB_PARITY, (int)parity))
                            uState = ModbusUpdateState.setupdate;
                        break;
                    case (ModbusUpdateState.setupdate):
                        if (WriteModbusSingle((int)UiParameterMap.MB_SAVE_SET_FLAG, 1))
                            uState = ModbusUpdateState.restartcoms;
                        break;
                    case (ModbusUpdateState.restartcoms):
                        // Repeats on every pass until the flag reads 2, restarting the port each
                        // time. The reply to this read usually arrives during the sleep below and
                        // is seen on the next pass.
                        this.parity = parity;
                        this.baud = baud;
                        modbusSlaveID = slaveAddress;
                        RestartComs();
                        ReadModbusSingle((int)UiParameterMap.MB_SAVE_SET_FLAG);
                        if (ParamTable[(int)UiParameterMap.MB_SAVE_SET_FLAG].Value == 2)
                            uState = ModbusUpdateState.handshakesend;
                        break;
                    case (ModbusUpdateState.handshakesend):
                        if (ParamTable[(int)UiParameterMap.MB_SAVE_SET_FLAG].Value != 0)
                        {
                            if(WriteModbusSingle((int)UiParameterMap.MB_SAVE_SET_FLAG, 0))
                                uState = ModbusUpdateState.handshakereceive;
                        }
                        ReleaseBackgroundProcess();
                        return uState == ModbusUpdateState.handshakereceive; // success once the handshake is sent
                    case (ModbusUpdateState.handshakereceive):
                        if (ParamTable[(int)UiParameterMap.MB_SAVE_SET_FLAG].Value != 0)
                        {
                            ReleaseBackgroundProcess();
                            return true;
                        }
                        else
                        {
                            if(ReadModbusSingle((int)UiParameterMap.MB_SAVE_SET_FLAG))
                                uState = ModbusUpdateState.handshakesend;
                        }
                            
                        break;                    
                    default:
                        ReleaseBackgroundProcess();
                        return false;
                }

                // About ten passes at 100 ms each fit in this second.
                if ((DateTime.Now - timerStart).TotalMilliseconds > 1000)
                {
                    this.parity = oldParity;
                    this.baud = oldBaud;
                    modbusSlaveID = oldSlave;
                    RestartComs();
                    ReleaseBackgroundProcess();
                    return false;
                }
                commWatchdog.Refresh();
                Thread.Sleep(serialPortReadTimeoutTimeMilliseconds); // give the last write a chance to preocess and set up.. for some stupid reason.
                // The timer loop is held off, so nothing else clears the flag after an unanswered
                // request; clearing it lets the next step's send through.
                isWaitingForResponse = false;
            }

        }
        public void SetActiveWaveform(WaveformTypes activeWaveform)
        {
            this.activeWaveform = activeWaveform;
        }



        /// <summary>
        /// the following 24 methods provide the UI with a containter for the data elements of the traces and spectrums.
        /// The data is returned as doubles because the graphing package takes them this way (it doesn't know about ints)
        /// </summary>
        /// <returns></returns>
        public List<double> fetchVLineABWaveform()
        {
            // Copying means the returned list does not change under later reads, though its two
            // halves can come from different requests.
            List<double> data = new List<double>();
            for (int i = 0; i < traceChannelSize; i++)
                data.Add(VLineABWaveform[i]);
            return data;
        }
        public List<double> fetchVLineBCWaveform()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < traceChannelSize; i++)
                data.Add(VLineBCWaveform[i]);
            return data;
        }
        public List<double> fetchVLineCAWaveform()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < traceChannelSize; i++)
                data.Add(VLineCAWaveform[i]);
            return data;
        }

        public List<double> fetchILineAWaveform()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < traceChannelSize; i++)
                data.Add(ILineAWaveform[i]);
            return data;
        }
        public List<double> fetchILineBWaveform()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < traceChannelSize; i++)
                data.Add(ILineBWaveform[i]);
            return data;
        }
        public List<double> fetchILineCWaveform()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < traceChannelSize; i++)
                data.Add(ILineCWaveform[i]);
            return data;
        }

        public List<double> fetchVLoadABWaveform()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < traceChannelSize; i++)
                data.Add(VLoadABWaveform[i]);
            return data;
        }
        public List<double> fetchVLoadBCWaveform()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < traceChannelSize; i++)
                data.Add(VLoadBCWaveform[i]);
            return data;
        }
        public List<double> fetchVLoadCAWaveform()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < traceChannelSize; i++)
                data.Add(VLoadCAWaveform[i]);
            return data;
        }

        public List<double> fetchILoadAWaveform()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < traceChannelSize; i++)
                data.Add(ILoadAWaveform[i]);
            return data;
        }
        public List<double> fetchILoadBWaveform()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < traceChannelSize; i++)
                data.Add(ILoadBWaveform[i]);
            return data;
        }
        public List<double> fetchILoadCWaveform()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < traceChannelSize; i++)
                data.Add(ILoadCWaveform[i]);
            return data;
        }





        public List<double> fetchVLineABSpectrum()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < spectrumChannelSize; i++)
                data.Add(VLineABSpectrum[i]);
            return data;
        }
        public List<double> fetchVLineBCSpectrum()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < spectrumChannelSize; i++)
                data.Add(VLineBCSpectrum[i]);
            return data;
        }
        public List<double> fetchVLineCASpectrum()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < spectrumChannelSize; i++)
                data.Add(VLineCASpectrum[i]);
            return data;
        }

        public List<double> fetchILineASpectrum()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < spectrumChannelSize; i++)
                data.Add(ILineASpectrum[i]);
            return data;
        }
        public List<double> fetchILineBSpectrum()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < spectrumChannelSize; i++)
                data.Add(ILineBSpectrum[i]);
            return data;
        }
        public List<double> fetchILineCSpectrum()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < spectrumChannelSize; i++)
                data.Add(ILineCSpectrum[i]);
            return data;
        }

        public List<double> fetchVLoadABSpectrum()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < spectrumChannelSize; i++)
                data.Add(VLoadABSpectrum[i]);
            return data;
        }
        public List<double> fetchVLoadBCSpectrum()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < spectrumChannelSize; i++)
                data.Add(VLoadBCSpectrum[i]);
            return data;
        }
        public List<double> fetchVLoadCASpectrum()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < spectrumChannelSize; i++)
                data.Add(VLoadCASpectrum[i]);
            return data;
        }
        public List<double> fetchILoadASpectrum()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < spectrumChannelSize; i++)
                data.Add(ILoadASpectrum[i]);
            return data;
        }
        public List<double> fetchILoadBSpectrum()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < spectrumChannelSize; i++)
                data.Add(ILoadBSpectrum[i]);
            return data;
        }
        public List<double> fetchILoadCSpectrum()
        {
            List<double> data = new List<double>();
            for (int i = 0; i < spectrumChannelSize; i++)
                data.Add(ILoadCSpectrum[i]);
            return data;
        }

        public double getWaveformPointsPerCycle()
        {
            return tracePointsPerCycle;
        }
        public double getWaveformDataSize()
        {
            return traceChannelSize;
        }

        public double getSpectrumDataSize()
        {
            return spectrumChannelSize;
        }

        #region SerialPortInteractions

        public string[] GetPortNames()
        {
            portNames = SerialPort.GetPortNames();
            return portNames;
        }

        /// <summary>
        /// This will set a port to be the active port and attempt to initilize it.
        /// It will return true once the port is set to what was given in the substring
        /// you need to call isPortSelected() to verify it is in a known status.
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public bool SetPort(string port)
        {
            // Only a present port different from the current one triggers a restart; reselecting
            // the current port returns false.
            if (GetPortNames().Contains(port) && !port.Equals(portSelected))
            {
                portSelected = port;
                RestartComs();
                return true;
            }
            return false;
        }


        /// <summary>
        /// Replaces any earlier port instance. Any failure, including an empty or unknown port
        /// name, returns false instead of throwing.
        /// </summary>
        bool openComs()
        {
            try
            {
                if (port != null)
                {
                    if (port.IsOpen)
                        port.Close();
                    port.Dispose();
                }
                port = new SerialPort(portSelected, baud, parity, 8, StopBits.One);
                port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
                // Applies to each ReadByte in port_DataReceived; a frame cut short throws
                // TimeoutException there.
                port.ReadTimeout = serialPortReadTimeoutTimeMilliseconds;
                if (!port.IsOpen)
                    port.Open();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false when the port is absent or already closed, and in that case nothing is
        /// disposed.
        /// </summary>
        public bool closeComs()
        {
            if (port != null)
                if (port.IsOpen)
                {
                    port.Close();
                    port.Dispose();
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Refuses a second request while one is outstanding, so only one reply is ever awaited.
        /// </summary>
        bool sendCommand(byte[] command)
        {
            try
            {
                
                if (isWaitingForResponse)
                {
                    /// if this ever does happen, the MbusGateway->SendCommand() method needs to have an option to return commands to the fifo, and since the fifo would pop
                    /// off peek, ID, then write after-the-fact, this would not be thread safe with the custom commands it is not handling now.
                    /// 
                    /// we are instead handling it because serial buffers take care of waiting for responses (unless we set them)
                    /// we keep this because it is a good way into considering an event driven serial response watchdog. 
                    return false;
                }
                if (port == null || !port.IsOpen) //we should never get here since Mgateway flow.
                    return false;
                // Set before writing, so a reply handled on the event thread before Write returns
                // cannot be followed by the flag being set again. If Write throws, the flag stays
                // set until the tick watchdog clears it.
                isWaitingForResponse = true;
                
                port.Write(command, 0, command.Length);
                
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }



        /// <summary>
        /// Runs on the serial event thread and may read several frames per event. Frame length
        /// follows the function code. A read reply is ID, code, byte count, data and two CRC bytes,
        /// so 96 registers make 1 + 1 + 1 + 192 + 2 = 197 bytes.
        /// </summary>
        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                commWatchdog.Refresh();
                //Display the packet
                List<byte> rawPacket = new List<byte>();
                int nextByte;
                bool isCustomPacket = false;
                while (port.BytesToRead > 0)
                {
                    rawPacket.Clear();
                    nextByte = port.ReadByte();
                    rawPacket.Add(Convert.ToByte(nextByte));   // [0] SlaveID
                    nextByte = port.ReadByte();
                    rawPacket.Add(Convert.ToByte(nextByte));   //[1] Function Code
                    if (nextByte == (int)FunctionCodes.READ_HOLDING_REGS || nextByte == (int)FunctionCodes.READ_ANALOG_INPUT)  //Read Holding Register
                    {//   READ_HOLDING_REGS = 3,  READ_ANALOG_INPUT = 4,
                        nextByte = port.ReadByte();
                        rawPacket.Add(Convert.ToByte(nextByte));  //[2] Byte Count
                        //verify count
                        int count = nextByte;
                        for (int i = 0; i < count; i++)
                        {
                            nextByte = port.ReadByte();
                            rawPacket.Add(Convert.ToByte(nextByte));   //Data bytes
                        }
                    }
                    else if (nextByte == (int)FunctionCodes.WRITE_HOLDING_REGS)    //Write Holding Register  WRITE_HOLDING_REGS = 6,
                    {
                        nextByte = port.ReadByte();
                        rawPacket.Add(Convert.ToByte(nextByte));  //[2] offset MSB
                        nextByte = port.ReadByte();
                        rawPacket.Add(Convert.ToByte(nextByte));   //[3] offset LSB
                        nextByte = port.ReadByte();
                        rawPacket.Add(Convert.ToByte(nextByte));   //[4] Data MSB
                        nextByte = port.ReadByte();
                        rawPacket.Add(Convert.ToByte(nextByte));  //[5]  Data LSB
                    }
                    else if (nextByte >= 0X81 && nextByte <= 0x86)    // Exception  
                    {
                        nextByte = port.ReadByte();
                        rawPacket.Add(Convert.ToByte(nextByte));   //[2] Exception Response Code
                    }

                    // Function codes not matched above read only the two CRC bytes.
                    nextByte = port.ReadByte();
                    rawPacket.Add(Convert.ToByte(nextByte));   //High CRC
                    try
                    {
                        nextByte = port.ReadByte();
                        rawPacket.Add(Convert.ToByte(nextByte));   //Low CRC
                    }
                    catch (Exception error)
                    {
                        throw error;
                    }

                    if (!isCustomPacket)
                    {
                        activePacket.DecodeRawDataIntoPacket(rawPacket);
                        if (activePacket.HasException())
                        {
                            Console.WriteLine("Exception response recieved: " + activePacket.exceptionResponse + " " + activePacket.GetFunctionCode() + " " + activePacket.GetDataAddress());
                        }
                        else if (activePacket.HasValidData())
                        {
                            receivedPacket.CopyPacket(activePacket);
                            StorePacketData();
                        }
                        else
                        {
                            string packetData = "";
                            foreach (byte bite in rawPacket)
                                packetData = packetData + bite.ToString() + " ";
                            Console.WriteLine("bad packet recieved. " + packetData);
                        }
                    }
                    // Cleared after every frame, good or bad, so the next tick can send. A timeout
                    // mid-frame skips this and leaves it to the tick watchdog.
                    isWaitingForResponse = false;

                }

            }
            catch (Exception er)
            {
                Console.WriteLine(er.Message);
                Console.WriteLine(er.StackTrace);
            }

        }


        /// <summary>
        /// Gets the active comm port's name.
        /// </summary>
        /// <returns>The active comm port's name.</returns>
        public string GetComPort()
        {
            return port.PortName;
        }

        /// <summary>
        /// Closes, then reopens with the current portSelected, baud and parity.
        /// </summary>
        public void RestartComs()
        {
            closeComs();
            openComs();
        }
        #endregion 

    }
}
