using static MisaVia.Delegates;
using MD2400v3.Utilities;
using System.Windows.Controls;
using System.Windows.Media;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// Class used to graphically adjust thresholds:
    ///  - level etc
    /// </summary>
    public class ThreshHold
    {
        /// <summary>
        /// Height of grip of the border
        /// </summary>
        public const int GRIPHEIGHT = 20;
        /// <summary>
        /// Number of thresshold
        /// </summary>
        public int Number            { get; private set; }
        /// <summary>
        /// Minimal value
        /// </summary>
        public int Minimum           { get; private set; }
        /// <summary>
        /// Maximal value
        /// </summary>
        public int Maximum           { get; private set; }
        /// <summary>
        /// Keyword for label in language
        /// </summary>
        public string LanguageKey    { get; private set; }
        /// <summary>
        /// Color of the border
        /// </summary>
        public Color Color           { get; private set; }
        /// <summary>
        /// Threshold with higher value
        /// </summary>
        public ThreshHold Next       { get; set; }
        /// <summary>
        /// Threshold with smaller value
        /// </summary>
        public ThreshHold Previous   { get; set; }
        /// <summary>
        /// Control to drag value
        /// </summary>
        public Border Border         { get; set; }
        /// <summary>
        /// Value written in text textbox
        /// </summary>
        public TextBox Text          { get; set; }

        /// <summary>
        /// Reference of value of thershold in graph
        /// </summary>
        private int mActualValue;
        /// <summary>
        /// Actual value propperty, needs to be validated
        /// on valueadding, also ValueChanged event to let the
        /// other objects know value has changed
        /// </summary>
        public int Value
        {
            // Invalid values are dropped silently, so after a set the value may still be the old
            // one.
            get { return mActualValue; }
            set
            {
                if (Validate(value.ToString()))
                {
                    mActualValue = value;
                    // Raised only when the value is accepted, so listeners never see a rejected
                    // value.
                    ValueChanged(this, Number, mActualValue);
                }
            }
        }

        /// <summary>
        /// Creates a new Threshold with given values
        /// </summary>
        /// <param name="number">Number of the threshold</param>
        /// <param name="color">color in graph</param>
        /// <param name="currentValue">starting value, also known as Value</param>
        /// <param name="minimum">Minimum value, needed to know bounderies of the dragging</param>
        /// <param name="maximum">Maximum value, needed to know bounderies of the dragging</param>
        /// <param name="languageKey">key of the label text in the language</param>
        public ThreshHold(int number, Color color, int currentValue, int minimum, int maximum, string languageKey)
        {
            Number = number;
            Color = color;
            Minimum = minimum;
            Maximum = maximum;
            // The start value is neither validated nor announced through ValueChanged.
            mActualValue = currentValue;
            LanguageKey = languageKey;
        }

        /// <summary>
        /// Method to check input to the graph
        ///  - between minimum and maximum
        ///  - between bounderies of previous and next threshold
        /// </summary>
        /// <param name="value">value to check</param>
        /// <returns>input is correct</returns>
        public bool Validate(string value)
        {
            bool correct = false;
            if (ValidationUtilities.ValidateNumber(value, Minimum, Maximum))
            {
                // The neighbours narrow the range, so thresholds linked through Previous and Next
                // keep their order.
                int min = (Previous == null ? Minimum : Previous.Value);
                int max = (Next == null ? Maximum : Next.Value);

                int val = int.Parse(value);

                // The lower bound is exclusive and the upper bound inclusive. With Previous at 30
                // and Next at 60, values 31 to 60 pass. Without a Previous, Minimum itself is
                // rejected.
                if(val > min && val <= max)
                {
                    correct = true;
                }
            }
            return correct;
        }

        /// <summary>
        /// Event to get changes of the value
        /// in graph
        /// </summary>
        public event VoidGeneric<int, int> ValueChanged = delegate { };
    }
}
