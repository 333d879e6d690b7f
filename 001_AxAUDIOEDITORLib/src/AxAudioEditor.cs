/*
 * Hosts a COM audio-editing ActiveX control as a Windows Forms control, so a form can place it and
 * call it through typed .NET members. AxHost creates the ActiveX object from the class id.
 * AttachInterfaces then stores it in the ocx field, and CreateSink registers an event sink for the
 * control's event interface through a connection-point cookie. Every property and method first
 * checks that ocx is set, then forwards the call unchanged; the only conversion is for colors,
 * between System.Drawing.Color and OLE color numbers. Subscribers are held in private delegate
 * fields that are updated without locks, and the internal RaiseOn methods invoke those fields.
 */
namespace AxAUDIOEDITORLib {
    using AUDIOEDITORLib;
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security.Permissions;

    /// <summary>
    /// AxHost uses this class id to create the ActiveX object, and it is the same string the
    /// constructor passes to the base class. DefaultEvent makes EndPlay the event a designer wires
    /// on double-click, and DesignTimeVisible keeps the control usable on a design surface.
    /// </summary>
    [AxHost.ClsidAttribute("{59B38519-8572-404B-8A50-6C47A6531085}")]
    [DesignTimeVisible(true)]
    [DefaultEvent("EndPlay")]
    public class AxAudioEditor : AxHost {
        /// <summary>
        /// Typed reference to the live ActiveX object. It is null until AttachInterfaces succeeds,
        /// and every member below tests it first, throwing InvalidActiveXStateException while it is
        /// still null.
        /// </summary>
        private AUDIOEDITORLib._DAudioEditor ocx;
        /// <summary>
        /// Sink object created in CreateSink with a reference to this wrapper and registered with
        /// the control's connection point.
        /// </summary>
        private AxAudioEditorEventMulticaster eventMulticaster;
        /// <summary>
        /// Connection-point registration made in CreateSink; DetachSink calls Disconnect on it to
        /// end event delivery.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        /// <summary>
        /// Backing delegate fields, one per event. Each starts null, changes only through the
        /// compare-exchange loops in the event accessors, and is read by the matching RaiseOn
        /// method.
        /// </summary>
        private EventHandler onEndPlayEvent;
        /// <summary>
        /// Event-specific delegate types from the interop library; the matching RaiseOn method
        /// passes its typed argument object straight to these handlers.
        /// </summary>
        private _DAudioEditorEvents_ChangeSelPosEventHandler onChangeSelPosEvent;
        private _DAudioEditorEvents_ChangeShowPosEventHandler onChangeShowPosEvent;
        private _DAudioEditorEvents_MouseDownEventHandler onMouseDownEventEvent;
        private _DAudioEditorEvents_MouseMoveEventHandler onMouseMoveEventEvent;
        private _DAudioEditorEvents_MouseUpEventHandler onMouseUpEventEvent;
        private _DAudioEditorEvents_KeyDownEventHandler onKeyDownEventEvent;
        private _DAudioEditorEvents_KeyPressEventHandler onKeyPressEventEvent;
        private _DAudioEditorEvents_KeyUpEventHandler onKeyUpEventEvent;
        private _DAudioEditorEvents_MessageEventHandler onMessageEvent;
        private _DAudioEditorEvents_ProgressIndicatorEventHandler onProgressIndicatorEvent;
        private _DAudioEditorEvents_ValidShowRangeEventHandler onValidShowRangeEvent;
        private _DAudioEditorEvents_NewDataComingEventHandler onNewDataComingEvent;
        /// <summary>
        /// Plain EventHandler like onEndPlayEvent, so its handlers receive only EventArgs and no
        /// event-specific data.
        /// </summary>
        private EventHandler onIsPCMEvent;

        /// <summary>
        /// Passes the class id string to AxHost, which uses it later to create the ActiveX object;
        /// ocx is still null when this constructor returns.
        /// </summary>
        public AxAudioEditor() : 
                base("59B38519-8572-404B-8A50-6C47A6531085") {
            // Registers AboutBox as the about-box delegate so design tools can invoke it; invoking
            // it before attachment throws, because AboutBox checks ocx.
            SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
        }


