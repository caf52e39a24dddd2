/*
 * Wraps one scale as a Windows Forms control made of a weight viewer, a column of soft keys, a
 * traffic light and a serial or TCP transmitter, all configured from LocalSettings sections keyed
 * by the control's Name. Start loads that configuration, opens the transmitter, builds the keys
 * and starts the viewer and a background worker that polls the scale status every Interval
 * milliseconds. Stop halts the light timer, transmitter, viewer and worker. The worker turns
 * status changes into OnStable and OnMotion events and setpoint outputs, marshalled to the UI
 * thread. Input changes from IOManager drive remote tare, remote zero and the photo-eye message,
 * and a timer switches the light when gross weight crosses MinWeight.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SeltaTro.Controls;
using SeltaTro.Forms;
using SeltaTro.Properties;
using SeltaTro.Serial;
using SeltaTro.Utility;
using CbConfiguration;
using CbScale;
using CbScaleConfiguration;
using CbWeightViewer.GraphicControls;
using ManagedFramework.Device.IO;
using RemObjects.SDK;

namespace SeltaTro.Scales
{
    /// <summary>
    /// Each instance adds itself to the static Instances list when constructed and removes itself
    /// in Dispose. Most scale reads call CbScale.ScaleDevice only on Windows CE and only for a
    /// valid scale name. Elsewhere they return 0, or true for stability, so the control can be
    /// hosted off the device.
    /// </summary>
    public class ScaleControl: UserControl
    {
        #region Constants

        /// <summary>
        /// Directory for per-control transmit format files; StartTransmit appends the control's
        /// Name and ".txt" to it.
        /// </summary>
        private const string Folder = "\\NAND_FLASH\\Extern\\Transmits\\";
        private const string PasswordError = "The password that you entered is incorrect. Please contact your supervisor.";
        /// <summary>
        /// The three option names in this text match the button captions that
        /// customKeyboard1_OnKeyPreview compares against.
        /// </summary>
        private const string TareMessage = "Please select a tare function:\r\nAuto Tare -> Capture tare weight from the scale\r\nManual -> enter a manual tare value\r\nClear Tare -> Clear the current tare weight";

        #endregion

        #region Static Variables

        /// <summary>
        /// One settings form shared by every instance. It is created on the first correct external
        /// password and reused after that.
        /// </summary>
        static frmScales scaleForm = null;

        /// <summary>
        /// Holds every constructed control until it is disposed; it is static, so it spans all
        /// forms.
        /// </summary>
        static List<ScaleControl> _Instances = new List<ScaleControl>();

        /// <summary>
        /// Shared by all instances, so it reflects whichever control last ran CheckPhotoEyes.
        /// </summary>
        private static bool _PhotoEyesTriggered = false;
        /// <summary>
        /// Guards the static LogoButton password subscription so it is added once per process,
        /// however many controls are created.
        /// </summary>
        private static bool EventRegistered = false;

        #endregion

        #region Delegates

        public delegate void ButtonClickEventHandler(ScaleButtonEventArgs args);

        public delegate void LightClickHandler(SeltaTro.Controls.TrafficLight sender);

        public delegate void MotionEventHandler();

        public delegate void SetpointChangedEventHandler(Setpoint setpoint);

        #endregion

        #region Properties

        /// <summary>
        /// Returns the static list itself, so a change made by a caller changes it for everyone.
        /// </summary>
        public static List<ScaleControl> Instances
        {
            get { return _Instances; }
        }

        /// <summary>
        /// Weight of one piece, used by Count; a value of zero or less makes Count return 0.
        /// </summary>
        public double AveragePieceWeight { get; set; }

        public bool AutoChangeLight
        {
            get { return _AutoChangeLight; }
            set { _AutoChangeLight = value; }
        }

        private string LightOutput = string.Empty;
        private string GreenLight = string.Empty;
        private string RedLight = string.Empty;
        private bool InvertLights;

        private bool _AutoChangeLight = true;

        /// <summary>
        /// Rounds HiResNet / AveragePieceWeight to a whole number through Convert.ToInt32, which
        /// rounds halves to even. For example, a high-resolution net of 12.6 and a piece weight of
        /// 0.5 give 25.2, so the count is 25. Off Windows CE it is always 0.
        /// </summary>
        public int Count
        {
            get
            {
                if (Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    if (AveragePieceWeight > 0d)
                        return Convert.ToInt32(this.HiResNet / AveragePieceWeight);
                }
                return 0;
            }
        }

        public bool AutoResizeWeight
        {
            get { return _AutoResizeWeight; }
            set { _AutoResizeWeight = value; }
        }

        private bool _AutoResizeWeight = false;

        /// <summary>
        /// Backed by _GoodZero, which DoOnStable clears when the stable net weight is below
        /// MinWeight.
        /// </summary>
        public bool GoodPhotoEyeZero
        {
            get { return _GoodZero; }
        }

        /// <summary>
        /// Set to true by DoOnStable when a stable net weight is under MinWeight.
        /// </summary>
        private bool EmptyScale = true;

        /// <summary>
        /// Reads without waiting for stability, unlike Net. The light timer and Zero() rely on
        /// this.
        /// </summary>
        public double Gross
        {
            get { return this.GetGrossWeight(ScaleName, false); }
        }

        public double HiResNet
        {
            get 
            {
                if (Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    // Read only while a tare is present; with no tare the result is 0. The device
                    // string is filtered down to digits, '.' and '-', so " 12.345 kg" becomes
                    // "12.345" and then 12.345. A string with none of these characters gives 0.
                    if (this.Tare > 0)
                    {
                        string value = CbScale.ScaleDevice.GetHighResNet(ScaleName);
                        string extracted = string.Empty;
                        for (int i = 0; i < value.Length; i++)
                        {
                            char c = value[i];
                            if ((c >= '0' && c <= '9') || c == '.' || c == '-')
                                extracted += c;
                        }
                        if (string.IsNullOrEmpty(extracted)) return 0;
                        return Convert.ToDouble(extracted);
                    }
                }
                return 0;
            }
        }

        public int Interval
        {
            get { return _Interval; }
            set
            {
                // Clamped to 20–1000 ms, the worker's sleep between status polls: 5 becomes 20 and
                // 1500 becomes 1000.
                if (value < 20)
                    _Interval = 20;
                else
                {
                    if (value > 1000)
                        _Interval = 1000;
                    else
                        _Interval = value;
                }
            }
        }

        public bool CanPressLight
        {
            get { return _CanPressLight; }
            set { _CanPressLight = value; }
        }

        public TrafficLight.LightState LightState
        {
            get { return this.trafficLight1.State; }
            set
            {
                // The on-screen light changes first and the outputs follow. With both GreenOutput
                // and RedOutput set, each output is on only for its own colour, or off for it when
                // inverted, so Yellow or Off turn both off, or both on when inverted. With only
                // LightOutput set, it is on for Green, or on for Red when inverted. Output errors
                // are swallowed so the display still changes.
                trafficLight1.State = value;
                try
                {
                    if (!string.IsNullOrEmpty(GreenLight) && !string.IsNullOrEmpty(RedLight))
                    {
                        if (this.InvertLights)
                        {
                            IOManager.SetOutput(GreenLight, !(value == TrafficLight.LightState.Green));
                            IOManager.SetOutput(RedLight, !(value == TrafficLight.LightState.Red));
                        }
                        else
                        {
                            IOManager.SetOutput(GreenLight, (value == TrafficLight.LightState.Green));
                            IOManager.SetOutput(RedLight, (value == TrafficLight.LightState.Red));
                        }
                    }
                    else if (!string.IsNullOrEmpty(LightOutput))
                    {
                        if (this.InvertLights)
                            IOManager.SetOutput(LightOutput, value == TrafficLight.LightState.Red);
                        else
                            IOManager.SetOutput(LightOutput, value == TrafficLight.LightState.Green);
                    }
                }
                catch { }
            }
        }

        public double MaxLoad
        {
            get
            {
                string value = CbScale.ScaleDevice.GetMaxLoad(ScaleName).Trim();
                for (int i = value.Length - 1; i >= 0; i--)
                {
                    if ((value[i] < '0' || value[i] > '9') && value[i] != '.' && value[i] != '-')
                    { value = value.Remove(i, 1); }
                }
                return Convert.ToDouble(value);
            }
        }

        /// <summary>
        /// Waits for stability when RequireStability is set. Reading it can therefore block for up
        /// to StableTime seconds, and it throws if the scale stays in motion.
        /// </summary>
        public double Net
        {
            get { return this.GetNetWeight(ScaleName, this.RequireStability); }
        }

        public bool RequireStability
        {
            get { return _RequireStability; }
            set { _RequireStability = value; }
        }

        public string ScaleName
        {
            get
            {
                // On Windows CE the name is read on each call from the "Scale" section under this
                // control's Name, falling back to "A" when the entry is missing or empty. There a
                // value given to the setter only shows in the getter once it is also written to
                // that setting, as SetScaleName and the Select key do.
                if (Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    string scaleName = LocalSettings.ReadString("Scale", this.Name, "A");
                    if (string.IsNullOrEmpty(scaleName))
                        return "A";
                    else
                        return scaleName;
                }
                return _ScaleName;
            }
            set
            {
                // Null or empty names are ignored. On Windows CE the viewer is pointed at the new
                // scale right away.
                if (!string.IsNullOrEmpty(value))
                {
                    _ScaleName = value;
                    if (Environment.OSVersion.Platform == PlatformID.WinCE)
                    {
                        if (viewer != null)
                        {
                            this.viewer.ScaleInstanceName = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read by the worker thread on every poll; see backgroundWorker1_DoWork.
        /// </summary>
        public List<Setpoint> Setpoints
        {
            get { return _Setpoints; }
        }

        public bool ShowNTEP
        {
            get { return _ShowNTEP; }
            set 
            {
                // Each Show* setter rebuilds the keys. On Windows CE, CreateKeys first reloads all
                // five flags from the "Scales" settings, so there the stored settings replace the
                // value just set.
                _ShowNTEP = value;
                this.CreateKeys();
            }
        }

        private bool _ShowNTEP = false;

        public bool ShowTareButton
        {
            get { return _ShowTareButton; }
            set 
            {
                _ShowTareButton = value;
                this.CreateKeys();
            }
        }

        public bool ShowTrafficLight
        {
            get { return this.trafficLight1.Visible; }
            set { this.trafficLight1.Visible = value; }
        }

        public bool ShowScaleSelect
        {
            get { return _ShowScaleSelect; }
            set 
            {
                _ShowScaleSelect = value;
                this.CreateKeys();
            }
        }

        public bool ShowUnitsSelect
        {
            get { return _ShowUnitsSelect; }
            set
            {
                _ShowUnitsSelect = value;
                this.CreateKeys();
            }
        }

        public bool ShowZeroButton
        {
            get { return _ShowZeroButton; }
            set 
            {
                _ShowZeroButton = value;
                this.CreateKeys();
            }
        }

        /// <summary>
        /// True off Windows CE or for an unknown scale name.
        /// </summary>
        public bool Stable
        {
            get { return this.IsStable(ScaleName); }
        }

        private bool _Started;

        public bool Started
        {
            get { return _Started; }
        }

        /// <summary>
        /// Always false off Windows CE.
        /// </summary>
        public bool PresetTare
        {
            get { return this.CheckForTare(ScaleName); }
        }

        public double Tare
        {
            get { return this.GetTareWeight(ScaleName); }
            // Setting 0 clears the tare instead of storing a zero tare.
            set { this.SetTareWeight(ScaleName, value); }
        }

        public string TarePassword { get; set; }

        public string ZeroPassword { get; set; }

        /// <summary>
        /// Seconds that WaitForStability waits before giving up; defaults to 3.
        /// </summary>
        public int StableTime
        {
            get { return _StableTime; }
            set { _StableTime = value; }
        }

        public static bool PhotoEyesTriggered
        {
            get { return _PhotoEyesTriggered; }
            private set { _PhotoEyesTriggered = value; }
        }

        #endregion

        #region Events

        public event ButtonClickEventHandler ButtonClick;

        public event MotionEventHandler OnMotion;

        public event MotionEventHandler OnStable;

        public event SetpointChangedEventHandler SetpointActivated;

        public event SetpointChangedEventHandler SetpointDeactivated;

        public event LightClickHandler OnLightClicked;

        /// <summary>
        /// Called from the worker thread. Invoke re-enters this method on the UI thread and blocks
        /// the worker until it returns, so the state change, the output and the event all happen on
        /// the UI thread. The state is set before the event so handlers already see Activated.
        /// </summary>
        private void DoSetpointActivated(Setpoint setpoint)
        {
            if (InvokeRequired)
                this.Invoke(new SetpointChangedEventHandler(DoSetpointActivated), setpoint);
            else
            {
                setpoint.State = Setpoint.SetpointState.Activated;
                if (!string.IsNullOrEmpty(setpoint.Output))
                    ManagedFramework.Device.IO.IOManager.SetOutput(setpoint.Output, true);
                if (SetpointActivated != null)
                    SetpointActivated(setpoint);
            }
        }

        /// <summary>
        /// Mirrors DoSetpointActivated: it marks the setpoint Deactivated, turns its output off and
        /// raises SetpointDeactivated on the UI thread.
        /// </summary>
        private void DoSetpointDeactivated(Setpoint setpoint)
        {
            if (InvokeRequired)
                this.Invoke(new SetpointChangedEventHandler(DoSetpointDeactivated), setpoint);
            else
            {
                setpoint.State = Setpoint.SetpointState.Deactivated;
                if (!string.IsNullOrEmpty(setpoint.Output))
                    ManagedFramework.Device.IO.IOManager.SetOutput(setpoint.Output, false);
                if (SetpointDeactivated != null)
                    SetpointDeactivated(setpoint);
            }
        }

        /// <summary>
        /// Raised from the worker on a stable-to-motion change and re-entered on the UI thread
        /// through Invoke.
        /// </summary>
        private void DoOnMotion()
        {
            if (InvokeRequired)
                this.Invoke(new MotionEventHandler(DoOnMotion));
            else
            {
                if (OnMotion != null)
                    OnMotion();
            }
        }

        private void DoOnStable()
        {
            // The empty-scale check runs before the thread switch, so when Invoke is needed it
            // runs once on the worker and again on the UI thread. Net may wait for stability and
            // throw, and the worker's catch then drops this event for that poll. For example, with
            // MinWeight 500, a stable net of 120 marks the scale empty.
            if (Net < MinWeight)
            {
                EmptyScale = true;
                _GoodZero = false;
            }
            if (InvokeRequired)
                this.Invoke(new MotionEventHandler(DoOnStable));
            else
            {
                if (OnStable != null)
                    OnStable();
            }
        }

        #endregion

        #region Internal Fields

        /// <summary>
        /// Loaded by Start, default 500, in the units of the weights it is compared with. The light
        /// timer compares Gross with it and DoOnStable compares Net with it.
        /// </summary>
        private int MinWeight;
        /// <summary>
        /// Contact settings for the photo eyes. With 0, a true input means the eye is triggered;
        /// with any other value, a false input does.
        /// </summary>
        private int EntryContact;
        private int ExitContact;
        /// <summary>
        /// Texts that CheckPhotoEyes shows when only one eye is triggered.
        /// </summary>
        private string ExitMessage;
        private string EntryMessage;
        /// <summary>
        /// Photo-eye input ids. The input-change handler checks the eyes only when both ids are
        /// set, while Start checks them every time.
        /// </summary>
        private string EntryIO;
        private string ExitIO;

        /// <summary>
        /// Previous status sample. Start fills it before the worker runs, because every poll
        /// compares its new sample with this one.
        /// </summary>
        private ScaleDefinition.IScaleStatus status;

        private SeltaTro.Controls.TrafficLight trafficLight1;
        private SeltaTro.Utility.BackgroundWorker backgroundWorker1;
        private SeltaTro.Controls.CustomKeyboard customKeyboard1;
        private CbWeightViewer.GraphicControls.WeightViewer viewer;
        private SeltaTro.Serial.CustomTransmit customTransmit1;
        private System.Windows.Forms.Timer timerLights;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Cleared by DoOnStable on an empty stable scale and exposed as GoodPhotoEyeZero.
        /// </summary>
        private bool _GoodZero = false;

        #endregion

        public ScaleControl()
        {
            InitializeComponent();
            try
            {
                _Instances.Add(this);
                // MsgDlg.Instance is used by CheckPhotoEyes; here its absence is only logged.
                if (MsgDlg.Instance == null)
                    Trace.WriteLine("MsgDlg was null");
            }
            catch (Exception error) { Trace.WriteLine(error.ToString()); }
            try
            {
                // Pins both weight labels to the viewer's bottom edge with a 4-pixel margin and
                // keeps their X. viewer_Resize does the same when auto resize is off.
                this.viewer.NetWeightUnitLabelLocation = new Point(this.viewer.NetWeightUnitLabelLocation.X,
                                this.viewer.Height - this.viewer.NetWeightUnitLabelSize.Height - 4);
                this.viewer.NetWeightLabelLocation = new Point(this.viewer.NetWeightLabelLocation.X,
                                this.viewer.Height - this.viewer.NetWeightLabelSize.Height - 4);
                if (Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    Trace.WriteLine("Register scale callbacks with the admin dialog");
                    // Each instance registers these admin entries, and all of them route to this
                    // instance's diade_ExecuteAction, which dispatches on the item's Caption.
                    // Buttons and Zero Timer are registered for both SuperAdmin and Administrator,
                    // and Zero Scale is registered under group "0" for Administrator.
                    AdminDialog.RegisterCallback("Scales", "Configuration", AdminGroup.SuperAdmin, Resources.monitor_config_128,
                        diade_ExecuteAction);
                    AdminDialog.RegisterCallback("Scales", "Metro", AdminGroup.SuperAdmin, Resources.balance_128,
                       diade_ExecuteAction);
                    AdminDialog.RegisterCallback("Scales", "Diagnostics", AdminGroup.SuperAdmin, Resources.balance_zoom_128,
                        diade_ExecuteAction);
                    AdminDialog.RegisterCallback("Scales", "Events", AdminGroup.SuperAdmin, Resources.balance_info_128,
                        diade_ExecuteAction);
                    AdminDialog.RegisterCallback("Scales", "Buttons", AdminGroup.SuperAdmin, Resources.balance_fav_128,
                        diade_ExecuteAction);
                    AdminDialog.RegisterCallback("Scales", "Zero Timer", AdminGroup.SuperAdmin, Resources.balance_clock_128,
                        diade_ExecuteAction);
                    AdminDialog.RegisterCallback("Scales", "Buttons", AdminGroup.Administrator, Resources.balance_fav_128,
                        diade_ExecuteAction);
                    AdminDialog.RegisterCallback("Scales", "Zero Timer", AdminGroup.Administrator, Resources.balance_clock_128,
                        diade_ExecuteAction);
                    AdminDialog.RegisterCallback("0", "Zero Scale", AdminGroup.Administrator, Resources.balance_fav_128,
                        diade_ExecuteAction);
                    AdminDialog.RegisterPanel(typeof(ucRemoteCommands));
                    AdminDialog.RegisterPanel(typeof(TxSettings));
                    AdminDialog.RegisterPanel(typeof(IOSettings));
                    Trace.WriteLine("Set up the I/O status changed event handler");
                    // One subscription per instance; Dispose removes it with an equal delegate.
                    IOManager.StatusChanged += new ManagedFramework.Device.IO.IOManager.StatusChangedHandler(IOManager_StatusChanged);
                    TypeManager.TypeAssemblies.Add(typeof(ScaleService).Assembly);
                    BaseTransmit.RegisterExtension(new ScalePrintFunctions());
                    // The handler is static and the flag is never reset, so one subscription
                    // serves every instance for the life of the process.
                    if (!EventRegistered)
                    {
                        EventRegistered = true;
                        LogoButton.OnExternalPassword += new LogoButton.PasswordEventHandler(LogoButton_OnExternalPassword);
                    }
                }
            }
            catch (Exception error)
            {
                ErrorDialog.ShowException(error);
            }
        }

        private static void LogoButton_OnExternalPassword(string password)
        {
            // The password is kept in LocalSettings ("Passwords", "Scales"), 6837 until one is stored.
            if (password == LocalSettings.ReadString("Passwords", "Scales", "6837"))
            {
                // The form is created once and reused, and it is shown and started again on each
                // correct entry.
                if (scaleForm == null)
                    scaleForm = new frmScales();
                scaleForm.Show();
                scaleForm.Start();
            }
        }

        private void diade_ExecuteAction(AdminPageItem item)
        {
            // Stops this control while the admin tool runs and restarts it in finally, so the
            // control runs again even if the tool throws. Start reloads every setting, so changes
            // made in the tool take effect.
            this.Stop();
            try
            {
                switch (item.Caption)
                {
                    case "Configuration":
                        CbConfiguration.GraphicCommand.ShowTool();
                        break;
                    case "Diagnostics":
                        // The selection starts at scale "A", not at this control's scale.
                        string scaleName = CbScale.GraphicCommand.ShowScaleSelection("A");
                        CbScale.GraphicCommand.ShowDiagnostic(scaleName);
                        break;
                    case "Events":
                        CbScale.GraphicCommand.ShowEvents();
                        break;
                    case "Metro":
                        CbScaleConfiguration.GraphicCommand.ShowMetroMenu();
                        break;
                    case "Buttons":
                        ShowButtonSettings();
                        break;
                    case "Zero Scale":
                        this.Zero();
                        break;
                    case "Zero Timer":
                        // Seconds of the countdown that Zero() shows before zeroing; 0 turns the
                        // countdown off. Entries are clamped to 0–60, so 90 is stored as 60 and −5
                        // as 0.
                        int value = LocalSettings.ReadInt("Zero", "Timer", 0);
                        if (KeyboardDialog.GetIntegerValue("Zero Timer (in Seconds)", ref value) == DialogResult.OK)
                        {
                            if (value < 0) value = 0;
                            if (value > 60) value = 60;
                            LocalSettings.WriteInt("Zero", "Timer", value);
                        }
                        break;
                    default:
                        MessageDialog.ShowMessage("Admin Error", "Unrecognized action");
                        break;
                }
            }
            finally
            { this.Start(); }
        }

        private void ShowButtonSettings()
        {
            using (ScaleButtonSettings settings = new ScaleButtonSettings())
            {
                PopupDlg.ShowPanel(settings);
                // Rebuilds the keys after the panel closes so changed button settings show at
                // once.
                this.CreateKeys();
            }
        }

        private void ShowNTEPMenu()
        {
            using (NTEPMenuControl ntepMenu = new NTEPMenuControl())
            {
                ntepMenu.ScaleName = this.ScaleName;
                PopupDlg.ShowPanel(ntepMenu);
            }
        }

        /// <summary>
        /// Receives every input change on any id, but acts only while started. Remote tare and zero
        /// fire only on a true status for the ids stored under "Remote". The photo eyes are
        /// rechecked on both edges. A tare or zero that throws, for example because the scale stays
        /// unstable, is only traced.
        /// </summary>
        private void IOManager_StatusChanged(string ID, bool Status)
        {
            try
            {
                if (this._Started)
                {
                    //Ignore false
                    if (Status)
                    {
                        if (ID == LocalSettings.ReadString("Remote", "Tare", string.Empty))
                            this.AutoTare();
                        if (ID == LocalSettings.ReadString("Remote", "Zero", string.Empty))
                            this.Zero();
                    }
                    //Check the photo eyes
                    if (!string.IsNullOrEmpty(EntryIO) && !string.IsNullOrEmpty(ExitIO))
                    {
                        this.CheckPhotoEyes();
                    }
                }
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.ToString());
            }
        }

        private void CheckPhotoEyes()
        {
            try
            {
                // An eye counts as triggered when its input differs from its contact setting read
                // as a bool. With contact 0 a true input triggers; with contact 1 a false input
                // does. Both triggered shows a fixed sensor-check message, one triggered shows
                // that eye's message, and none hides the message and clears the shared flag. A
                // null MsgDlg.Instance or an IO error is caught and traced.
                bool entry = IOManager.GetInput(EntryIO) != System.Convert.ToBoolean(EntryContact);
                bool exit = IOManager.GetInput(ExitIO) != System.Convert.ToBoolean(ExitContact);
                if (entry && exit)
                {
                    PhotoEyesTriggered = true;
                    MsgDlg.Instance.ShowMessage("CHECK PHOTO EYE SENSOR");
                }
                else if (entry)
                {
                    PhotoEyesTriggered = true;
                    MsgDlg.Instance.ShowMessage(EntryMessage);
                }
                else if (exit)
                {
                    PhotoEyesTriggered = true;
                    MsgDlg.Instance.ShowMessage(ExitMessage);
                }
                else
                {
                    PhotoEyesTriggered = false;
                    MsgDlg.Instance.HideMessage();
                }
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.ToString());
            }
        }

        #region Methods

        /// <summary>
        /// Initial values for the properties above. On Windows CE, CreateKeys overwrites the Show*
        /// flags from settings.
        /// </summary>
        private bool _CanPressLight = true;
        private int _Interval = 100;
        private bool _RequireStability = true;
        private string _ScaleName = "A";
        private List<Setpoint> _Setpoints = new List<Setpoint>();
        private bool _ShowTareButton = true;
        private bool _ShowScaleSelect = false;
        private bool _ShowUnitsSelect = false;
        private bool _ShowZeroButton = true;
        private int _StableTime = 3;

        /// <summary>
        /// Waits for stability first when it is required. WaitForStability throws if the scale
        /// stays in motion, and then no tare is taken.
        /// </summary>
        public void AutoTare()
        {
            if (this.RequireStability)
            {
                this.WaitForStability(ScaleName);
            }
            CbScale.ScaleDevice.Autotare(ScaleName);
        }

        /// <summary>
        /// Same as AutoTare() but for any scale, with the stability wait chosen by the caller.
        /// </summary>
        public void AutoTare(string scale, bool stable)
        {
            if (stable)
            {
                this.WaitForStability(scale);
            }
            CbScale.ScaleDevice.Autotare(scale);
        }

        public bool CheckForTare(string scale)
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
                return CbScale.ScaleDevice.CheckPresetTare(scale);
            return false;
        }

        public void ClearTare()
        { this.ClearTare(this.ScaleName); }
        /// <summary>
        /// Device errors are shown to the user instead of being thrown.
        /// </summary>
        public void ClearTare(string scale)
        {
            try
            { CbScale.ScaleDevice.ClearTare(scale); }
            catch (Exception error) { ErrorDialog.ShowException(error); }
        }

        public float GetGrossWeight(string scale, bool stable)
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE && CbScale.ScaleDevice.ValidName(scale))
            {
                if (stable)
                {
                    this.WaitForStability(scale);
                }
                ScaleDefinition.IScaleStatus status = CbScale.ScaleDevice.GetStatus(scale);
                // An invalid-weight status yields 0 instead of the device value; GetNetWeight has
                // no such check.
                if (status.InvalidWeight) return 0;
                return CbScale.ScaleDevice.GetGross(scale).fValue;
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 off Windows CE or for an unknown name. With stable set it can block up to
        /// StableTime seconds and throw.
        /// </summary>
        public float GetNetWeight(string scale, bool stable)
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE && CbScale.ScaleDevice.ValidName(scale))
            {
                if (stable)
                {
                    this.WaitForStability(scale);
                }
                return CbScale.ScaleDevice.GetNet(scale).fValue;
            }
            return 0;
        }

        public float GetTareWeight(string scale)
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE && CbScale.ScaleDevice.ValidName(scale))
                return CbScale.ScaleDevice.GetTare(scale).fValue;
            return 0;
        }

        /// <summary>
        /// Reports stable off Windows CE or for an unknown name, so WaitForStability returns at
        /// once there.
        /// </summary>
        public bool IsStable(string scale)
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE && CbScale.ScaleDevice.ValidName(scale))
                return CbScale.ScaleDevice.GetStatus(scale).StableWeight;
            return true;

        }

        /// <summary>
        /// Accepts only names in the device's ScaleList. An accepted name is also written to the
        /// "Scale" setting under this control's Name, which the ScaleName getter reads on Windows
        /// CE. Otherwise it returns false and changes nothing.
        /// </summary>
        public bool SetScaleName(string Scale)
        {
            bool Found = false;
            foreach (string scale in CbScale.ScaleDevice.ScaleList())
            {
                if (scale == Scale)
                {
                    Found = true;
                    break;
                }
            }
            if (Found)
            {
                ScaleName = Scale;
                LocalSettings.WriteString("Scale", this.Name, Scale);
            }
            return Found;
        }

        public void SetTareWeight(string scale, double value)
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE && CbScale.ScaleDevice.ValidName(scale))
            {
                // A value of 0 clears the tare. Any other value is sent as a primary tare in its
                // default ToString form. Off Windows CE or for an unknown name, nothing happens.
                if (value == 0)
                    this.ClearTare(scale);
                else
                    CbScale.ScaleDevice.SetTare(scale, ScaleDefinition.TareType.Primary, value.ToString());
            }
        }

        /// <summary>
        /// Looks up a public method by name on the viewer's runtime type and invokes it, and does
        /// nothing when the name is not found. An overloaded name makes GetMethod throw
        /// AmbiguousMatchException.
        /// </summary>
        protected virtual void CallMethod(string name, params object[] parameters)
        {
            System.Reflection.MethodInfo method = this.viewer.GetType().GetMethod(name);
            if (method != null)
            {
                method.Invoke(this.viewer, parameters);
            }
        }

        /// <summary>
        /// A missing viewer or property is ignored.
        /// </summary>
        protected virtual void SetProperty(string name, object value)
        {
            if (viewer != null)
            {
                System.Reflection.PropertyInfo property = this.viewer.GetType().GetProperty(name);
                if (property != null)
                    property.SetValue(this.viewer, value, null);
            }
        }

        /// <summary>
        /// Returns null both for a missing viewer or property and for a property whose value is
        /// null.
        /// </summary>
        protected virtual object GetProperty(string name)
        {
            if (viewer != null)
            {
                System.Reflection.PropertyInfo property = this.viewer.GetType().GetProperty(name);
                if (property == null)
                    return null;
                else
                    return property.GetValue(this.viewer, null);
            }
            return null;
        }

        /// <summary>
        /// These layout properties pass through to the viewer. With no viewer, getters return
        /// fallbacks and setters do nothing.
        /// </summary>
        public Color WeightColor
        {
            get 
            {
                if (viewer != null)
                {
                    return this.viewer.NetWeightForeColor;
                }
                else
                    return Color.Black;
            }
            set 
            {
                if (viewer != null)
                {
                    this.viewer.NetWeightForeColor = value;
                }
            }
        }

        /// <summary>
        /// The fallback sizes and locations match the values InitializeComponent gives the viewer.
        /// </summary>
        public Size WeightSize
        {
            get {
                if (viewer != null)
                {
                    return this.viewer.NetWeightLabelSize;
                }
                else
                    return new Size(341, 61);
            }
            set {
                if (viewer != null)
                {
                    this.viewer.NetWeightLabelSize = value;
                }
            }
        }

        public Size UnitsSize
        {
            get
            {
                if (viewer != null)
                {
                    return this.viewer.NetWeightUnitLabelSize;
                }
                else
                    return new Size(80, 51);
            }
            set
            {
                if (viewer != null)
                {
                    this.viewer.NetWeightUnitLabelSize = value;
                }
            }
        }

        public Point WeightLocation
        {
            get
            {
                if (viewer != null)
                {
                    return this.viewer.NetWeightLabelLocation;
                }
                else
                    return new Point(72, 76);
            }
            set
            {
                if (viewer != null)
                {
                    this.viewer.NetWeightLabelLocation = value;
                }
            }
        }

        public Point UnitsLocation
        {
            get
            {
                if (viewer != null)
                {
                    return this.viewer.NetWeightUnitLabelLocation;
                }
                else
                    return new Point(414, 86);
            }
            set
            {
                if (viewer != null)
                {
                    this.viewer.NetWeightUnitLabelLocation = value;
                }
            }
        }

        public Font WeightFont
        {
            get
            {
                if (viewer != null)
                {
                    return this.viewer.NetWeightLabelFont;
                }
                else
                    return null;
            }
            set
            {
                if (viewer != null)
                {
                    this.viewer.NetWeightLabelFont = value;
                }
            }
        }

        public Font UnitsFont
        {
            get
            {
                if (viewer != null)
                {
                    return this.viewer.NetWeightUnitLabelFont;
                }
                else
                    return null;
            }
            set
            {
                if (viewer != null)
                {
                    this.viewer.NetWeightUnitLabelFont = value;
                }
            }
        }

        /// <summary>
        /// Skips the threshold and countdown checks that Zero() makes and returns the device's
        /// result.
        /// </summary>
        public bool Zero(string scale, bool stable)
        {
            if (stable)
            {
                this.WaitForStability(scale);
            }
            return CbScale.ScaleDevice.Zero(scale);
        }

        private void zeroKey_Click(object sender, EventArgs e)
        {
            // When ZeroPassword is set, a wrong entry stops here with a message. ButtonClick
            // subscribers may set Handled to replace the default zero; otherwise Zero() runs, and
            // its exceptions reach the caller.
            if (!string.IsNullOrEmpty(ZeroPassword))
            {
                string password = PasswordDialog.GetPassword();
                if (password != ZeroPassword)
                {
                    MessageDialog.ShowMessage("Zero Scale", PasswordError, "OK");
                    return;
                }
            }
            ScaleButtonEventArgs args = new ScaleButtonEventArgs(ScaleButtonEventArgs.ScaleButton.Zero);
            if (ButtonClick != null)
                ButtonClick(args);
            if (!args.Handled)
                this.Zero();
        }

        public void Start()
        {
            try
            {
                // Every per-control setting comes from the section named after this control's
                // Name, so controls with different names keep separate configurations.
                LightOutput = LocalSettings.ReadString(Name, "LightOutput", string.Empty);
                GreenLight = LocalSettings.ReadString(Name, "GreenOutput", string.Empty);
                RedLight = LocalSettings.ReadString(Name, "RedOutput", string.Empty);
                InvertLights = LocalSettings.ReadBool(Name, "InvertLights", false);
                EntryIO = LocalSettings.ReadString(Name, "EntryIO", string.Empty);
                EntryMessage = LocalSettings.ReadString(Name, "EntryMessage", string.Empty);
                ExitIO = LocalSettings.ReadString(Name, "ExitIO", string.Empty);
                ExitMessage = LocalSettings.ReadString(Name, "ExitMessage", string.Empty);
                EntryContact = LocalSettings.ReadInt(Name, "EntryContact", 0);
                ExitContact = LocalSettings.ReadInt(Name, "ExitContact", 0);
                MinWeight = LocalSettings.ReadInt(Name, "MinWeight", 500);
                // Green on screen and on the outputs. The timer then turns it red once gross
                // reaches MinWeight.
                LightState = TrafficLight.LightState.Green;
                if (AutoChangeLight)
                {
                    this.timerLights.Enabled = true;
                }

                this.StartTransmit();
                this.CreateKeys();

                
                customKeyboard1.Visible = (customKeyboard1.Keys.Count > 0);
                // Overrides the designer's tare label layout, widening it from 320 to 374 pixels.
                this.viewer.TareWeightLabelLocation = new Point(133, 3);
                this.viewer.TareWeightLabelSize = new Size(374, 40);
                this.viewer.TareWeightLabelFont = new Font("Tahoma", 25F, FontStyle.Bold);
                this.viewer.TareWeightForeColor = Color.Black;

                // Sets the backing field directly; the ScaleName getter uses it only off Windows
                // CE.
                this._ScaleName = LocalSettings.ReadString("Scale", this.Name, "A");
                // With an unknown name nothing below runs. The viewer and worker stay stopped and
                // Started stays false, so Stop has nothing to undo and input events are ignored.
                if (CbScale.ScaleDevice.ValidName(ScaleName))
                {
                    this.viewer.ScaleInstanceName = ScaleName;
                    Trace.WriteLine("Scale " + ScaleName + " status");
                    // Must be set before the worker starts, because each poll compares its sample
                    // with this one.
                    this.status = CbScale.ScaleDevice.GetStatus(ScaleName);
                    viewer.ScaleInstanceName = ScaleName;
                    Trace.WriteLine("Starting " + this.viewer.ScaleInstanceName);
                    this.viewer.Start();
                    Trace.WriteLine(this.viewer.ScaleInstanceName + " started!");
                    this.backgroundWorker1.RunWorkerAsync();
                    _Started = true;
                }
                // Runs even when the scale did not start, so the photo-eye message matches the
                // inputs at once.
                CheckPhotoEyes();
            }
            catch (Exception error)
            {
                ErrorDialog.ShowException(error);
            }
        }

        public void Stop()
        {
            // Does nothing unless Start got as far as starting the worker. The outputs are
            // switched to red before the transmitter closes. The loop in backgroundWorker1_DoWork
            // checks CancellationPending only at the top of each pass, so a pass in progress
            // finishes, sleep included.
            if (this.Started)
            {
                this.timerLights.Enabled = false;
                this.LightState = TrafficLight.LightState.Red;
                this.StopTransmit();
                this._Started = false;
                if (this.viewer != null)
                {
                    Trace.WriteLine("Stopping " + this.viewer.ScaleInstanceName);
                    this.viewer.Stop();
                }
                Trace.WriteLine("Cancel background worker");
                this.backgroundWorker1.CancelAsync();
            }
        }

        public void WaitForStability(string scale)
        {
            // Polls IsStable repeatedly, with no sleep, and returns as soon as it reports stable.
            // If StableTime seconds pass first it throws, so callers skip their tare or zero. With
            // StableTime 3, the caller, often the UI thread, is held for at most about 3 seconds.
            DateTime stableDate = DateTime.Now.AddSeconds(StableTime);
            while (DateTime.Now <= stableDate)
            {
                if (this.IsStable(scale))
                {
                    return;
                }
            }
            throw new Exception("Scale not stable");
        }

        public bool Zero()
        {
            // Zeroing is allowed only while gross is at most ZeroPercent of MaxLoad. With
            // ZeroPercent 2 and a max load of 150 the limit is 3.0, so a gross of 2.5 zeros and a
            // gross of 4 shows the threshold error.
            if (ScaleButtonSettings.ZeroPercent / 100d * this.MaxLoad >= this.Gross)
            {
                int timer = LocalSettings.ReadInt("Zero", "Timer", 0);
                // With a Zero Timer above 0, a countdown message first asks for the scale to be
                // cleared; choosing CANCEL returns false without zeroing.
                if (timer > 0)
                {
                    string message = string.Format("Please clear the scale within {0} seconds!", timer);
                    if (MessageDialog.ShowMessage("Zero Scale", message, timer, 0, "OK", "CANCEL").Caption == "CANCEL")
                        return false;
                }
                return this.Zero(ScaleName, this.RequireStability);
            }
            else
            {
                MessageDialog.ShowMessage("Error", "Weight Above Max Zero Threshold");
                return false;
            }
        }

        #endregion

        #region Thread handling

        private void backgroundWorker1_DoWork()
        {
            // Runs on the worker thread until Stop requests cancellation. Each pass compares the
            // new status with the previous sample: a change to stable raises OnStable and a change
            // to motion raises OnMotion. Any exception ends that pass silently, and the loop
            // sleeps Interval ms before the next one.
            while (!this.backgroundWorker1.CancellationPending)
            {
                try
                {
                    ScaleDefinition.IScaleStatus status = CbScale.ScaleDevice.GetStatus(ScaleName);
                    if (status.StableWeight && !this.status.StableWeight)
                        this.DoOnStable();
                    if (this.status.StableWeight && !status.StableWeight)
                        this.DoOnMotion();
                    // The compared sample becomes the previous one, so no edge is lost between
                    // two reads.
                    this.status = status;
                    // Activate and Deactivate are separate modes, which gives hysteresis. With
                    // Activate Above at HiValue 100 and Deactivate Below at LoValue 80, a net of
                    // 120 activates, 90 keeps it active and 70 deactivates. The list is enumerated
                    // on this thread, so a change to it during the loop makes List throw, and the
                    // rest of that pass is skipped.
                    foreach (Setpoint setpoint in this.Setpoints)
                    {
                        if (setpoint.State != Setpoint.SetpointState.Activated && this.SetpointHolds(setpoint, setpoint.Activate, status))
                            this.DoSetpointActivated(setpoint);
                        else if (setpoint.State == Setpoint.SetpointState.Activated && this.SetpointHolds(setpoint, setpoint.Deactivate, status))
                            this.DoSetpointDeactivated(setpoint);
                    }
                }
                catch { }
                System.Threading.Thread.Sleep(this.Interval);
            }
        }

        /// <summary>
        /// Whether a setpoint mode holds now, on the net weight of the setpoint's scale (read
        /// without waiting for stability) or on this scale's status sample.
        /// </summary>
        private bool SetpointHolds(Setpoint setpoint, Setpoint.SetpointMode mode, ScaleDefinition.IScaleStatus status)
        {
            // Net is read for every mode, including OnInput and the status modes. Off Windows CE
            // or for an unknown scale it is 0.
            double net = this.GetNetWeight(setpoint.ScaleName, false);
            // Between is inclusive while Above and Below are strict. With LoValue 10 and HiValue
            // 20, a net of 20 is Between, 20.5 is Above and Outside, and 10 is neither Below nor
            // Outside.
            bool between = net >= setpoint.LoValue && net <= setpoint.HiValue;
            switch (mode)
            {
                case Setpoint.SetpointMode.Above: return net > setpoint.HiValue;
                case Setpoint.SetpointMode.Below: return net < setpoint.LoValue;
                case Setpoint.SetpointMode.Between: return between;
                case Setpoint.SetpointMode.Outside: return !between;
                case Setpoint.SetpointMode.OnInput: return IOManager.GetInput(setpoint.Input);
                // Motion and stable modes use this control's status sample, not the setpoint's own
                // scale.
                case Setpoint.SetpointMode.OnMotion: return !status.StableWeight;
                case Setpoint.SetpointMode.OnStable: return status.StableWeight;
                default: return false;
            }
        }

        #endregion

        #region Keyboard Handling

        /// <summary>
        /// Rebuilds the key column from scratch in a fixed order: folder key, Zero, Tare, Select,
        /// Units, each in column 0 on the next row. For example, with only Zero and Tare shown they
        /// take rows 0 and 1, and Rows becomes 2. The keyboard is hidden when no key is shown.
        /// </summary>
        private void CreateKeys()
        {
            try
            {
                //Only refresh scale settings from winCE
                if (Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    // These defaults differ from the field initialisers: on Windows CE the folder
                    // key is shown, and Zero and Tare are hidden unless their settings say
                    // otherwise.
                    this._ShowNTEP = LocalSettings.ReadBool("Scales", "NTEP", true);
                    this._ShowScaleSelect = LocalSettings.ReadBool("Scales", "SelectButton", false);
                    this._ShowTareButton = LocalSettings.ReadBool("Scales", "TareButton", false);
                    this._ShowZeroButton = LocalSettings.ReadBool("Scales", "ZeroButton", false);
                    this._ShowUnitsSelect = LocalSettings.ReadBool("Scales", "UnitsButton", false);
                }
                this.customKeyboard1.Keys.Clear();
                KeyboardKey key;
                int position = 0;
                if (this.ShowNTEP)
                {
                    key = new KeyboardKey();
                    // customKeyboard1_OnKeyPreview recognises this key by its empty caption, so
                    // any other key with an empty caption would open the same menu.
                    key.Caption = "";
                    key.ImageDown = Resources.folder_64;
                    key.ImageUp = Resources.folder_64;
                    key.Column = 0;
                    key.Row = position++;
                    customKeyboard1.AddKey(key);
                }
                if (this.ShowZeroButton)
                {
                    key = new KeyboardKey();
                    key.Caption = "Zero";
                    key.Column = 0;
                    key.Row = position++;
                    customKeyboard1.AddKey(key);
                }
                if (this.ShowTareButton)
                {
                    key = new KeyboardKey();
                    key.Caption = "Tare";
                    key.Column = 0;
                    key.Row = position++;
                    customKeyboard1.AddKey(key);
                }
                if (this.ShowScaleSelect)
                {
                    key = new KeyboardKey();
                    key.Caption = "Select";
                    key.Column = 0;
                    key.Row = position++;
                    customKeyboard1.AddKey(key);
                }
                if (this.ShowUnitsSelect)
                {
                    key = new KeyboardKey();
                    key.Caption = "Units";
                    key.Column = 0;
                    // Units is always last, so the row counter is not advanced.
                    key.Row = position;
                    customKeyboard1.AddKey(key);
                }
                this.customKeyboard1.Rows = this.customKeyboard1.Keys.Count;
                this.customKeyboard1.Visible = this.customKeyboard1.Keys.Count > 0;
                if (this.customKeyboard1.Visible)
                    customKeyboard1.Refresh();
            }
            catch (Exception error)
            {
                ErrorDialog.ShowException(error);
            }
        }

        private void customKeyboard1_OnKeyPreview(KeyPreviewArgs args)
        {
            // Every key press is marked Ignore and handled here by its caption.
            args.Ignore = true;
            switch (args.key.Caption)
            {
                case "":
                    this.ShowNTEPMenu();
                    break;
                case "Select":
                    // The chosen scale is saved as SetScaleName does, but without the ScaleList
                    // check. An empty result keeps the current scale.
                    string scale = CbScaleConfiguration.GraphicCommand.ShowScaleSelection(this.ScaleName);
                    if (!string.IsNullOrEmpty(scale))
                    {
                        this.ScaleName = scale;
                        LocalSettings.WriteString("Scale", this.Name, scale);
                    }
                    break;
                case "Tare":
                    ButtonBarItem button = MessageDialog.ShowMessage("Tare Mode", TareMessage,
                        -1, 0, "Auto Tare", "Manual", "Clear Tare");
                    if (button.Caption == "Auto Tare")
                        this.AutoTare();
                    if (button.Caption == "Clear Tare")
                        this.ClearTare();
                    if (button.Caption == "Manual")
                    {
                        // A manual entry of 0 clears the tare through SetTareWeight.
                        double value = 0;
                        if (KeyboardDialog.GetNumericValue("New Tare", ref value) == DialogResult.OK)
                            this.SetTareWeight(ScaleName, value);
                    }
                    break;
                case "Zero":
                    try
                    {
                        // Zero errors, such as the time-out thrown by WaitForStability, are shown
                        // as a message here.
                        this.zeroKey_Click(this, EventArgs.Empty);
                    }
                    catch (Exception error)
                    {
                        MessageDialog.ShowMessage("Error", error.Message);
                    }
                    break;
                case "Units":
                    CbScale.ScaleDevice.ChangeUnit(ScaleName);
                    break;
                default:
                    MessageDialog.ShowMessage("ERROR", "Unknown key");
                    break;
            }
        }

        #endregion

        #region Resize

        /// <summary>
        /// With auto resize, the font size is the smaller of a width-based and a height-based
        /// linear fit, and the label boxes are derived from it. For example, with a width of 492
        /// and a height of 144, refWidth is 420, widthFontSize is about 54.8 and heightFontSize is
        /// about 105.8, so the font is about 54.8.
        /// </summary>
        private void viewer_Resize(object sender, EventArgs e)
        {
            if (AutoResizeWeight)
            {
                double refWidth = this.viewer.Width - 72;
                double widthFontSize = 0.13351134d * refWidth - 1.32220738d;
                double heightFontSize = 0.73529411d * this.viewer.Height - 0.11764705d;
                float fontSize = 0f;
                if (widthFontSize < heightFontSize)
                {
                    fontSize = (float)widthFontSize;
                }
                else
                {
                    fontSize = (float)heightFontSize;
                }
                this.viewer.NetWeightLabelFont = new Font(this.viewer.NetWeightLabelFont.Name, fontSize, this.viewer.NetWeightLabelFont.Style);
                this.viewer.NetWeightUnitLabelFont = new Font(this.viewer.NetWeightUnitLabelFont.Name, fontSize * 30f / 38f,
                    this.viewer.NetWeightUnitLabelFont.Style);
                // The label boxes follow the chosen font size. Continuing the 54.8 example, the
                // net box is about 331 by 75. The unit font keeps the designer's 30:38 ratio,
                // about 43.3, which gives a unit box of about 56 by 60.
                double netLabelWidth = Math.Ceiling(5.97d * this.viewer.NetWeightLabelFont.Size + 3.74d);
                double netLabelHeight = Math.Ceiling(1.36d * this.viewer.NetWeightLabelFont.Size + 0.16d);
                this.viewer.NetWeightLabelSize = new Size((int)netLabelWidth, (int)netLabelHeight);
                double unitLabelWidth = Math.Ceiling(1.2d * this.viewer.NetWeightUnitLabelFont.Size + 3.33333d);
                double unitLabelHeight = Math.Ceiling(1.35d * this.viewer.NetWeightUnitLabelFont.Size + 1.31d);
                this.viewer.NetWeightUnitLabelSize = new Size((int)unitLabelWidth, (int)unitLabelHeight);
                // Centres the pair in the width left after a 72-pixel left margin and a 3-pixel
                // gap. In the example, 492 − 331 − 75 − 56 is 30, halved to 15, so X is 87. Y is
                // (144 − 75) / 2 = 34 with integer division.
                int weightLabelX = (this.viewer.Width - (int)netLabelWidth - 75 - (int)unitLabelWidth) / 2
                        + 72;
                this.viewer.NetWeightLabelLocation = new Point(weightLabelX, (this.viewer.Height - (int)netLabelHeight) / 2);
                // The unit label starts 3 pixels right of the net label and shares its bottom
                // edge: X is 87 + 331 + 3 = 421 and Y is 34 + 75 − 60 = 49.
                this.viewer.NetWeightUnitLabelLocation = new Point(weightLabelX + this.viewer.NetWeightLabelSize.Width + 3,
                    this.viewer.NetWeightLabelLocation.Y + this.viewer.NetWeightLabelSize.Height - this.viewer.NetWeightUnitLabelSize.Height);
            }
            else
            {
                // Without auto resize, the designer sizes and X positions stay, and both labels
                // are pinned to the bottom with a 4-pixel margin, as in the constructor.
                this.viewer.NetWeightUnitLabelLocation = new Point(this.viewer.NetWeightUnitLabelLocation.X,
                                this.viewer.Height - this.viewer.NetWeightUnitLabelSize.Height - 4);
                this.viewer.NetWeightLabelLocation = new Point(this.viewer.NetWeightLabelLocation.X,
                                this.viewer.Height - this.viewer.NetWeightLabelSize.Height - 4);
            }
        }

        #endregion

        #region Light Handling

        private void trafficLight1_Click(object sender, EventArgs e)
        {
            if (this.CanPressLight)
            {
                // Red becomes Green, and any other state, including Yellow and Off, becomes Red.
                // The setter also drives the outputs, and the timer may switch the light again at
                // its next weight crossing.
                if (this.LightState == TrafficLight.LightState.Red) this.LightState = TrafficLight.LightState.Green;
                else this.LightState = TrafficLight.LightState.Red;
                if (this.OnLightClicked != null) this.OnLightClicked(this.trafficLight1);
            }
        }

        #endregion

        #region Transmit Handling

        /// <summary>
        /// Supplies the LIGHT variable used by the default transmit format as a per-control string
        /// for each light state. The defaults are "g", "r", "y" and a space for Off. Other variable
        /// names are left unanswered.
        /// </summary>
        private void customTransmit1_OnVarNeeded(VarRequestArguments args)
        {
            if (args.Name == "LIGHT")
            {
                switch (LightState)
                {
                    case TrafficLight.LightState.Green:
                        args.Value = LocalSettings.ReadString(Name, "GREEN", "g");
                        break;
                    case TrafficLight.LightState.Red:
                        args.Value = LocalSettings.ReadString(Name, "RED", "r");
                        break;
                    case TrafficLight.LightState.Yellow:
                        args.Value = LocalSettings.ReadString(Name, "YELLOW", "y");
                        break;
                    default:
                        args.Value = LocalSettings.ReadString(Name, "OFF", " ");
                        break;
                }
            }
        }

        private void StartTransmit()
        {
            try
            {
                // "COM", the default, and "TCP" select those modes; any other stored value selects
                // server mode.
                if (LocalSettings.ReadString(Name, "Mode", "COM") == "COM") customTransmit1.Mode = UniPort.PortMode.Com;
                else if (LocalSettings.ReadString(Name, "Mode", "COM") == "TCP")
                {
                    customTransmit1.Mode = UniPort.PortMode.Tcp;
                    customTransmit1.Host = LocalSettings.ReadString(Name, "IPAddress", string.Empty);
                }
                else
                {
                    customTransmit1.Mode = UniPort.PortMode.Server;
                    customTransmit1.ServerPort = LocalSettings.ReadInt(Name, "Port", 0);
                }
                // Port is read in every mode, and in server mode it is also the server port. The
                // transmitter opens only when Port is above 0, so the default 0 leaves
                // transmission off.
                customTransmit1.Port = LocalSettings.ReadInt(Name, "Port", 0);
                string baudRate = LocalSettings.ReadString(Name, "BaudRate", "9600");
                // Any unlisted string, "9600" included, gives 9600 baud.
                switch (baudRate)
                {
                    case "300":
                        customTransmit1.Baud = UniPort.BaudRate.baud300;
                        break;
                    case "600":
                        customTransmit1.Baud = UniPort.BaudRate.baud600;
                        break;
                    case "1200":
                        customTransmit1.Baud = UniPort.BaudRate.baud1200;
                        break;
                    case "2400":
                        customTransmit1.Baud = UniPort.BaudRate.baud2400;
                        break;
                    case "4800":
                        customTransmit1.Baud = UniPort.BaudRate.baud4800;
                        break;
                    case "19200":
                        customTransmit1.Baud = UniPort.BaudRate.baud19200;
                        break;
                    case "38400":
                        customTransmit1.Baud = UniPort.BaudRate.baud38400;
                        break;
                    case "57600":
                        customTransmit1.Baud = UniPort.BaudRate.baud57600;
                        break;
                    case "115200":
                        customTransmit1.Baud = UniPort.BaudRate.baud115200;
                        break;
                    default:
                        customTransmit1.Baud = UniPort.BaudRate.baud9600;
                        break;
                }
                string parity = LocalSettings.ReadString(Name, "Parity", "none");
                // Names must be lowercase to match; anything else gives no parity.
                switch (parity)
                {
                    case "even":
                        customTransmit1.Parity = Parity.Even;
                        break;
                    case "mark":
                        customTransmit1.Parity = Parity.Mark;
                        break;
                    case "odd":
                        customTransmit1.Parity = Parity.Odd;
                        break;
                    case "space":
                        customTransmit1.Parity = Parity.Space;
                        break;
                    default:
                        customTransmit1.Parity = Parity.None;
                        break;
                }
                // Any value other than "db8" gives 7 data bits.
                if (LocalSettings.ReadString(Name, "DataWidth", "db8") == "db8") customTransmit1.DataBits = UniPort.DataWidth.DB8;
                else customTransmit1.DataBits = UniPort.DataWidth.DB7;
                // For a control named ScaleControl1 this is
                // \NAND_FLASH\Extern\Transmits\ScaleControl1.txt; the file's whole trimmed text
                // replaces the default format.
                string FilePath = string.Format("{0}{1}.txt", Folder, Name);
                if (File.Exists(FilePath))
                {
                    using (StreamReader reader = new StreamReader(FilePath))
                    {
                        customTransmit1.TxFormat = reader.ReadToEnd().Trim();
                    }
                }
                else
                {
                    // The default format sends the LIGHT variable followed by the gross weight of
                    // the current scale.
                    customTransmit1.TxFormat = "{VAR{\"LIGHT\"}{GROSS(\"" + ScaleName + "\",\"f2\",8)}";
                }
                // Stored as character codes; the defaults 2 and 13 are ASCII STX and carriage
                // return.
                int stx = LocalSettings.ReadInt(Name, "STX", 2);
                int etx = LocalSettings.ReadInt(Name, "ETX", 13);
                customTransmit1.StartOfText = (char)stx;
                customTransmit1.EndOfLine = (char)etx;
                if (customTransmit1.Port > 0)
                    customTransmit1.Open();
            }
            catch (Exception error) { Trace.WriteLine(error.ToString()); }
        }

        /// <summary>
        /// Close errors are only traced, so Stop continues.
        /// </summary>
        private void StopTransmit()
        {
            try
            { customTransmit1.Close(); }
            catch (Exception error) { Trace.WriteLine(error.ToString()); }
        }

        #endregion

        #region Lights

        /// <summary>
        /// True while gross is below MinWeight. It makes the timer change the light only when gross
        /// crosses MinWeight, not on every tick.
        /// </summary>
        private bool TrafficLightReset = true;

        private void timerLights_Tick(object sender, EventArgs e)
        {
            try
            {
                // With MinWeight 500, a gross of 600 turns the light red once. The light then
                // stays as it is, manual clicks included, while gross is at or above 500, and
                // turns green once when gross falls to 400. Off Windows CE gross is 0, so with a
                // positive MinWeight the light stays green there.
                if (this.TrafficLightReset && this.Gross >= this.MinWeight)
                {
                    this.TrafficLightReset = false;
                    this.LightState = TrafficLight.LightState.Red;
                }
                if (this.Gross < this.MinWeight && !this.TrafficLightReset)
                {
                    this.TrafficLightReset = true;
                    this.LightState = TrafficLight.LightState.Green;
                }
            }
            catch (Exception error)
            {
                Trace.WriteLine("Lights: " + error.ToString());
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Removes the instance and its input handler before stopping. Cleanup errors are
                // traced so that component and base disposal still run.
                _Instances.Remove(this);
                IOManager.StatusChanged -= new ManagedFramework.Device.IO.IOManager.StatusChangedHandler(IOManager_StatusChanged);
                this.Stop();
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.ToString());
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: the viewer fills the space between the traffic light, hidden and docked
        /// left, and the key column docked right. The worker invokes through this control and the
        /// light timer ticks every 250 ms. The transmitter's port, format and framing values set
        /// here are overwritten by StartTransmit before it opens.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.viewer = new CbWeightViewer.GraphicControls.WeightViewer();
            this.customKeyboard1 = new SeltaTro.Controls.CustomKeyboard();
            this.trafficLight1 = new SeltaTro.Controls.TrafficLight();
            this.backgroundWorker1 = new SeltaTro.Utility.BackgroundWorker(this.components);
            this.customTransmit1 = new SeltaTro.Serial.CustomTransmit(this.components);
            this.timerLights = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // viewer
            // 
            this.viewer.BackColor = Color.White;
            this.viewer.CenterZeroLabelBackColor = Color.Transparent;
            this.viewer.CenterZeroLabelLocation = new Point(50, 30);
            this.viewer.CenterZeroLabelSize = new Size(21, 21);
            this.viewer.CenterZeroSizeMode = PictureBoxSizeMode.Normal;
            this.viewer.DisplayTara = false;
            this.viewer.Dock = DockStyle.Fill;
            this.viewer.ForeColor = Color.Black;
            this.viewer.Location = new Point(68, 0);
            this.viewer.MinWeightLabelBackColor = Color.White;
            this.viewer.MinWeightLabelFont = new Font("Tahoma", 11F, FontStyle.Bold);
            this.viewer.MinWeightLabelLocation = new Point(3, 57);
            this.viewer.MinWeightLabelSize = new Size(40, 21);
            this.viewer.Name = "viewer";
            this.viewer.NetWeightBackColor = Color.White;
            this.viewer.NetWeightForeColor = Color.Black;
            this.viewer.NetWeightLabelFont = new Font("Tahoma", 38F, FontStyle.Bold);
            this.viewer.NetWeightLabelLocation = new Point(72, 76);
            this.viewer.NetWeightLabelSize = new Size(341, 61);
            this.viewer.NetWeightUnitLabelFont = new Font("Tahoma", 30F, FontStyle.Bold);
            this.viewer.NetWeightUnitLabelLocation = new Point(414, 86);
            this.viewer.NetWeightUnitLabelSize = new Size(80, 51);
            this.viewer.RefreshTime = 500;
            this.viewer.ScaleInstanceName = "A";
            this.viewer.ScaleLabelBackColor = Color.White;
            this.viewer.ScaleLabelFont = new Font("Tahoma", 20F, FontStyle.Bold);
            this.viewer.ScaleLabelForeColor = Color.Black;
            this.viewer.ScaleLabelLocation = new Point(3, 86);
            this.viewer.ScaleLabelSize = new Size(35, 35);
            this.viewer.Size = new Size(492, 144);
            this.viewer.StandstillLabelBackColor = Color.Transparent;
            this.viewer.StandstillLabelLocation = new Point(50, 3);
            this.viewer.StandstillLabelSize = new Size(21, 21);
            this.viewer.StandstillSizeMode = PictureBoxSizeMode.Normal;
            this.viewer.TabIndex = 4;
            this.viewer.Tare1WeightBackColor = Color.White;
            this.viewer.Tare1WeightForeColor = Color.FromArgb(0, 0, 0);
            this.viewer.Tare1WeightLabelFont = new Font("Tahoma", 13F, FontStyle.Bold);
            this.viewer.Tare1WeightLabelLocation = new Point(133, 49);
            this.viewer.Tare1WeightLabelSize = new Size(170, 27);
            this.viewer.Tare2WeightBackColor = Color.White;
            this.viewer.Tare2WeightForeColor = Color.Black;
            this.viewer.Tare2WeightLabelFont = new Font("Tahoma", 13F, FontStyle.Bold);
            this.viewer.Tare2WeightLabelLocation = new Point(327, 49);
            this.viewer.Tare2WeightLabelSize = new Size(170, 27);
            this.viewer.TareTypeLabelBackColor = Color.Transparent;
            this.viewer.TareTypeLabelLocation = new Point(50, 57);
            this.viewer.TareTypeLabelSize = new Size(21, 21);
            this.viewer.TareTypeSizeMode = PictureBoxSizeMode.Normal;
            this.viewer.TareWeightBackColor = Color.White;
            this.viewer.TareWeightForeColor = Color.Black;
            this.viewer.TareWeightLabelFont = new Font("Tahoma", 25F, FontStyle.Bold);
            this.viewer.TareWeightLabelLocation = new Point(133, 3);
            this.viewer.TareWeightLabelSize = new Size(320, 40);
            this.viewer.WeightTypeLabelBackColor = Color.White;
            this.viewer.WeightTypeLabelFont = new Font("Tahoma", 11F, FontStyle.Bold);
            this.viewer.WeightTypeLabelLocation = new Point(3, 30);
            this.viewer.WeightTypeLabelSize = new Size(40, 21);
            this.viewer.WRangeLabelBackColor = Color.White;
            this.viewer.WRangeLabelFont = new Font("Tahoma", 11F, FontStyle.Bold);
            this.viewer.WRangeLabelLocation = new Point(3, 3);
            this.viewer.WRangeLabelSize = new Size(40, 21);
            this.viewer.Resize += new System.EventHandler(this.viewer_Resize);
            // 
            // customKeyboard1
            // 
            this.customKeyboard1.BackColor = Color.White;
            this.customKeyboard1.Columns = 1;
            this.customKeyboard1.Dock = DockStyle.Right;
            this.customKeyboard1.GradientEnd = Color.DodgerBlue;
            this.customKeyboard1.GradientStart = Color.RoyalBlue;
            this.customKeyboard1.Location = new Point(560, 0);
            this.customKeyboard1.Name = "customKeyboard1";
            this.customKeyboard1.Radius = 8;
            this.customKeyboard1.Rows = 3;
            this.customKeyboard1.Size = new Size(100, 144);
            this.customKeyboard1.Spacing = 2;
            this.customKeyboard1.TabIndex = 3;
            this.customKeyboard1.TechPassword = null;
            this.customKeyboard1.Text = "customKeyboard1";
            this.customKeyboard1.Timer = 0;
            this.customKeyboard1.UseGradient = false;
            this.customKeyboard1.UserPassword = null;
            this.customKeyboard1.UseTheme = true;
            this.customKeyboard1.OnKeyPreview += new SeltaTro.Controls.CustomKeyboard.KeyPreviewHandler(this.customKeyboard1_OnKeyPreview);
            // 
            // trafficLight1
            // 
            this.trafficLight1.BackColor = Color.Black;
            this.trafficLight1.BorderColor = Color.Black;
            this.trafficLight1.Dock = DockStyle.Left;
            this.trafficLight1.ForeColor = Color.Black;
            this.trafficLight1.Location = new Point(0, 0);
            this.trafficLight1.Name = "trafficLight1";
            this.trafficLight1.Size = new Size(68, 144);
            this.trafficLight1.State = TrafficLight.LightState.Off;
            this.trafficLight1.Style = TrafficLight.LightStyle.Standard;
            this.trafficLight1.TabIndex = 2;
            this.trafficLight1.Text = "trafficLight1";
            this.trafficLight1.UseTheme = true;
            this.trafficLight1.Visible = false;
            this.trafficLight1.Click += new System.EventHandler(this.trafficLight1_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.InvokeThrough = this;
            this.backgroundWorker1.DoWork += new SeltaTro.Utility.BackgroundWorker.ThreadEventHandler(this.backgroundWorker1_DoWork);
            // 
            // customTransmit1
            // 
            this.customTransmit1.Baud = UniPort.BaudRate.baud300;
            this.customTransmit1.DataBits = UniPort.DataWidth.DB7;
            this.customTransmit1.EndOfLine = '\0';
            this.customTransmit1.Frequency = 250;
            this.customTransmit1.Host = null;
            this.customTransmit1.InvokeThrough = null;
            this.customTransmit1.Listen = false;
            this.customTransmit1.Mode = UniPort.PortMode.Com;
            this.customTransmit1.Parity = Parity.None;
            this.customTransmit1.Port = 0;
            this.customTransmit1.ServerPort = 0;
            this.customTransmit1.StartOfText = '\0';
            this.customTransmit1.TxFormat = null;
            this.customTransmit1.OnVarNeeded += new SeltaTro.Serial.BaseTransmit.VarCmdHandler(this.customTransmit1_OnVarNeeded);
            // 
            // timerLights
            // 
            this.timerLights.Interval = 250;
            this.timerLights.Tick += new System.EventHandler(this.timerLights_Tick);
            // 
            // ScaleControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.viewer);
            this.Controls.Add(this.customKeyboard1);
            this.Controls.Add(this.trafficLight1);
            this.Name = "ScaleControl";
            this.Size = new Size(660, 144);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
