using System;
using System.Windows.Forms;


/// <summary>
/// Label that adds itself to its parent, so a panel's cells fill in the order labels are made.
/// </summary>
class MyLabel: Label
{
   public MyLabel(string text, Control parent){
      Text = text;
      AutoSize = true;
      Anchor = AnchorStyles.Left;
      parent.Controls.Add(this);
   }
}
