/*
 * Holds one manikin's live feedback state for display: Bluetooth device id, sensor id, name,
 * firmware and battery flags, activity, hint, sensor state and debug data. Every setter goes
 * through SetProperty, which raises a property-changed notification only when the new value
 * differs from the stored one. The properties are independent: no setter reads or changes another,
 * so callers set each value on its own.
 */
using System;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.AdvertisedData.Scoring.Feedback;
using Prism.Mvvm;

namespace QCPRClassroom.ViewModels.MainPage
{
    /// <summary>
    /// Implements IFeedbackCellData, so instances can be placed in the cell list that
    /// FeedbackCellDataUpdatedArgs carries.
    /// </summary>
    public class ClassroomFeedbackCell : BindableBase, IFeedbackCellData
    {
        private Guid? _blueToothDeviceId;
        /// <summary>
        /// Starts as true, so a new cell reports current firmware until a caller sets it to false.
        /// </summary>
        private bool _firmwareUpToDate = true;
        private string _sensorId;
        private string _name;
        private bool _multipleManikinsWithThisName;
        private bool _anyActivity;
        /// <summary>
        /// Nullable, and it stays null until a caller assigns a hint.
        /// </summary>
        private HintOfImprovement? _hintOfImprovement;
        private bool _lowBattery;
        private SensorState _sensorState;
        private bool _sensorIsTurnedOff;
        /// <summary>
        /// Holds a reference to the debug object as given; a cell creates none of its own.
        /// </summary>
        private FeedbackCellDebugData _debugData;
        public Guid? BluetoothDeviceId
        {
            get { return _blueToothDeviceId; }
            set { SetProperty(ref _blueToothDeviceId, value); }
        }

        public string SensorId
        {
            get { return _sensorId; }
            set { SetProperty(ref _sensorId, value); }
        }

        public bool FirmwareUpToDate
        {
            get { return _firmwareUpToDate; }
            set { SetProperty(ref _firmwareUpToDate, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public bool MultipleManikinsWithThisName
        {
            get { return _multipleManikinsWithThisName; }
            set { SetProperty(ref _multipleManikinsWithThisName, value); }
        }

        public bool AnyActivity
        {
            get { return _anyActivity; }
            set { SetProperty(ref _anyActivity, value); }
        }

        public HintOfImprovement? HintOfImprovement
        {
            get { return _hintOfImprovement; }
            set { SetProperty(ref _hintOfImprovement, value); }
        }

        public bool LowBattery
        {
            get { return _lowBattery; }
            set { SetProperty(ref _lowBattery, value); }
        }

        public SensorState SensorState
        {
            get { return _sensorState; }
            set { SetProperty(ref _sensorState, value); }
        }

        public bool SensorIsTurnedOff
        {
            get { return _sensorIsTurnedOff; }
            set { SetProperty(ref _sensorIsTurnedOff, value); }
        }

        public FeedbackCellDebugData DebugData
        {
            get { return _debugData; }
            set { SetProperty(ref _debugData, value); }
        }
    }
}
