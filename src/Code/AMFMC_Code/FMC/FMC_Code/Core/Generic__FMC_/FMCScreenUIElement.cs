using Code.AMFMC_Code.Flight_Plan;
using UnityEngine;

namespace Code.AMFMC_Code.FMC.FMC_Code.Core.Generic__FMC_
{
    /// <summary>
    /// One line of the FMC screen beside a line-select key: a small main text, a large sub text and
    /// the main text's colour. A lock author may hold it, and one waypoint may be bound to it.
    /// </summary>
    public class FMCScreenUIElement : MonoBehaviour
    {
        public FmclrButton.FmclrSide ButtonLRSide;

        [SerializeField] private FmclrButton.FmcFunc _dataChannel;

        private string _mainText = "";
        private string _subText = "";
        private string _colorMain = "white";
        private IFmcReaderLockAuthor _lockAuthor;
        private FlightplanWaypoint _linkedWaypoint;

        public FmclrButton.FmcFunc GetDataChannel() => _dataChannel;

        public string GetMainText() => _mainText;

        public void SetMainText(string text)
        {
            _mainText = text;
        }

        public string GetSubText() => _subText;

        public void SetSubText(string text)
        {
            _subText = text;
        }

        public void SetEmptySubText()
        {
            SetSubText("");
        }

        public string GetColorMain() => _colorMain;

        public void SetColorMain(string color)
        {
            _colorMain = color;
        }

        public FlightplanWaypoint GetLinkedWaypoint() => _linkedWaypoint;

        public void SetLinkedWaypoint(FlightplanWaypoint waypoint)
        {
            _linkedWaypoint = waypoint;
        }

        public void LockReader(IFmcReaderLockAuthor author)
        {
            _lockAuthor = author;
        }

        public bool ReaderLocked() => _lockAuthor != null;

        public IFmcReaderLockAuthor GetReaderLockAuthor() => _lockAuthor;

        /// <summary>
        /// True when the reader is unlocked; a held lock is released only when its author grants it.
        /// </summary>
        public bool TryUnlockReader()
        {
            if (ReaderLocked() && _lockAuthor.RequestUnlockReader(this))
            {
                _lockAuthor = null;
            }
            return !ReaderLocked();
        }

        public void UnlockAsAuthor(IFmcReaderLockAuthor author)
        {
            if (_lockAuthor == author)
            {
                _lockAuthor = null;
            }
        }
    }
}
