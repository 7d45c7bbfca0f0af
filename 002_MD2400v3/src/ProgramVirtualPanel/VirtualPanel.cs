/*
 * Singleton holding the virtual panel's data and connected central; Initialise creates fresh data
 * and sets ConnectedCentral to 32.
 */
using MisaVia;
using MD2400v3.ProgramVirtualPanel.Data.Gui;

namespace MD2400v3.ProgramVirtualPanel
{
	public class VirtualPanel : Singleton<VirtualPanel>
	{
		public VirtualPanelData Data { get; private set; }
		public byte ConnectedCentral { get; set; }

		protected override void Initialise()
		{
			Data = new VirtualPanelData();
			ConnectedCentral = 32;
		}
	}
}
