/*
 * A modal dialog edits five lengths in metres of a DefaultSupportParameters object. The
 * constructor stores the result of _Orig.Clone() in OrigData, Load copies its values into the text
 * boxes, and closing with OK parses them back into OrigData. Callers read OrigData after the
 * dialog returns OK.
 */
using System;
using System.Windows.Forms;

namespace RevitApiDLL
{
    public partial class DefaultSupportParamsForm : Form
    {
        /// <summary>
        /// Holds the values being edited; closing with Cancel skips every write to it.
        /// </summary>
        public DefaultSupportParameters OrigData;
        public DefaultSupportParamsForm(DefaultSupportParameters _Orig)
        {
            this.InitializeComponent();
            this.SetCaptions();
            this.OrigData = _Orig.Clone();
        }

        /// <summary>
        /// Replaces the designer's fixed English texts with localized strings plus a unit suffix;
        /// the OK button keeps its designer text.
        /// </summary>
        private void SetCaptions()
        {
            this.Text = Resources.strings.DefSupportParams;
            this.label6.Text = Resources.strings.NodalSupWidth + " [m]";
            this.label1.Text = Resources.strings.NodalSupHeight + " [m]";
            this.label2.Text = Resources.strings.LinSupWidth + " [m]";
            this.label3.Text = Resources.strings.LinSupHeight + " [m]";
            this.label4.Text = Resources.strings.LinSupExt + " [m]";
            this.button2.Text = Resources.strings.Cancel;
        }
        /// <summary>
        /// Accepts only text that double.TryParse reads in the current culture and that is greater
        /// than zero, so "0", "-1" and "abc" all fail.
        /// </summary>
        private static bool GoodValue(string text, out double Value)
        {
            if (double.TryParse(text, out Value))
            {
                return (Value > 0.0);
            }
            else
                return false;
        }
        private void DefaultSupportParamsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Fields are checked in tab order. The first bad one gets focus and selection, and the
            // close is cancelled so the dialog stays open. Values parsed before that field are
            // already written to OrigData.
            if (this.DialogResult == DialogResult.OK) {
                
                double Value = 1.0;
                if (GoodValue(this.edNodWidth.Text.Trim(), out Value))
                    this.OrigData.RNodalSupportWidth = Value;
                else {
                    this.ActiveControl = this.edNodWidth;
                    this.edNodWidth.SelectAll();
                    e.Cancel = true; return;
                }
                if (GoodValue(this.edNodHeight.Text.Trim(), out Value))
                    this.OrigData.RNodalSupportHeight = Value;
                else {
                    this.ActiveControl = this.edNodHeight;
                    this.edNodHeight.SelectAll();
                    e.Cancel = true; return;
                }
                if (GoodValue(this.edLinWidth.Text.Trim(), out Value))
                    this.OrigData.RLinearSupportWidth = Value;
                else {
                    this.ActiveControl = this.edLinWidth;
                    this.edLinWidth.SelectAll();
                    e.Cancel = true; return;
                }
                if (GoodValue(this.edLinHeight.Text.Trim(), out Value))
                    this.OrigData.RLinearSupportHeight = Value;
                else {
                    this.ActiveControl = this.edLinHeight;
                    this.edLinHeight.SelectAll();
                    e.Cancel = true; return;
                }
                if (GoodValue(this.edLinExt.Text.Trim(), out Value))
                    this.OrigData.RLinearSupportExtension = Value;
                else {
                    this.ActiveControl = this.edLinExt;
                    this.edLinExt.SelectAll();
                    e.Cancel = true; return;
                }
            }
        }

        private void DefaultSupportParamsForm_Load(object sender, EventArgs e)
        {
            // N2 gives two decimals with group separators, e.g. 1234.5 becomes "1,234.50" in an
            // English culture. TryParse's default styles accept the separators, so an unchanged
            // box parses back to the value rounded to two decimals.
            this.edNodWidth.Text = this.OrigData.RNodalSupportWidth.ToString("N2");
            this.edNodHeight.Text = this.OrigData.RNodalSupportHeight.ToString("N2");

            this.edLinWidth.Text = this.OrigData.RLinearSupportWidth.ToString("N2");
            this.edLinHeight.Text = this.OrigData.RLinearSupportHeight.ToString("N2");
            this.edLinExt.Text = this.OrigData.RLinearSupportExtension.ToString("N2");
        }
    }
}
