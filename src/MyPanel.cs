using System;
using System.Windows.Forms;
using System.Drawing;


/// <summary>
/// CW_Panel's layout for the other panels: a title row, then rows of caption, input control and
/// the value the device reports. Cells fill in the order controls are added, so each row keeps
/// that order.
/// </summary>
class MyPanel: TableLayoutPanel
{
   protected RegReader regReader;

   public MyPanel(string title) {
      // Taken once at construction, so mainProgram.regReader must exist before this panel is
      // built.
      regReader = mainProgram.regReader;

      ColumnCount = 3;
      Dock = DockStyle.Top;	// Keeps its own height beside a taller panel.
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      BorderStyle = BorderStyle.FixedSingle;
      Padding = Margin = new Padding(Font.Height);

      Label label = titleRow(title);
      label.TextAlign = ContentAlignment.MiddleCenter;
      label.BackColor = MainForm.labelColor;
      label.ForeColor = Color.White;
      label.Padding = new Padding(0, 3, 0, 3);
   }

   /// <summary>
   /// Adds a label that takes a whole row.
   /// </summary>
   protected MyLabel titleRow(string text) {
      MyLabel label = new MyLabel(text, this);
      label.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      label.Margin = new Padding(0, 0, 0, Font.Height);
      SetColumnSpan(label, ColumnCount);
      return label;
   }

   protected void caption(string text) {
      MyLabel label = new MyLabel(text, this);
      label.TextAlign = ContentAlignment.MiddleRight;
      label.Anchor = AnchorStyles.Right;
   }

   /// <summary>
   /// Adds a row of caption, number box and actual label; the box's Name is its command word.
   /// </summary>
   protected NumberBox numberRow(string text, string name, decimal min, decimal max,
				 decimal value, string unit, out MyLabel actual) {
      caption(text);
      NumberBox box = new NumberBox();
      Controls.Add(box);
      box.Name = name;
      box.Minimum = min;
      box.Maximum = max;
      box.Value = value;
      actual = new MyLabel(unit, this);
      return box;
   }

   /// <summary>
   /// Adds a row of caption, combobox holding list and actual label; MaxIndex fits the list.
   /// </summary>
   protected MyComboBox comboRow(string text, string name, string[] list, out MyLabel actual) {
      caption(text);
      MyComboBox box = new MyComboBox();
      Controls.Add(box);
      box.Name = name;
      foreach (string element in list)
	 box.Items.Add(element);
      box.SelectedIndex = 0;
      box.MaxIndex = list.Length - 1;
      box.SelectionChangeCommitted += ComboBox_SelectionChangeCommitted;
      actual = new MyLabel("", this);
      return box;
   }

   protected MyCheckBox buttonRow(string text, string name, out MyLabel actual) {
      caption(text);
      MyCheckBox box = new MyCheckBox();
      Controls.Add(box);
      box.Name = name;
      actual = new MyLabel("", this);
      return box;
   }

   /// <summary>
   /// Sends "Name Text" for a box with UseText set, else "Name index".
   /// </summary>
   private void ComboBox_SelectionChangeCommitted(object sender, System.EventArgs e) {
      MyComboBox cell = (MyComboBox)sender;
      string s = String.Format("{0} {1}", cell.Name,
			       cell.UseText ? cell.Text : cell.SelectedIndex.ToString());
      if (mainProgram.suppressEvents) return;
      mainProgram.sendCommand(s, cell.Name);
   }
}
