using System;
using System.Windows.Forms;


/// <summary>
/// Synthesizer mode; the main form shows the CW, sweep or list panel that modeBox selects.
/// </summary>
class ModePanel: MyPanel
{
   public MyComboBox	modeBox;
   public MyLabel	modeActual;

   public ModePanel(): base("Mode Panel") {
      SuspendLayout();
      // The mode is sent and read back by name: "MODE SWEEP".
      modeBox = comboRow("Mode", "MODE", RegReader.synthModeList, out modeActual);
      modeBox.UseText = true;
      ResumeLayout();
   }

   public void initializeRegisters(){
      try {
	 modeBox.SelectedIndex = modeBox.Requested;
      }
      catch {
	 MessageBox.Show("Invalid Value for " + modeBox.Name, "Warning");
      }
   }

   public void displayActuals(){
      modeActual.Text = regReader.synthModeText;
   }
}
