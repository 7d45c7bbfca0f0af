/*
 * Scrollable panel that paints itself through a double buffer, with all painting done in WM_PAINT
 * to cut flicker.
 */
using System.Windows.Forms;

namespace MisaVia.Gui
{
  public class BufferedPanel : Panel
  {
    public BufferedPanel()
    {
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
      AutoScroll = true;
    }
  }
}
