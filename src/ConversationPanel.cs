/*
 * Provides a terminal-like panel: pressing Return in inputBox writes the typed line to the serial
 * port, reads the reply and prepends it to outputBox, so the newest reply is on top.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


class ConversationPanel : FlowLayoutPanel
{
   public TextBox inputBox;
   private TextBox outputBox;
   public ConversationPanel() {
      Text = "Conversational Panel";
      Dock = DockStyle.Fill;
      Font = new Font(FontFamily.GenericMonospace, 10);
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      FlowDirection = FlowDirection.TopDown;

      inputBox = new TextBox();
      Controls.Add(inputBox);
      inputBox.Width = 650;
      inputBox.KeyDown += inputBox_KeyDown;
      inputBox.Validated += inputBox_Validated;

      outputBox = new TextBox();
      Controls.Add(outputBox);
      outputBox.Dock = DockStyle.Fill;
      outputBox.AutoSize = true;
      outputBox.Multiline = true;
      outputBox.Height = Font.Height * 40;
      outputBox.Text = "";
      outputBox.ScrollBars = ScrollBars.Vertical;
   }

    // Turn off the beep and make RETURN equivalent to TAB
    //   which leaves input box and generates inputBox_Validated event.
    private void inputBox_KeyDown(object sender, KeyEventArgs e) {
      // Return is swallowed and replaced by a TAB, so focus leaves the box and Validated fires to
      // send the line.
      base.OnKeyDown(e);
      if (e.KeyCode == Keys.Return) {
	 e.SuppressKeyPress = true;
	 SendKeys.Send("{TAB}");
      }
    }

    private void inputBox_Validated(object sender, System.EventArgs args) {
      if (inputBox.Text == "") return;	// Nothing to process.
      // suppressTimer is forced on for the exchange and then restored to its earlier value rather
      // than cleared.
      bool saveValue = mainProgram.suppressTimer;
      mainProgram.suppressTimer = true;
      mainProgram.sp.WritePort(inputBox.Text);
      // With no open port, the typed text is shown as the status instead.
      if (! mainProgram.sp.IsOpen) {	// Debug mode.
	 mainProgram.Status = inputBox.Text;
      }
      string rxString = mainProgram.sp.commInput();	// Spin on response 
      outputBox.Text = rxString+"\r\n"+outputBox.Text;	// A text box breaks lines at CR LF.
      inputBox.Text = "";
      inputBox.Focus();
      mainProgram.suppressTimer = saveValue;
   }
}
