/*
 * Process-wide holder, created on first access, for the main form reference and a saved window
 * size and position. MainForm_Load stores the form here and setWholeDisp records its geometry. The
 * factories and the device scanner reach the form through MainForm, which stays null until that
 * load has run.
 */
using System.Drawing;

namespace I0R700Link
{
    class FormsInfo
    {
        private static FormsInfo _instance;

        private Point wholeLocation;
        private Size wholeSize;
        private MainForm mainForm;

        public static FormsInfo Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FormsInfo();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        public Point WholeLocation
        {
            get 
            {
                return wholeLocation; 
            }
            set 
            {
                wholeLocation = value;
            }
        }

        public Size WholeSize
        {
            get 
            {
                return wholeSize; 
            }
            set 
            {
                wholeSize = value;
            }
        }

        public MainForm MainForm
        {
            get
            {
                return mainForm;
            }
            set
            {
                mainForm = value;
            }
        }
    }
}
