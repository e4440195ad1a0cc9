using System;
using System.Windows.Forms;


/// <summary>
/// DropDownList style: the user can pick an entry but not type one.
/// </summary>
class MyComboBox: ComboBox
{
   int	requested;   // Used to initialize/restore panels from file.
   public int	MaxIndex;    // Maximum valid Index.
   public bool	UseText;     // Send text, not equivalent numeric. (i.e. "Sawtooth" not "2"
   public bool  WriteRegisters;    // Set to false to suppress register writes.

   public MyComboBox(){
      Margin = Padding.Empty;
      DropDownStyle = ComboBoxStyle.DropDownList;
      requested = -1;
      WriteRegisters = true;
      UseText = false;
      MaxIndex = 0;
   }

   /// <summary>
   /// Out-of-range values are reported and the previous request is kept. With MaxIndex left at 0,
   /// only index 0 is accepted.
   /// </summary>
   public int Requested {
      get {return requested;}
      set {
         if (value >= 0 && value <= MaxIndex)
            requested = value;
         else{
            mainProgram.reportError(String.Format(
               "{0} Value ({1}) is out of range.", Name, value));
         }
      }
   }
}
