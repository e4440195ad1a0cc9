using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


/// <summary>
/// The main window: the mode panel and the panel of the selected mode on the left, the power and
/// reference panels on the right, the status line and the lock line at the bottom. While a port is
/// open, a timer polls the device's status into the status line.
/// </summary>
class MainForm: Form
{
   public static Color	labelColor = Color.SteelBlue;
   // The CW panel's header row: two blanks finish its title's row, so "Source" starts column 0.
   public static string[]	columnTitle = { "", "", "Source", "Requested", "Actual" };
   public static int[]	colWidths9 = { 150, 150, 100, 100, 100, 100, 100, 100, 100 };

   public CW_Panel	CW_panel;
   public SweepPanel	sweepPanel;
   public PowerPanel	powerPanel;
   public RefPanel	refPanel;
   public ModePanel	modePanel;
   public ListPanel	listPanel;
   public LockLine	lockLine;
   public Label	statusLine;
   public ConversationPanel	conversationPanel;
   Timer	pollTimer;

   public MainForm() {
      Text = "Synthesizer Control";
      Size = new Size(1000, 750);
      // RegReader raises NameChange with no null check, so it is subscribed before any read.
      mainProgram.regReader.NameChange += regReader_NameChange;
      mainProgram.regReader.ListChange += regReader_ListChange;

      CW_panel = new CW_Panel();
      sweepPanel = new SweepPanel();
      powerPanel = new PowerPanel();
      refPanel = new RefPanel();
      modePanel = new ModePanel();
      listPanel = new ListPanel();
      modePanel.modeBox.SelectedIndexChanged += modeBox_SelectedIndexChanged;
      modeBox_SelectedIndexChanged(null, null);

      // The panel of the selected mode below the mode panel, power and reference on the right.
      TableLayoutPanel body = new TableLayoutPanel();
      body.AutoSize = true;
      body.ColumnCount = 2;
      body.Controls.Add(modePanel, 0, 0);
      body.Controls.Add(CW_panel, 0, 1);
      body.Controls.Add(sweepPanel, 0, 2);
      body.Controls.Add(listPanel, 0, 3);
      body.Controls.Add(powerPanel, 1, 0);
      body.Controls.Add(refPanel, 1, 1);
      conversationPanel = new ConversationPanel();
      conversationPanel.Visible = false;
      body.Controls.Add(conversationPanel, 1, 2);

      statusLine = new Label();
      statusLine.Dock = DockStyle.Bottom;
      statusLine.Text = mainProgram.Status;
      lockLine = new LockLine();

      MenuStrip menu = new MenuStrip();
      ToolStripMenuItem fileMenu = new ToolStripMenuItem("File");
      fileMenu.DropDownItems.Add("Open...", null, openMenu_Click);
      fileMenu.DropDownItems.Add("Save...", null, saveMenu_Click);
      menu.Items.Add(fileMenu);
      menu.Items.Add("Console", null, consoleMenu_Click);
      MainMenuStrip = menu;

      // Docked in reverse order: the last added takes its edge first.
      Panel scroller = new Panel();
      scroller.Dock = DockStyle.Fill;
      scroller.AutoScroll = true;
      scroller.Controls.Add(body);
      Controls.Add(scroller);
      Controls.Add(statusLine);
      Controls.Add(lockLine);
      Controls.Add(menu);

      pollTimer = new Timer();
      pollTimer.Interval = 1000;
      pollTimer.Tick += pollTimer_Tick;
      pollTimer.Start();
   }

   /// <summary>
   /// Every panel's actual values from regReader.
   /// </summary>
   public void displayActuals() {
      CW_panel.displayActuals();
      sweepPanel.displayActuals();
      powerPanel.displayActuals();
      refPanel.displayActuals();
      modePanel.displayActuals();
      listPanel.displayActuals();
   }

   private void pollTimer_Tick(object sender, EventArgs e) {
      if (mainProgram.sp.IsOpen && !mainProgram.suppressTimer)
	 mainProgram.regReader.StatusQuery();
   }

   private void modeBox_SelectedIndexChanged(object sender, EventArgs e) {
      int mode = modePanel.modeBox.SelectedIndex;
      CW_panel.Visible = (mode == (int)RegReader.synthMode.CW);
      sweepPanel.Visible = (mode == (int)RegReader.synthMode.Sweep);
      listPanel.Visible = (mode == (int)RegReader.synthMode.List);
      PerformLayout();	// Mono sizes the scroll bars anew only on a layout of the form.
   }

   private void regReader_NameChange(object sender, EventArgs e) {
      sweepPanel.nameLabel.Text = mainProgram.regReader.sourceName;
      listPanel.nameLabel.Text = mainProgram.regReader.sourceName;
   }

   private void regReader_ListChange(object sender, EventArgs e) {
      listPanel.initializeRegisters();
      listPanel.displayActuals();
   }

   /// <summary>
   /// Writes every panel's settings to fileName.
   /// </summary>
   public void saveSettings(string fileName) {
      AllState allState = new AllState();
      allState.pack();
      using (StreamWriter sw = new StreamWriter(fileName))
	 Serializer.Write(sw, allState);
   }

   /// <summary>
   /// Reads fileName back into every panel, sending nothing to the device.
   /// </summary>
   public void openSettings(string fileName) {
      using (StreamReader sr = new StreamReader(fileName))
	 Serializer.Read(sr).unpack();
   }

   private void saveMenu_Click(object sender, EventArgs e) {
      SaveFileDialog dialog = new SaveFileDialog();
      dialog.Filter = "Settings (*.xml)|*.xml|All files|*";
      if (dialog.ShowDialog() == DialogResult.OK) saveSettings(dialog.FileName);
   }

   private void openMenu_Click(object sender, EventArgs e) {
      OpenFileDialog dialog = new OpenFileDialog();
      dialog.Filter = "Settings (*.xml)|*.xml|All files|*";
      if (dialog.ShowDialog() != DialogResult.OK) return;
      try {
	 openSettings(dialog.FileName);
      }
      catch (Exception ex) {
	 mainProgram.reportError(dialog.FileName + ": " + ex.Message);
      }
   }

   /// <summary>
   /// Shows or hides the console beside the panels.
   /// </summary>
   private void consoleMenu_Click(object sender, EventArgs e) {
      conversationPanel.Visible = !conversationPanel.Visible;
      PerformLayout();
   }
}
