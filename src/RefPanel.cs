using System;
using System.Globalization;
using System.Windows.Forms;


/// <summary>
/// Reference oscillator source and frequency, laid out as CW_Panel.
/// </summary>
class RefPanel: MyPanel
{
   // Index for index with the REFS value the device takes and reports.
   public static string[] refSourceList = { "Internal", "External" };

   public MyComboBox	refSourceBox;
   public MyLabel	refSourceActual;
   public NumberBox	refFreqBox;
   public MyLabel	refFreqActual;

   public RefPanel(): base("Reference Panel") {
      SuspendLayout();
      // The index is sent: "REFS 1".
      refSourceBox = comboRow("Reference Source", "REFS", refSourceList, out refSourceActual);
      refFreqBox = numberRow("Reference Freq", "REF", RegReader.refFreqMin, RegReader.refFreqMax,
			     RegReader.refFreqDefault, "MHz", out refFreqActual);
      refFreqBox.ValueChanged += NumberBox_ValueChanged;
      ResumeLayout();
   }

   private void NumberBox_ValueChanged(object sender, System.EventArgs e)
   {
      if (mainProgram.suppressEvents) return;
      mainProgram.sendCommand(String.Format(CultureInfo.InvariantCulture, "REF {0} M", refFreqBox.Value), refFreqBox.Name);
   }

   /// <summary>
   /// Applies the Requested values in order; the first rejected value stops the rest.
   /// </summary>
   public void initializeRegisters(){
      string s = null;
      try {
	 s = refSourceBox.Name;	refSourceBox.SelectedIndex	= refSourceBox.Requested;
	 s = refFreqBox.Name;	refFreqBox.Value	= refFreqBox.Requested;
      }
      catch {
	 MessageBox.Show("Invalid Value for " + s, "Warning");
      }
   }

   public void displayActuals(){
      refSourceActual.Text = regReader.refSourceText;
      refFreqActual.Text = regReader.refFreqText;
   }
}
