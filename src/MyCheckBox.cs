using System;
using System.Windows.Forms;


/// <summary>
/// On/off button: pressed is 1 (ON), released is 0 (OFF).
/// </summary>
class MyCheckBox: CheckBox
{
   int	requested;   // Used to initialize/restore panels from file.

   public MyCheckBox(){
      Appearance = Appearance.Button;
      TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      Text = "OFF";
      requested = 0;
   }

   public int Value {
      get {return Checked ? 1 : 0;}
      set {Checked = (value != 0);}
   }

   /// <summary>
   /// Values other than 0 and 1 are reported and the previous request is kept.
   /// </summary>
   public int Requested {
      get {return requested;}
      set {
         if (value == 0 || value == 1)
            requested = value;
         else
            mainProgram.reportError(String.Format(
               "{0} Value ({1}) is out of range.", Name, value));
      }
   }

   protected override void OnCheckedChanged(EventArgs e){
      Text = Checked ? "ON" : "OFF";
      base.OnCheckedChanged(e);
   }
}