        /// <summary>
        /// Hidden keeps the designer from emitting this property as its own statement in generated
        /// form code; the same attribute sits on every property in this class.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(1)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color clrWavForm {
            get {
                // Using the property before the ActiveX object is attached fails at once with an
                // exception naming the property and the kind of access, not with a
                // NullReferenceException.
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrWavForm", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.clrWavForm);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrWavForm", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The conversion runs before the call, so the control only ever receives the OLE
                // number.
                this.ocx.clrWavForm = GetOleColorFromColor(value);
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(2)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color clrDivider {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrDivider", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.clrDivider);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrDivider", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.clrDivider = GetOleColorFromColor(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(3)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color clrHScrollBar {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrHScrollBar", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.clrHScrollBar);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrHScrollBar", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.clrHScrollBar = GetOleColorFromColor(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(4)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color clrScaleLine {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrScaleLine", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.clrScaleLine);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrScaleLine", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.clrScaleLine = GetOleColorFromColor(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(5)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color clrScale {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrScale", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.clrScale);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrScale", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.clrScale = GetOleColorFromColor(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(6)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color bkclrScale {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("bkclrScale", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.bkclrScale);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("bkclrScale", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.bkclrScale = GetOleColorFromColor(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(7)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color bkclrPanel {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("bkclrPanel", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.bkclrPanel);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("bkclrPanel", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.bkclrPanel = GetOleColorFromColor(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(8)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color bkclrDrawWav {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("bkclrDrawWav", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.bkclrDrawWav);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("bkclrDrawWav", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.bkclrDrawWav = GetOleColorFromColor(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(9)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color bkclrHScroll {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("bkclrHScroll", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.bkclrHScroll);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("bkclrHScroll", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.bkclrHScroll = GetOleColorFromColor(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(50)]
        public virtual int Volume {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Volume", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Volume;
            }
            set {
                // This check reports PropertySet, unlike the getter's PropertyGet, so a failed
                // write can be told apart from a failed read.
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Volume", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Volume = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(51)]
        public virtual int RecVolume {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("RecVolume", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.RecVolume;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("RecVolume", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.RecVolume = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(52)]
        public virtual int nSamplesPerSec {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("nSamplesPerSec", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.nSamplesPerSec;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("nSamplesPerSec", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.nSamplesPerSec = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(53)]
        public virtual int RecSamplesPerSec {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("RecSamplesPerSec", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.RecSamplesPerSec;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("RecSamplesPerSec", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.RecSamplesPerSec = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(55)]
        public virtual float AudioLength {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("AudioLength", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AudioLength;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("AudioLength", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AudioLength = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(58)]
        public virtual int SampleWidth {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SampleWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SampleWidth;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SampleWidth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SampleWidth = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(59)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color clrSelectWavForm {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrSelectWavForm", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.clrSelectWavForm);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrSelectWavForm", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.clrSelectWavForm = GetOleColorFromColor(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(60)]
        public virtual int IsRepeatPlay {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IsRepeatPlay", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IsRepeatPlay;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IsRepeatPlay", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IsRepeatPlay = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(61)]
        public virtual int IsHideVScaleBar {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IsHideVScaleBar", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IsHideVScaleBar;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IsHideVScaleBar", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IsHideVScaleBar = value;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(62)]
        public virtual int IsHideHScaleBar {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IsHideHScaleBar", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IsHideHScaleBar;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IsHideHScaleBar", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IsHideHScaleBar = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(63)]
        public virtual float CurrentPosition {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CurrentPosition", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentPosition;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CurrentPosition", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CurrentPosition = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(67)]
        public virtual float CurAudioEnergy {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CurAudioEnergy", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurAudioEnergy;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CurAudioEnergy", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CurAudioEnergy = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(68)]
        public virtual int CurrentStatus {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CurrentStatus", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentStatus;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CurrentStatus", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CurrentStatus = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(69)]
        public virtual int IsHideMouse {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IsHideMouse", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IsHideMouse;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IsHideMouse", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IsHideMouse = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(82)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color clrSelectBkg {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrSelectBkg", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.clrSelectBkg);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("clrSelectBkg", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.clrSelectBkg = GetOleColorFromColor(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(85)]
        public virtual int IsDrawWav {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IsDrawWav", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IsDrawWav;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IsDrawWav", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IsDrawWav = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(86)]
        public virtual int BitRate {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("BitRate", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.BitRate;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("BitRate", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BitRate = value;
            }
        }

        /// <summary>
        /// Handlers are added to onEndPlayEvent without a lock. The accessor reads the field,
        /// builds the combined delegate, and stores it only if the field still holds the value it
        /// read.
        /// </summary>
        public event EventHandler EndPlay {
            add {
                EventHandler eh = this.onEndPlayEvent;
                EventHandler prev;
                do {
                    prev = eh;
                    // Delegate.Combine treats a null prev as empty, so the first subscriber's
                    // delegate becomes the field value by itself.
                    EventHandler newval = (EventHandler)Delegate.Combine(prev, value);
                    // CompareExchange returns the field's value from before the call and swaps
                    // only if that value equals prev. Example: prev is A and newval is A+B, but
                    // another thread has already stored A+C. The call returns A+C, which differs
                    // from A, so the next pass starts from A+C and builds A+C+B.
                    eh = Interlocked.CompareExchange(ref this.onEndPlayEvent, newval, prev);
                }
                while ((eh != prev));
            }
            // Removal uses the same retry loop, so a concurrent add or remove is never
            // overwritten.
            remove {
                EventHandler eh = this.onEndPlayEvent;
                EventHandler prev;
                do {
                    prev = eh;
                    // Delegate.Remove drops the last matching entry, so removing A from A+B+A
                    // leaves A+B. Removing a handler that was never added returns prev unchanged,
                    // and removing the only handler yields null.
                    EventHandler newval = (EventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onEndPlayEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }

        /// <summary>
        /// Same lock-free add and remove as EndPlay, applied to onChangeSelPosEvent; handlers
        /// receive the typed argument object that RaiseOnChangeSelPos passes on.
        /// </summary>
        public event _DAudioEditorEvents_ChangeSelPosEventHandler ChangeSelPos {
            add {
                _DAudioEditorEvents_ChangeSelPosEventHandler eh = this.onChangeSelPosEvent;
                _DAudioEditorEvents_ChangeSelPosEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_ChangeSelPosEventHandler newval = (_DAudioEditorEvents_ChangeSelPosEventHandler)Delegate.Combine(prev, value);
                    // Each event has its own field, so a retry here never contends with
                    // subscriptions to other events.
                    eh = Interlocked.CompareExchange(ref this.onChangeSelPosEvent, newval, prev);
                }
                while ((eh != prev));
            }
            remove {
                _DAudioEditorEvents_ChangeSelPosEventHandler eh = this.onChangeSelPosEvent;
                _DAudioEditorEvents_ChangeSelPosEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_ChangeSelPosEventHandler newval = (_DAudioEditorEvents_ChangeSelPosEventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onChangeSelPosEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }

        /// <summary>
        /// Lock-free subscription on onChangeShowPosEvent, following the same compare-and-retry
        /// rule as EndPlay.
        /// </summary>
        public event _DAudioEditorEvents_ChangeShowPosEventHandler ChangeShowPos {
            add {
                _DAudioEditorEvents_ChangeShowPosEventHandler eh = this.onChangeShowPosEvent;
                _DAudioEditorEvents_ChangeShowPosEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_ChangeShowPosEventHandler newval = (_DAudioEditorEvents_ChangeShowPosEventHandler)Delegate.Combine(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onChangeShowPosEvent, newval, prev);
                }
                while ((eh != prev));
            }
            remove {
                _DAudioEditorEvents_ChangeShowPosEventHandler eh = this.onChangeShowPosEvent;
                _DAudioEditorEvents_ChangeShowPosEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_ChangeShowPosEventHandler newval = (_DAudioEditorEvents_ChangeShowPosEventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onChangeShowPosEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }

        /// <summary>
        /// The Event suffix makes this a separate event from the MouseDown inherited from Control;
        /// subscribing here does not subscribe to that one, and the reverse also holds.
        /// </summary>
        public event _DAudioEditorEvents_MouseDownEventHandler MouseDownEvent {
            add {
                _DAudioEditorEvents_MouseDownEventHandler eh = this.onMouseDownEventEvent;
                _DAudioEditorEvents_MouseDownEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_MouseDownEventHandler newval = (_DAudioEditorEvents_MouseDownEventHandler)Delegate.Combine(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onMouseDownEventEvent, newval, prev);
                }
                while ((eh != prev));
            }
            remove {
                _DAudioEditorEvents_MouseDownEventHandler eh = this.onMouseDownEventEvent;
                _DAudioEditorEvents_MouseDownEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_MouseDownEventHandler newval = (_DAudioEditorEvents_MouseDownEventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onMouseDownEventEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }

        /// <summary>
        /// Separate from Control.MouseMove by name; handlers receive the control's typed mouse-move
        /// argument object.
        /// </summary>
        public event _DAudioEditorEvents_MouseMoveEventHandler MouseMoveEvent {
            add {
                _DAudioEditorEvents_MouseMoveEventHandler eh = this.onMouseMoveEventEvent;
                _DAudioEditorEvents_MouseMoveEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_MouseMoveEventHandler newval = (_DAudioEditorEvents_MouseMoveEventHandler)Delegate.Combine(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onMouseMoveEventEvent, newval, prev);
                }
                while ((eh != prev));
            }
            remove {
                _DAudioEditorEvents_MouseMoveEventHandler eh = this.onMouseMoveEventEvent;
                _DAudioEditorEvents_MouseMoveEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_MouseMoveEventHandler newval = (_DAudioEditorEvents_MouseMoveEventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onMouseMoveEventEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }

        /// <summary>
        /// Separate from Control.MouseUp; added and removed with the same compare-exchange loop.
        /// </summary>
        public event _DAudioEditorEvents_MouseUpEventHandler MouseUpEvent {
            add {
                _DAudioEditorEvents_MouseUpEventHandler eh = this.onMouseUpEventEvent;
                _DAudioEditorEvents_MouseUpEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_MouseUpEventHandler newval = (_DAudioEditorEvents_MouseUpEventHandler)Delegate.Combine(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onMouseUpEventEvent, newval, prev);
                }
                while ((eh != prev));
            }
            remove {
                _DAudioEditorEvents_MouseUpEventHandler eh = this.onMouseUpEventEvent;
                _DAudioEditorEvents_MouseUpEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_MouseUpEventHandler newval = (_DAudioEditorEvents_MouseUpEventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onMouseUpEventEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }

        /// <summary>
        /// Distinct from Control.KeyDown; only RaiseOnKeyDownEvent invokes the handlers stored
        /// here.
        /// </summary>
        public event _DAudioEditorEvents_KeyDownEventHandler KeyDownEvent {
            add {
                _DAudioEditorEvents_KeyDownEventHandler eh = this.onKeyDownEventEvent;
                _DAudioEditorEvents_KeyDownEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_KeyDownEventHandler newval = (_DAudioEditorEvents_KeyDownEventHandler)Delegate.Combine(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onKeyDownEventEvent, newval, prev);
                }
                while ((eh != prev));
            }
            remove {
                _DAudioEditorEvents_KeyDownEventHandler eh = this.onKeyDownEventEvent;
                _DAudioEditorEvents_KeyDownEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_KeyDownEventHandler newval = (_DAudioEditorEvents_KeyDownEventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onKeyDownEventEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }

        /// <summary>
        /// Distinct from Control.KeyPress; handlers receive the control's own typed argument, not
        /// KeyPressEventArgs.
        /// </summary>
        public event _DAudioEditorEvents_KeyPressEventHandler KeyPressEvent {
            add {
                _DAudioEditorEvents_KeyPressEventHandler eh = this.onKeyPressEventEvent;
                _DAudioEditorEvents_KeyPressEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_KeyPressEventHandler newval = (_DAudioEditorEvents_KeyPressEventHandler)Delegate.Combine(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onKeyPressEventEvent, newval, prev);
                }
                while ((eh != prev));
            }
            remove {
                _DAudioEditorEvents_KeyPressEventHandler eh = this.onKeyPressEventEvent;
                _DAudioEditorEvents_KeyPressEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_KeyPressEventHandler newval = (_DAudioEditorEvents_KeyPressEventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onKeyPressEventEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }
        
        /// <summary>
        /// Distinct from Control.KeyUp; uses the same lock-free subscription pattern.
        /// </summary>
        public event _DAudioEditorEvents_KeyUpEventHandler KeyUpEvent {
            add {
                _DAudioEditorEvents_KeyUpEventHandler eh = this.onKeyUpEventEvent;
                _DAudioEditorEvents_KeyUpEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_KeyUpEventHandler newval = (_DAudioEditorEvents_KeyUpEventHandler)Delegate.Combine(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onKeyUpEventEvent, newval, prev);
                }
                while ((eh != prev));
            }
            remove {
                _DAudioEditorEvents_KeyUpEventHandler eh = this.onKeyUpEventEvent;
                _DAudioEditorEvents_KeyUpEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_KeyUpEventHandler newval = (_DAudioEditorEvents_KeyUpEventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onKeyUpEventEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }
        
        /// <summary>
        /// Lock-free subscription on onMessageEvent; the typed argument comes from RaiseOnMessage
        /// unchanged.
        /// </summary>
        public event _DAudioEditorEvents_MessageEventHandler Message {
            add {
                _DAudioEditorEvents_MessageEventHandler eh = this.onMessageEvent;
                _DAudioEditorEvents_MessageEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_MessageEventHandler newval = (_DAudioEditorEvents_MessageEventHandler)Delegate.Combine(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onMessageEvent, newval, prev);
                }
                while ((eh != prev));
            }
            remove {
                _DAudioEditorEvents_MessageEventHandler eh = this.onMessageEvent;
                _DAudioEditorEvents_MessageEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_MessageEventHandler newval = (_DAudioEditorEvents_MessageEventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onMessageEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }

        /// <summary>
        /// Handlers stored in onProgressIndicatorEvent with the compare-and-retry loop and run by
        /// RaiseOnProgressIndicator.
        /// </summary>
        public event _DAudioEditorEvents_ProgressIndicatorEventHandler ProgressIndicator {
            add {
                _DAudioEditorEvents_ProgressIndicatorEventHandler eh = this.onProgressIndicatorEvent;
                _DAudioEditorEvents_ProgressIndicatorEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_ProgressIndicatorEventHandler newval = (_DAudioEditorEvents_ProgressIndicatorEventHandler)Delegate.Combine(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onProgressIndicatorEvent, newval, prev);
                }
                while ((eh != prev));
            }
            remove {
                _DAudioEditorEvents_ProgressIndicatorEventHandler eh = this.onProgressIndicatorEvent;
                _DAudioEditorEvents_ProgressIndicatorEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_ProgressIndicatorEventHandler newval = (_DAudioEditorEvents_ProgressIndicatorEventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onProgressIndicatorEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }
        
        /// <summary>
        /// Subscription on onValidShowRangeEvent; concurrent adds from several threads are all kept
        /// because of the retry.
        /// </summary>
        public event _DAudioEditorEvents_ValidShowRangeEventHandler ValidShowRange {
            add {
                _DAudioEditorEvents_ValidShowRangeEventHandler eh = this.onValidShowRangeEvent;
                _DAudioEditorEvents_ValidShowRangeEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_ValidShowRangeEventHandler newval = (_DAudioEditorEvents_ValidShowRangeEventHandler)Delegate.Combine(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onValidShowRangeEvent, newval, prev);
                }
                while ((eh != prev));
            }
            remove {
                _DAudioEditorEvents_ValidShowRangeEventHandler eh = this.onValidShowRangeEvent;
                _DAudioEditorEvents_ValidShowRangeEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_ValidShowRangeEventHandler newval = (_DAudioEditorEvents_ValidShowRangeEventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onValidShowRangeEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }

        /// <summary>
        /// Handlers stored in onNewDataComingEvent and invoked by RaiseOnNewDataComing with the
        /// typed argument it receives.
        /// </summary>
        public event _DAudioEditorEvents_NewDataComingEventHandler NewDataComing {
            add {
                _DAudioEditorEvents_NewDataComingEventHandler eh = this.onNewDataComingEvent;
                _DAudioEditorEvents_NewDataComingEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_NewDataComingEventHandler newval = (_DAudioEditorEvents_NewDataComingEventHandler)Delegate.Combine(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onNewDataComingEvent, newval, prev);
                }
                while ((eh != prev));
            }
            remove {
                _DAudioEditorEvents_NewDataComingEventHandler eh = this.onNewDataComingEvent;
                _DAudioEditorEvents_NewDataComingEventHandler prev;
                do {
                    prev = eh;
                    _DAudioEditorEvents_NewDataComingEventHandler newval = (_DAudioEditorEvents_NewDataComingEventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onNewDataComingEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }
        
        /// <summary>
        /// A plain EventHandler like EndPlay. Despite the name it is an event, not a query, and its
        /// handlers receive only EventArgs.
        /// </summary>
        public event EventHandler IsPCM {
            add {
                EventHandler eh = this.onIsPCMEvent;
                EventHandler prev;
                do {
                    prev = eh;
                    EventHandler newval = (EventHandler)Delegate.Combine(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onIsPCMEvent, newval, prev);
                }
                while ((eh != prev));
            }
            remove {
                EventHandler eh = this.onIsPCMEvent;
                EventHandler prev;
                do {
                    prev = eh;
                    EventHandler newval = (EventHandler)Delegate.Remove(prev, value);
                    eh = Interlocked.CompareExchange(ref this.onIsPCMEvent, newval, prev);
                }
                while ((eh != prev));
            }
        }

        /// <summary>
        /// Returns the control's value as a float, with no range check here.
        /// </summary>
        public virtual float GetStartValidPercent() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetStartValidPercent", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            float result = ((float)(this.ocx.GetStartValidPercent()));
            return result;
        }
        
        /// <summary>
        /// Pairs with GetStartValidPercent, but each is a separate call into the control, so the
        /// two values are not read together as one step.
        /// </summary>
        public virtual float GetEndValidPercent() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetEndValidPercent", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            float result = ((float)(this.ocx.GetEndValidPercent()));
            return result;
        }

        /// <summary>
        /// Returns the control's int result as is. This wrapper does not turn a failure code into
        /// an exception, so callers have to check the number themselves; the same holds for every
        /// int-returning method below.
        /// </summary>
        public virtual int Recorder() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Recorder", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.Recorder();
            return result;
        }
        
        /// <summary>
        /// Int result forwarded unchanged; whatever the control does when nothing is recording is
        /// reported only through that number.
        /// </summary>
        public virtual int StopRecord() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("StopRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.StopRecord();
            return result;
        }
        
        /// <summary>
        /// The file name is passed as given; a null or empty string is not rejected here.
        /// </summary>
        public virtual int ChangeToMp3(string szMp3FileName) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ChangeToMp3", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.ChangeToMp3(szMp3FileName);
            return result;
        }
        
        /// <summary>
        /// No arguments; the control's int result is returned unchanged.
        /// </summary>
        public virtual int VZoomIn() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("VZoomIn", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.VZoomIn();
            return result;
        }
        
        /// <summary>
        /// Counterpart to VZoomIn, with its own separate call and int result.
        /// </summary>
        public virtual int VZoomOut() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("VZoomOut", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.VZoomOut();
            return result;
        }
        
        /// <summary>
        /// Also registered in the constructor as the about-box delegate. It returns nothing and
        /// throws if called before attachment.
        /// </summary>
        public virtual void AboutBox() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AboutBox();
        }
        
        /// <summary>
        /// Int result forwarded; no state in this wrapper is reset by this call.
        /// </summary>
        public virtual int Clean() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Clean", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.Clean();
            return result;
        }
        
        /// <summary>
        /// Despite the On prefix this is an ordinary method that returns an int, not an event or
        /// event raiser.
        /// </summary>
        public virtual int OnStatusOfPlay() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("OnStatusOfPlay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.OnStatusOfPlay();
            return result;
        }
        
        /// <summary>
        /// Returns nothing, so a failure inside the control cannot be seen through a result here.
        /// </summary>
        public virtual void BackToOrigionHeight() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("BackToOrigionHeight", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.BackToOrigionHeight();
        }
        
        /// <summary>
        /// buffData is passed by reference, so the control may overwrite the caller's variable;
        /// buffNo is forwarded without a check.
        /// </summary>
        public virtual int GetBufferData(int buffNo, ref sbyte buffData) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetBufferData", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.GetBufferData(buffNo, ref buffData);
            return result;
        }
        
        /// <summary>
        /// pBufData goes by reference together with bufLen; this wrapper does not compare the
        /// length with anything.
        /// </summary>
        public virtual int SetNewBufferData(ref sbyte pBufData, int bufLen) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetNewBufferData", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.SetNewBufferData(ref pBufData, bufLen);
            return result;
        }
        
        /// <summary>
        /// Same parameters as SetNewBufferData, but it returns nothing, so no status comes back to
        /// the caller.
        /// </summary>
        public virtual void SetBufferData(ref sbyte pBufData, int nBufLen) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetBufferData", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetBufferData(ref pBufData, nBufLen);
        }
        
        /// <summary>
        /// zDelta is forwarded as is; its sign and size are interpreted only by the control.
        /// </summary>
        public virtual void HZoom(int zDelta) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("HZoom", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HZoom(zDelta);
        }
        
        /// <summary>
        /// Int result from the control, returned unchanged.
        /// </summary>
        public virtual int ZoomAll() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ZoomAll", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.ZoomAll();
            return result;
        }
        
        /// <summary>
        /// Takes an int rather than a bool, so pass the control's own enable value. The Accu
        /// setters that follow forward times as uint and levels as float.
        /// </summary>
        public virtual void SetAccuEnabled(int bEnable) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetAccuEnabled", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetAccuEnabled(bEnable);
        }
        
        /// <summary>
        /// The uint parameter means negative values cannot be passed; the value is forwarded
        /// unchanged.
        /// </summary>
        public virtual void SetAccuAttackTime(uint uTime) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetAccuAttackTime", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetAccuAttackTime(uTime);
        }
        
        /// <summary>
        /// Release-time counterpart of SetAccuAttackTime, also taking a uint.
        /// </summary>
        public virtual void SetAccuReleaseTime(uint uTime) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetAccuReleaseTime", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetAccuReleaseTime(uTime);
        }
        
        /// <summary>
        /// Float level forwarded with no range check.
        /// </summary>
        public virtual void SetAccuAttackLevel(float nLevel) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetAccuAttackLevel", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetAccuAttackLevel(nLevel);
        }
        
        /// <summary>
        /// Float level forwarded with no range check; nothing here orders it relative to the attack
        /// level.
        /// </summary>
        public virtual void SetAccuReleaseLevel(float nLevel) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetAccuReleaseLevel", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetAccuReleaseLevel(nLevel);
        }
        
        /// <summary>
        /// Int enable value, forwarded as given, like SetAccuEnabled.
        /// </summary>
        public virtual void SetAGCEnabled(int bEnable) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetAGCEnabled", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetAGCEnabled(bEnable);
        }
        
        /// <summary>
        /// Float level passed unchanged.
        /// </summary>
        public virtual void SetAGCLowLevel(float nLevel) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetAGCLowLevel", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetAGCLowLevel(nLevel);
        }
        
        /// <summary>
        /// Float level passed unchanged; nothing here checks it against the low level.
        /// </summary>
        public virtual void SetAGCHighLevel(float nLevel) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetAGCHighLevel", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetAGCHighLevel(nLevel);
        }
        
        /// <summary>
        /// uint time forwarded as given.
        /// </summary>
        public virtual void SetAGCAttackTime(uint uTime) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetAGCAttackTime", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetAGCAttackTime(uTime);
        }
        
        /// <summary>
        /// Int result from the control, returned unchanged.
        /// </summary>
        public virtual int SelectMicphone() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SelectMicphone", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.SelectMicphone();
            return result;
        }
        
        /// <summary>
        /// buffData is a ref object, so the control can replace the caller's reference with an
        /// entirely different object.
        /// </summary>
        public virtual int GetRecData(int buffNo, ref object buffData) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetRecData", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.GetRecData(buffNo, ref buffData);
            return result;
        }
        
        /// <summary>
        /// pFunPtr is passed by reference as a uint and forwarded unchanged; no result is returned.
        /// </summary>
        public virtual void SetSoundInCallBack(ref uint pFunPtr) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetSoundInCallBack", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSoundInCallBack(ref pFunPtr);
        }
        
        /// <summary>
        /// Returns an int rather than a bool, so callers compare the control's own values.
        /// </summary>
        public virtual int IsCanPlay() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("IsCanPlay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.IsCanPlay();
            return result;
        }
        
        /// <summary>
        /// Int-valued like IsCanPlay, forwarded unchanged.
        /// </summary>
        public virtual int IsCanRecord() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("IsCanRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.IsCanRecord();
            return result;
        }
        
        /// <summary>
        /// Int result from the control, returned unchanged.
        /// </summary>
        public virtual int GetMixerDevNum() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetMixerDevNum", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.GetMixerDevNum();
            return result;
        }
        
        /// <summary>
        /// The result is cast to string, and a null from the control stays null.
        /// </summary>
        public virtual string GetSoundCardInfo() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetSoundCardInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string result = ((string)(this.ocx.GetSoundCardInfo()));
            return result;
        }
        
        /// <summary>
        /// Int result returned unchanged; nothing here caches it.
        /// </summary>
        public virtual int GetRecBufferSize() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetRecBufferSize", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.GetRecBufferSize();
            return result;
        }
        
        /// <summary>
        /// The three paths are forwarded in the order file1, file2, outFile, and none is checked
        /// here.
        /// </summary>
        public virtual int UniteWaveFile(string file1, string file2, string outFile) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("UniteWaveFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.UniteWaveFile(file1, file2, outFile);
            return result;
        }
        
        /// <summary>
        /// The path is passed as given, and the int result is the only sign of success or failure.
        /// </summary>
        public virtual int OpenFile(string szWavFileName) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("OpenFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.OpenFile(szWavFileName);
            return result;
        }
        
        /// <summary>
        /// The path is passed as given, and the int result is returned without interpretation.
        /// </summary>
        public virtual int SaveFile(string szWavFileName) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SaveFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.SaveFile(szWavFileName);
            return result;
        }
        
        /// <summary>
        /// pDataBuffer goes by reference as a short, so the control can write to the caller's
        /// variable; position and size are forwarded unchecked.
        /// </summary>
        public virtual int GetWavData(int lDataPosition, int lDataSize, ref short pDataBuffer) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetWavData", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.GetWavData(lDataPosition, lDataSize, ref pDataBuffer);
            return result;
        }
        
        /// <summary>
        /// Int result from the control, returned unchanged.
        /// </summary>
        public virtual int ZoomIn() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ZoomIn", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.ZoomIn();
            return result;
        }
        
        /// <summary>
        /// Counterpart to ZoomIn, forwarded the same way.
        /// </summary>
        public virtual int ZoomOut() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ZoomOut", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.ZoomOut();
            return result;
        }
        
        /// <summary>
        /// Start and end are forwarded as given; nothing checks that start is less than end.
        /// </summary>
        public virtual int Zoom(int lStartPos, int lEndPos) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Zoom", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.Zoom(lStartPos, lEndPos);
            return result;
        }
        
        /// <summary>
        /// Each call asks the control again, so values are not cached between calls.
        /// </summary>
        public virtual int GetStartPos() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetStartPos", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.GetStartPos();
            return result;
        }
        
        /// <summary>
        /// Read in a separate call from GetStartPos, so the pair is not taken as a single snapshot.
        /// </summary>
        public virtual int GetEndPos() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetEndPos", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.GetEndPos();
            return result;
        }
        
        /// <summary>
        /// Int from the control, returned unchanged.
        /// </summary>
        public virtual int GetStartShowPos() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetStartShowPos", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.GetStartShowPos();
            return result;
        }
        
        /// <summary>
        /// Separate call from GetStartShowPos; the two are not read together.
        /// </summary>
        public virtual int GetEndShowPos() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetEndShowPos", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.GetEndShowPos();
            return result;
        }
        
        /// <summary>
        /// Int result returned as is; the wrapper keeps no play state of its own.
        /// </summary>
        public virtual int Play() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Play", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.Play();
            return result;
        }
        
        /// <summary>
        /// Int result returned unchanged.
        /// </summary>
        public virtual int StopPlay() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("StopPlay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.StopPlay();
            return result;
        }

        /// <summary>
        /// Int result from the control, returned unchanged.
        /// </summary>
        public virtual int Cut() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Cut", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.Cut();
            return result;
        }
        
        /// <summary>
        /// Int result from the control, returned unchanged.
        /// </summary>
        public virtual int Copy() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Copy", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.Copy();
            return result;
        }
        
        /// <summary>
        /// Int result from the control, returned unchanged.
        /// </summary>
        public virtual int Paste() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Paste", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.Paste();
            return result;
        }
        
        /// <summary>
        /// Int result from the control, returned unchanged.
        /// </summary>
        public virtual int Undo() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Undo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.Undo();
            return result;
        }
        
        /// <summary>
        /// Int result from the control, returned unchanged.
        /// </summary>
        public virtual int Redo() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Redo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.Redo();
            return result;
        }
        
        /// <summary>
        /// This Close only calls the control's own Close and returns its int. It does not dispose
        /// this wrapper or detach the event sink.
        /// </summary>
        public virtual int Close() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Close", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.Close();
            return result;
        }
        
        /// <summary>
        /// pWaveHeader is passed by reference as a short, so the control can write to the caller's
        /// variable.
        /// </summary>
        public virtual int GetWavHeader(ref short pWaveHeader) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetWavHeader", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.GetWavHeader(ref pWaveHeader);
            return result;
        }
        
        /// <summary>
        /// Int result forwarded; all clipboard access happens inside the control.
        /// </summary>
        public virtual int CopyToClipboard() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("CopyToClipboard", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.CopyToClipboard();
            return result;
        }
        
        /// <summary>
        /// Int result forwarded unchanged.
        /// </summary>
        public virtual int PasteFromClipboard() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("PasteFromClipboard", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.PasteFromClipboard();
            return result;
        }
        
        /// <summary>
        /// Both bounds are forwarded as given, with no ordering check here.
        /// </summary>
        public virtual int SetSelectRange(int lStartPos, int lEndPos) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetSelectRange", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.SetSelectRange(lStartPos, lEndPos);
            return result;
        }
        
        /// <summary>
        /// Both bounds are forwarded as given, with no ordering check here.
        /// </summary>
        public virtual int SetShowRange(int lStart, int lEnd) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetShowRange", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.SetShowRange(lStart, lEnd);
            return result;
        }
        
        /// <summary>
        /// Sets only the start; the end is not touched by this wrapper.
        /// </summary>
        public virtual int SetSelectStart(int lStart) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetSelectStart", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.SetSelectStart(lStart);
            return result;
        }
        
        /// <summary>
        /// Sets only the end; the start is not touched by this wrapper.
        /// </summary>
        public virtual int SetSelectEnd(int lEnd) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetSelectEnd", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.SetSelectEnd(lEnd);
            return result;
        }
        
        /// <summary>
        /// Sets only the start of the shown range.
        /// </summary>
        public virtual int SetShowStart(int lStart) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetShowStart", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.SetShowStart(lStart);
            return result;
        }
        
        /// <summary>
        /// Sets only the end of the shown range.
        /// </summary>
        public virtual int SetShowEnd(int lEnd) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetShowEnd", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.SetShowEnd(lEnd);
            return result;
        }
        
        /// <summary>
        /// Start and end are forwarded unchanged, and the result comes back as an int.
        /// </summary>
        public virtual int PlayRange(int lStart, int lEnd) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("PlayRange", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.PlayRange(lStart, lEnd);
            return result;
        }
        
        /// <summary>
        /// An instance method that calls the control; it has no link to Cursor.Position.
        /// </summary>
        public virtual int GetCursorPos() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetCursorPos", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.GetCursorPos();
            return result;
        }
        
        /// <summary>
        /// The position is forwarded unchanged, and the int result is returned.
        /// </summary>
        public virtual int SetCursorPos(int lCursorPos) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetCursorPos", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.SetCursorPos(lCursorPos);
            return result;
        }
        
