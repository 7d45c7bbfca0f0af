/*
 * Draws a vertical level scale on the canvas canValues. It has a column of stacked, tinted bands,
 * one per threshold, and each threshold also gets an editable value box, a translated legend
 * label, an arc connector and a hidden fault icon, with a tick ruler beside them. LoadValues
 * rebuilds everything from a threshold list, and SetupThreshHold links each threshold to its
 * neighbours, creates its elements and stores the band and box back on the ThreshHold. Editing a
 * value box validates it, resizes its band and the next one, then revalidates every other box
 * because thresholds are checked against each other. Labels are kept with their language keys so
 * LanguageChanged can translate them again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MisaVia;
using MD2400v3.Data;
using MD2400v3.Data.Gui;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlLevel.xaml
    /// </summary>
    public partial class UserControlLevel : UserControlBase
    {
        /// <summary>
        /// The value mapped to the full control height, so one value unit is Height / MaximumValue
        /// pixels (150 by default).
        /// </summary>
        public int MaximumValue { get; private set; }
        /// <summary>
        /// The number of ruler ticks, and the reference value from which every legend slot's
        /// vertical position is computed.
        /// </summary>
        public int MaxCustomValue { get; set; }
        public int WidthMeasurement { get; set; }
        public int WidthValues { get; set; }

        /// <summary>
        /// Pixel offsets shared by all placement formulas. The value boxes, fault icons and arcs
        /// sit right of OFFSET_LEFT + WidthValues + OFFSET_LEGEND + LEGEND_WIDTH + AREA_WIDTH.
        /// </summary>
        private const int OFFSET_LEFT = 15;
        private const int OFFSET_LEGEND = 5;
        private const int CORRECTION_TOP = 20;
        private const int LEGEND_WIDTH = 120;
        private const int AREA_WIDTH = 15;
        private const int SPACE_BETWEEN_VALUES = 35;

        /// <summary>
        /// The thresholds in the order given to LoadValues. This order decides Previous and Next,
        /// and so how the bands stack.
        /// </summary>
        private List<ThreshHold> mValues;
        /// <summary>
        /// Each label paired with its language key. LoadValues and SetupThreshHold append entries,
        /// and LanguageChanged rewrites every label's content from them.
        /// </summary>
        private List<Tuple<Label, string>> mTextValues;

        public UserControlLevel()
        {
            InitializeComponent();

            MaximumValue = 150;
            MaxCustomValue = 128;
            WidthMeasurement = 16;
            WidthValues = 100;

            mTextValues = new List<Tuple<Label, string>>();
        }

        protected override void LanguageChanged(object sender)
        {
            foreach (Tuple<Label, string> objText in mTextValues)
            {
                // Looks each key up in the currently selected language.
                objText.Item1.Content = Singleton<PcConfig>.Instance.GetString(objText.Item2);
            }
        }

        /// <summary>
        /// Rebuilds the whole scale from threshHolds. A band's height is its Value minus the
        /// previous entry's Value, so a lower Value after a higher one gives a negative height.
        /// topvalue adds a keyTop label one slot above slot 5, and modify enables the value boxes.
        /// </summary>
        public void LoadValues(List<ThreshHold> threshHolds, bool topvalue, string keyTop, bool modify)
        {
            mValues = threshHolds;
            // Earlier elements and validation states are dropped so a reload does not draw over
            // the previous scale.
            canValues.Children.Clear();
            ClearValidation();

            // The baseline at the bottom edge, offset by half a pixel so the thin stroke stays
            // inside the control.
            Line line = new Line();
            line.X1 = OFFSET_LEFT;
            line.Y1 = Height - 0.5;
            line.X2 = OFFSET_LEFT + WidthValues;
            line.Y2 = Height - 0.5;
            line.Stroke = new SolidColorBrush(Colors.Black);
            line.StrokeThickness = 0.5;
            canValues.Children.Add(line);

            for (int idx = 0; idx < mValues.Count; idx++)
            {
                // The first and last thresholds get null for their missing neighbour.
                SetupThreshHold(mValues[idx], idx == 0 ? null : mValues[idx - 1], idx == mValues.Count - 1 ? null : mValues[idx + 1], modify);
            }

            if(topvalue == true)
            {
                Label lntop = new Label();
                lntop.Width = LEGEND_WIDTH;
                lntop.Height = 30;
                lntop.HorizontalContentAlignment = HorizontalAlignment.Left;

                mTextValues.Add(new Tuple<Label, string>(lntop, keyTop));
                canValues.Children.Add(lntop);

                Canvas.SetLeft(lntop, OFFSET_LEFT + WidthValues + OFFSET_LEGEND + LEGEND_WIDTH + AREA_WIDTH + 60);
                // Slot 6 minus 5 px. Example: with Height 300, 300 / 150 * 128 = 256, and 256 -
                // 210 - 20 - 5 = 21.
                Canvas.SetTop(lntop, Height / MaximumValue * MaxCustomValue - SPACE_BETWEEN_VALUES * 6 - CORRECTION_TOP - 5);
            }

            {
                // A fixed, disabled box showing 0, placed where a threshold with Number 0 would
                // go.
                TextBox tbZero = new TextBox();
                tbZero.Text = "0";
                tbZero.IsEnabled = false;
                tbZero.Template = FindResource("TextBoxTemplate") as ControlTemplate;
                tbZero.Height = 20;
                tbZero.Width = 30;
                tbZero.HorizontalContentAlignment = HorizontalAlignment.Center;

                canValues.Children.Add(tbZero);

                Canvas.SetLeft(tbZero, OFFSET_LEFT + WidthValues + OFFSET_LEGEND + LEGEND_WIDTH + AREA_WIDTH + 5);
                // Example: with Height 300, 256 - 20 = 236, which is 35 px below a threshold with
                // Number 1.
                Canvas.SetTop(tbZero, Height / MaximumValue * MaxCustomValue - CORRECTION_TOP);
            }

            // One tick per value unit from 0 to MaxCustomValue - 1, and every tenth tick except
            // the first is 5 px wider. With WidthMeasurement 16 and WidthValues 100, a normal tick
            // spans x 57 to 73, and a long tick (21 / 2 = 10 in integer division) spans x 55 to
            // 75.
            for (int idx = 0; idx < MaxCustomValue; idx++)
            {
                int width = idx % 10 == 0 && idx != 0 ? WidthMeasurement + 5 : WidthMeasurement;

                Line line1 = new Line();
                line1.X1 = OFFSET_LEFT + WidthValues / 2 - width / 2;
                // Uses the same double pixels-per-unit as the band heights, so ticks line up with
                // band edges.
                line1.Y1 = Height - (idx * (Height / MaximumValue) + 0.5);
                line1.X2 = OFFSET_LEFT + WidthValues / 2 + width / 2;
                line1.Y2 = Height - (idx * (Height / MaximumValue) + 0.5);
                line1.Stroke = new SolidColorBrush(Colors.Black);
                line1.StrokeThickness = 1;
                canValues.Children.Add(line1);
            }

            // Fills every label with the current language right away.
            LanguageChanged(this);
        }

        /// <summary>
        /// Builds one threshold's band, fault icon, value box, legend label and arc. Its vertical
        /// slot comes from threshHold.Number, not from its list position, so slot n sits n *
        /// SPACE_BETWEEN_VALUES px above the zero box.
        /// </summary>
        private void SetupThreshHold(ThreshHold threshHold, ThreshHold previous, ThreshHold next, bool modify)
        {
            // These links must exist before LoadThreshValue, which reads Previous to find the
            // band's lower edge.
            threshHold.Previous = previous;
            threshHold.Next = next;

            Border border = new Border();
            border.Width = WidthValues;
            // Alpha 75 is the resting tint, and the hover handlers switch between 75 and 150.
            border.Background = new SolidColorBrush(Color.FromArgb(75, threshHold.Color.R, threshHold.Color.G, threshHold.Color.B));
            // There is no bottom border, so between stacked bands only the lower band's top border
            // draws the dividing line.
            border.BorderThickness = new Thickness(0.5, 0.5, 0.5, 0.0);
            border.BorderBrush = new SolidColorBrush(Colors.Black);
            threshHold.Border = border;
            canValues.Children.Add(border);
            Canvas.SetLeft(border, OFFSET_LEFT);

            Image imageFault = new Image();
            imageFault.Source = Singleton<PcConfig>.Instance.GetImage("fault.png");
            imageFault.Height = 20;
            // Hidden until TextBox_TextChanged finds the box invalid.
            imageFault.Visibility = Visibility.Hidden;
            canValues.Children.Add(imageFault);
            Canvas.SetLeft(imageFault, OFFSET_LEFT + WidthValues + OFFSET_LEGEND + LEGEND_WIDTH + AREA_WIDTH + 40);
            Canvas.SetTop(imageFault, Height / MaximumValue * MaxCustomValue - threshHold.Number * SPACE_BETWEEN_VALUES - CORRECTION_TOP);

            TextBox tbValue = new TextBox();
            tbValue.Text = threshHold.Value.ToString();
            tbValue.Template = FindResource("TextBoxTemplate") as ControlTemplate;
            tbValue.Height = 20;
            tbValue.Width = 30;
            tbValue.HorizontalContentAlignment = HorizontalAlignment.Center;
            tbValue.TextChanged += TextBox_TextChanged;
            // Allows at most three digits.
            tbValue.MaxLength = 3;
            // The Tag carries the threshold and its fault icon to TextBox_TextChanged.
            tbValue.Tag = new Tuple<ThreshHold, Image>(threshHold, imageFault);
            tbValue.IsEnabled = modify;
            threshHold.Text = tbValue;

            canValues.Children.Add(tbValue);
            Canvas.SetLeft(tbValue, OFFSET_LEFT + WidthValues + OFFSET_LEGEND + LEGEND_WIDTH + AREA_WIDTH + 5);
            Canvas.SetTop(tbValue, Height / MaximumValue * MaxCustomValue - threshHold.Number * SPACE_BETWEEN_VALUES - CORRECTION_TOP);

            Label ln = new Label();
            ln.Width = LEGEND_WIDTH;
            ln.Height = 30;
            ln.HorizontalContentAlignment = HorizontalAlignment.Right;
            // The Tag carries the threshold and its band to the mouse enter and leave handlers.
            ln.Tag = new Tuple<ThreshHold, Border>(threshHold, border);
            ln.MouseEnter += Label_MouseEnter;
            ln.MouseLeave += Label_MouseLeave;

            mTextValues.Add(new Tuple<Label, string>(ln, threshHold.LanguageKey));
            canValues.Children.Add(ln);
            Canvas.SetLeft(ln, OFFSET_LEFT + WidthValues + OFFSET_LEGEND - 10);
            Canvas.SetTop(ln, Height / MaximumValue * MaxCustomValue - threshHold.Number * SPACE_BETWEEN_VALUES - CORRECTION_TOP + 11);

            {
                // An arc in the band's color, with a 10 px stroke, from the middle of this
                // threshold's box (slot Number) down to slot Number - 1 at the legend's right
                // edge.
                ArcSegment arcSegment = new ArcSegment();
                arcSegment.Size = new Size(15, 11);
                arcSegment.Point = new Point(OFFSET_LEFT + WidthValues + OFFSET_LEGEND + LEGEND_WIDTH + AREA_WIDTH, Height / MaximumValue * MaxCustomValue - (threshHold.Number - 1) * SPACE_BETWEEN_VALUES - CORRECTION_TOP + OFFSET_LEGEND);
                arcSegment.SweepDirection = SweepDirection.Counterclockwise;

                PathSegmentCollection collSegment = new PathSegmentCollection();
                collSegment.Add(arcSegment);

                PathFigure figPath = new PathFigure();
                figPath.Segments = collSegment;
                figPath.StartPoint = new Point(OFFSET_LEFT + WidthValues + OFFSET_LEGEND + LEGEND_WIDTH + AREA_WIDTH, Height / MaximumValue * MaxCustomValue - threshHold.Number * SPACE_BETWEEN_VALUES - CORRECTION_TOP + tbValue.Height / 2 + OFFSET_LEGEND);

                PathFigureCollection collFigures = new PathFigureCollection();
                collFigures.Add(figPath);

                PathGeometry geoPath = new PathGeometry();
                geoPath.Figures = collFigures;

                Path path = new Path();
                path.Stroke = new SolidColorBrush(Color.FromArgb(75, threshHold.Color.R, threshHold.Color.G, threshHold.Color.B));
                path.StrokeThickness = 10;
                path.Data = geoPath;

                canValues.Children.Add(path);
            }

            // Sizes and places the band now that its neighbours are known.
            LoadThreshValue(threshHold);
        }

        private void Label_MouseLeave(object sender, MouseEventArgs e)
        {
            Label label = sender as Label;
            label.Foreground = new SolidColorBrush(Colors.Black);

            ThreshHold threshHold = (label.Tag as Tuple<ThreshHold, Border>).Item1;
            Border border = (label.Tag as Tuple<ThreshHold, Border>).Item2;

            // Restores the resting alpha of 75 that SetupThreshHold used.
            border.Background = new SolidColorBrush(Color.FromArgb(75, threshHold.Color.R, threshHold.Color.G, threshHold.Color.B));
        }

        private void Label_MouseEnter(object sender, MouseEventArgs e)
        {
            Label label = sender as Label;
            label.Foreground = Constants.StandardDarkGreenBrush;

            ThreshHold threshHold = (label.Tag as Tuple<ThreshHold, Border>).Item1;
            Border border = (label.Tag as Tuple<ThreshHold, Border>).Item2;

            // Doubles the alpha to 150 to highlight the band under the hovered label.
            border.Background = new SolidColorBrush(Color.FromArgb(150, threshHold.Color.R, threshHold.Color.G, threshHold.Color.B));
        }

        /// <summary>
        /// Validates one box, updates its template, tooltip and fault icon, and stores the value
        /// when it is valid. A real edit has a non-null e: it redraws bands and then revalidates
        /// every other box by calling this method with e null. That null stops the recursion and
        /// skips redrawing.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            ThreshHold threhold = (textBox.Tag as Tuple<ThreshHold, Image>).Item1;
            Image imageFaut = (textBox.Tag as Tuple<ThreshHold, Image>).Item2;
            ToolTip tpMessage = new ToolTip()
            {
                Content = Singleton<PcConfig>.Instance.GetString("invalid_value")
            };

            // int.Parse below runs only when Validate returns true, so Validate must reject any
            // text int.Parse cannot read.
            bool validate = threhold.Validate(textBox.Text);

            textBox.Template = FindResource(validate ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            textBox.ToolTip = validate ? null : tpMessage;
            imageFaut.Visibility = validate ? Visibility.Hidden : Visibility.Visible;
            SetValidation(textBox, validate);

            if (validate == true)
            {
                // User changes
                if (e != null)
                {
                    threhold.Value = int.Parse(textBox.Text);

                    // The next band's height depends on this Value, so it is redrawn too. Next is
                    // null for the last threshold, and LoadThreshValue ignores null.
                    LoadThreshValue(threhold);
                    LoadThreshValue(threhold.Next);
                }
                else
                {
                    // On the revalidation path a box that is now valid only updates Value, without
                    // redrawing its band.
                    if (threhold.Value != int.Parse(textBox.Text))
                    {
                        threhold.Value = int.Parse(textBox.Text);
                    }
                }
            }

            // Nochmal über alle Tetboxen gehen damit überprüfung richtig erfolt (wegen gegenseitige validierung).
            if (e != null)
            {
                // Each threshold other than the edited one is checked again, because its validity
                // can depend on the value that just changed.
                foreach (ThreshHold thr in mValues)
                {
                    if (thr != threhold)
                    {
                        TextBox_TextChanged(thr.Text, null);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the band's height to Value minus the previous Value in units, with its top at
        /// Value. Example: Height 300 and MaximumValue 150 give 2 px per unit, so Value 40 over a
        /// previous 25 gives height 30 and top 300 - 80 - 0.5 = 219.5. The band then covers values
        /// 25 to 40.
        /// </summary>
        private void LoadThreshValue(ThreshHold threshHold)
        {
            if (threshHold != null)
            {
                int previous = threshHold.Previous == null ? 0 : threshHold.Previous.Value;

                threshHold.Border.Height = (threshHold.Value - previous) * (Height / MaximumValue);
                Canvas.SetTop(threshHold.Border, CalculateYFromValue(threshHold.Value) - 0.5);
            }
        }

        /// <summary>
        /// Unlike the band heights and ticks, this uses integer division. Height 310 gives 2 px per
        /// unit here against about 2.067 elsewhere, and the two agree only when Height is a
        /// multiple of MaximumValue.
        /// </summary>
        private int CalculateYFromValue(int val)
        {
            return (int)Height - val * ((int)Height / MaximumValue);
        }
    }
}
