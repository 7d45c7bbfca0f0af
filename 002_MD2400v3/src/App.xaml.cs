using System.Windows;

namespace MD2400v3
{
    /// <summary>
    /// The program: starts WindowMain and holds the shared styles and templates (App.xaml).
    /// </summary>
    public partial class App : Application
    {
    }
}