        /// <summary>
        /// Int result returned unchanged.
        /// </summary>
        public virtual int PausePlay() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("PausePlay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.PausePlay();
            return result;
        }
        
        /// <summary>
        /// Int result returned unchanged; the wrapper does not track whether a pause is in effect.
        /// </summary>
        public virtual int ResumePlay() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ResumePlay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.ResumePlay();
            return result;
        }
        
        /// <summary>
        /// Int result returned unchanged.
        /// </summary>
        public virtual int Delete() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Delete", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.Delete();
            return result;
        }
        
        /// <summary>
        /// AxHost calls this once the ActiveX object exists. It builds the sink and registers it
        /// for the _DAudioEditorEvents interface through a connection-point cookie.
        /// </summary>
        protected override void CreateSink() {
            try {
                // The sink is given this wrapper so that it holds a reference back to it.
                this.eventMulticaster = new AxAudioEditorEventMulticaster(this);
                // Relies on ocx already being set by AttachInterfaces. If ocx is null or the
                // connection fails, the exception is caught, cookie stays unset, and no events
                // arrive.
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(AUDIOEDITORLib._DAudioEditorEvents));
            }
            catch (Exception) {
            }
        }
        
        /// <summary>
        /// AxHost calls this when the control is torn down. If cookie was never set, the failing
        /// call is caught like any other error.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (Exception) {
            }
        }
        
        /// <summary>
        /// AxHost calls this after creating the ActiveX object, and this cast is the only place ocx
        /// becomes non-null. If the cast fails, the exception is caught, ocx stays null, and every
        /// later member throws InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((AUDIOEDITORLib._DAudioEditor)(this.GetOcx()));
            }
            catch (Exception) {
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly can raise the event. It passes sender and e
        /// unchanged to every subscribed handler in the order they were added, on the calling
        /// thread, and does nothing when there are no subscribers.
        /// </summary>
        internal void RaiseOnEndPlay(object sender, EventArgs e) {
            if ((this.onEndPlayEvent != null)) {
                // If a handler throws, the handlers after it are skipped and the exception reaches
                // the caller.
                this.onEndPlayEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Forwards the typed selection-position argument unchanged; with no subscribers the call
        /// does nothing.
        /// </summary>
        internal void RaiseOnChangeSelPos(object sender, _DAudioEditorEvents_ChangeSelPosEvent e) {
            if ((this.onChangeSelPosEvent != null)) {
                this.onChangeSelPosEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Same pattern for onChangeShowPosEvent; the argument object reaches every handler
        /// unchanged.
        /// </summary>
        internal void RaiseOnChangeShowPos(object sender, _DAudioEditorEvents_ChangeShowPosEvent e) {
            if ((this.onChangeShowPosEvent != null)) {
                this.onChangeShowPosEvent(sender, e);
            }
        }
        /// <summary>
        /// Invokes only handlers of MouseDownEvent, never those of Control.MouseDown.
        /// </summary>
        internal void RaiseOnMouseDownEvent(object sender, _DAudioEditorEvents_MouseDownEvent e) {
            if ((this.onMouseDownEventEvent != null)) {
                this.onMouseDownEventEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Invokes only MouseMoveEvent subscribers, with the typed argument as received.
        /// </summary>
        internal void RaiseOnMouseMoveEvent(object sender, _DAudioEditorEvents_MouseMoveEvent e) {
            if ((this.onMouseMoveEventEvent != null)) {
                this.onMouseMoveEventEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Invokes only MouseUpEvent subscribers; does nothing when the field is null.
        /// </summary>
        internal void RaiseOnMouseUpEvent(object sender, _DAudioEditorEvents_MouseUpEvent e) {
            if ((this.onMouseUpEventEvent != null)) {
                this.onMouseUpEventEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Invokes only KeyDownEvent subscribers, never Control.KeyDown handlers.
        /// </summary>
        internal void RaiseOnKeyDownEvent(object sender, _DAudioEditorEvents_KeyDownEvent e) {
            if ((this.onKeyDownEventEvent != null)) {
                this.onKeyDownEventEvent(sender, e);
            }
        }

        /// <summary>
        /// Invokes only KeyPressEvent subscribers, with the control's own typed argument.
        /// </summary>
        internal void RaiseOnKeyPressEvent(object sender, _DAudioEditorEvents_KeyPressEvent e) {
            if ((this.onKeyPressEventEvent != null)) {
                this.onKeyPressEventEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Invokes only KeyUpEvent subscribers; a throwing handler stops the rest.
        /// </summary>
        internal void RaiseOnKeyUpEvent(object sender, _DAudioEditorEvents_KeyUpEvent e) {
            if ((this.onKeyUpEventEvent != null)) {
                this.onKeyUpEventEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Passes the typed message argument through to every Message handler.
        /// </summary>
        internal void RaiseOnMessage(object sender, _DAudioEditorEvents_MessageEvent e) {
            if ((this.onMessageEvent != null)) {
                this.onMessageEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Invokes ProgressIndicator handlers in the order they subscribed.
        /// </summary>
        internal void RaiseOnProgressIndicator(object sender, _DAudioEditorEvents_ProgressIndicatorEvent e) {
            if ((this.onProgressIndicatorEvent != null)) {
                this.onProgressIndicatorEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Forwards to ValidShowRange handlers; no subscribers means no work.
        /// </summary>
        internal void RaiseOnValidShowRange(object sender, _DAudioEditorEvents_ValidShowRangeEvent e) {
            if ((this.onValidShowRangeEvent != null)) {
                this.onValidShowRangeEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Forwards the typed argument to NewDataComing handlers on the caller's thread.
        /// </summary>
        internal void RaiseOnNewDataComing(object sender, _DAudioEditorEvents_NewDataComingEvent e) {
            if ((this.onNewDataComingEvent != null)) {
                this.onNewDataComingEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Plain EventArgs forwarded to IsPCM handlers, as RaiseOnEndPlay does for EndPlay.
        /// </summary>
        internal void RaiseOnIsPCM(object sender, EventArgs e) {
            if ((this.onIsPCMEvent != null)) {
                this.onIsPCMEvent(sender, e);
            }
        }
    }
}
