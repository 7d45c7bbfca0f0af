/*
 * Base window that binds to itself and scales its content once initialization completes. Main
 * windows always get the shared transform from Constants; others first check whether their minimum
 * size times the configured scaling factor fits the work area. If it fits, the minimum size is
 * enlarged and the shared transform applies; otherwise the window is fixed to the work-area size
 * and its content is scaled uniformly to fit.
 */
using MisaVia;

using MD2400v3.Data;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace MD2400v3.Gui.Windows {

    public abstract class WindowScaling : Window, INotifyPropertyChanged {

        public event PropertyChangedEventHandler PropertyChanged;

        private bool mMain;

        public WindowScaling(bool main) {
            mMain = main;
            Initialized += WindowScaling_Initialized;
            // Bindings in derived windows resolve against this window's own properties, refreshed
            // through OnPropertyChanged.
            DataContext = this;
        }

        protected void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void WindowScaling_Initialized(object sender, System.EventArgs e) {
            bool bScaling = true;
            if (!mMain) {
                double width = MinWidth;
                double height = MinHeight;
                var area = GetCurrentScreenWorkArea();
                // For example, with MinWidth 800, factor 1.5 and a 1000-wide area, 1200 exceeds
                // 1000, so the shared transform is skipped.
                if (width * Singleton<PcConfig>.Instance.ScalingFactor > area.Width ||
                    height * Singleton<PcConfig>.Instance.ScalingFactor > area.Height) {
                    // Don't do scaling
                    bScaling = false;
                    MinWidth = area.Width;
                    MinHeight = area.Height;
                    MaxWidth = area.Width;
                    MaxHeight = area.Height;
                    var diffWidthRatio = area.Width / width;
                    var diffHeightRatio = area.Height / height;
                    // Taking the smaller ratio keeps both dimensions inside the area with the
                    // aspect ratio kept.
                    var trueDiffRatio = System.Math.Min(diffWidthRatio, diffHeightRatio);
                    (Content as FrameworkElement).LayoutTransform = new ScaleTransform(trueDiffRatio, trueDiffRatio);
                }
                else {
                    MinWidth = width * Singleton<PcConfig>.Instance.ScalingFactor;
                    MinHeight = height * Singleton<PcConfig>.Instance.ScalingFactor;
                }
            }
            if (bScaling)
                (Content as FrameworkElement).LayoutTransform = Constants.ScaleTransform;
        }

        /// <summary>
        /// Only the work area's size is carried over; the position stays at zero.
        /// </summary>
        private Rect GetCurrentScreenWorkArea() {
            return new Rect {
                Width = SystemParameters.WorkArea.Width,
                Height = SystemParameters.WorkArea.Height
            };
        }
    }
}
