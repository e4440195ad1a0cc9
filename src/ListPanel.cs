using System;
using System.Globalization;
using System.Windows.Forms;


/// <summary>
/// The ListData.RowCount entries of the list mode: frequency and level to set, and the frequency
/// the device reports. Entries count from 1, as the device does.
/// </summary>
class ListPanel: MyPanel
{
   public MyLabel	nameLabel;
   public NumberBox[]	freqBox = new NumberBox[ListData.RowCount];
   public NumberBox[]	levelBox = new NumberBox[ListData.RowCount];
   public MyLabel[]	freqActual = new MyLabel[ListData.RowCount];

   public ListPanel(): base("List Panel") {
      SuspendLayout();
      ColumnCount = 4;
      SetColumnSpan(Controls[0], ColumnCount);
      nameLabel = titleRow(regReader.sourceName);
      foreach (string contents in new string[] { "Entry", "Frequency", "Level", "Actual" })
	 new MyLabel(contents, this);

      for (int i = 0; i < ListData.RowCount; i++) {
	 caption((i + 1).ToString());
	 // Both boxes of an entry are named "LI <entry>", the command word and query of that entry.
	 freqBox[i] = new NumberBox();
	 levelBox[i] = new NumberBox();
	 Controls.Add(freqBox[i]);
	 Controls.Add(levelBox[i]);
	 freqBox[i].Name = levelBox[i].Name = "LI " + (i + 1);
	 freqBox[i].Minimum = RegReader.FreqMin;
	 freqBox[i].Maximum = RegReader.FreqMax;
	 freqBox[i].Value = RegReader.freqDefault;
	 levelBox[i].DecimalPlaces = 2;
	 levelBox[i].Minimum = RegReader.RfLevelMin;
	 levelBox[i].Maximum = RegReader.RfLevelMax;
	 levelBox[i].Value = RegReader.RfLevelDefault;
	 freqBox[i].ValueChanged += NumberBox_ValueChanged;
	 levelBox[i].ValueChanged += NumberBox_ValueChanged;
	 freqActual[i] = new MyLabel("MHz", this);
      }
      ResumeLayout();
   }

   /// <summary>
   /// Sends the whole entry: "LI 3 2450.5 M 1.00" sets entry 3 to 2450.5 MHz at 1.00 dBm.
   /// </summary>
   private void NumberBox_ValueChanged(object sender, System.EventArgs e)
   {
      NumberBox cell = (NumberBox)sender;
      if (mainProgram.suppressEvents) return;
      int i = int.Parse(cell.Name.Substring(3)) - 1;
      string s = String.Format(CultureInfo.InvariantCulture, "{0} {1} M {2}", cell.Name, freqBox[i].Value, levelBox[i].Value);
      mainProgram.sendCommand(s, cell.Name);
   }

   /// <summary>
   /// Shows the actual frequency of entry index, counted from 1 as the device reports it.
   /// </summary>
   public void updateList(int index, decimal freq){
      regReader.listFreqActual[index - 1] = freq;
      freqActual[index - 1].Text = freq + " MHz";
   }

   /// <summary>
   /// Copies regReader's list into the boxes, sending nothing. The first value outside a box's
   /// range stops the rest, and the warning names its entry.
   /// </summary>
   public void initializeRegisters(){
      bool oldValue = mainProgram.suppressEvents;
      mainProgram.suppressEvents = true;
      int i = 0;
      try {
	 for (i = 0; i < ListData.RowCount; i++) {
	    freqBox[i].Value = regReader.listFreq[i];
	    levelBox[i].Value = regReader.listRfLevel[i];
	 }
      }
      catch {
	 MessageBox.Show("Invalid Value for " + freqBox[i].Name, "Warning");
      }
      mainProgram.suppressEvents = oldValue;
   }

   public void displayActuals(){
      for (int i = 0; i < ListData.RowCount; i++)
	 freqActual[i].Text = regReader.listFreqActual[i] + " MHz";
   }

   public void packListData(ListData listData){
      for (int i = 0; i < ListData.RowCount; i++) {
	 listData.Rows[i] = new DataRow();
	 listData.Rows[i].Frequency = freqBox[i].Value;
	 listData.Rows[i].Level = levelBox[i].Value;
      }
   }

   /// <summary>
   /// Copies the stored entries into regReader's list, and into the boxes when show is set.
   /// Entries missing from the file are left as they are.
   /// </summary>
   public void unpackListData(ListData listData, bool show){
      for (int i = 0; i < ListData.RowCount; i++) {
	 if (listData.Rows[i] == null) continue;
	 regReader.listFreq[i] = listData.Rows[i].Frequency;
	 regReader.listRfLevel[i] = listData.Rows[i].Level;
      }
      if (show) initializeRegisters();
   }
}
