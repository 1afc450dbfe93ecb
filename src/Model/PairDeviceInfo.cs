namespace ValvaTo.Model
{
    /// <summary>
    /// A Bluetooth device paired with this PC, an entry of the pair list; sent to the SDK as JSON
    /// when chosen.
    /// </summary>
    public class PairDeviceInfo : NotifyObject
    {
        private int _state;

        public string keyindex { get; set; } = "";
        public string name { get; set; } = "";

        /// <summary>
        /// 100: pairing; otherwise the state the SDK reported
        /// </summary>
        public int state
        {
            get { return _state; }
            set { _state = value; RaisePropertyChanged(nameof(state)); }
        }
    }
}
