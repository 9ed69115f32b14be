/*
 * Shows a summary dialog after an import workflow, with counts of new, modified, deleted,
 * unchanged and ambiguous elements, where a zero count appears as "--". The first four counts come
 * from tallying the job types in JobsAfterImport; the ambiguous count is the size of
 * AmbiguousElements. If the user ticks Select, one non-empty category can be chosen. The choice is
 * stored in SelectType when the form closes, for the caller to read afterwards.
 */
using System;
using System.Windows.Forms;

namespace RevitApiDLL {
public class WorkFlowResult : System.Windows.Forms.Form {

    // Fields
    private readonly WorkFlow _workFlowObj;
    /// <summary>
    /// Set by CalcQuantities and read again by the checkbox handler to decide which radio buttons
    /// to enable.
    /// </summary>
    private int _newCount;
    private int _modifiedCount;
    private int _deletedCount;
    private int _unchangedCount;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.Label lbNew;
    private System.Windows.Forms.Label lbDeleted;
    private System.Windows.Forms.Label lbModified;
    private System.Windows.Forms.Label lbAmbiguous;
    private System.Windows.Forms.Label lbNewCount;
    private System.Windows.Forms.Label lbDeletedCount;
    private System.Windows.Forms.Label lbModifiedCount;
    private System.Windows.Forms.Label lbAmbiguousCount;
    private System.Windows.Forms.RadioButton rbNew;
    private System.Windows.Forms.RadioButton rbModified;
    private System.Windows.Forms.RadioButton rbAmbiguous;
    private System.Windows.Forms.RadioButton rbUnchanged;
    private System.Windows.Forms.Label lbUnchangedCount;
    private System.Windows.Forms.Label lbUnchanged;
    private System.Windows.Forms.CheckBox cbSelect;
    /// <summary>
    /// Nothing unless Select is ticked when the form closes.
    /// </summary>
    public SelectAfter SelectType = SelectAfter.Nothing;

    // Methods
    public WorkFlowResult(WorkFlow workFlow) {
        // Must come first because SetCaptions and the count labels below dereference controls
        // created here.
        this.InitializeComponent();
        this._workFlowObj = workFlow;
        this.SetCaptions();
        this.CalcQuantities();
        this.lbNewCount.Text = SetText(this._newCount);
        this.lbModifiedCount.Text = SetText(this._modifiedCount);
        this.lbDeletedCount.Text = SetText(this._deletedCount);
        this.lbUnchangedCount.Text = SetText(this._unchangedCount);
        this.lbAmbiguousCount.Text = SetText(this._workFlowObj.AmbiguousElements.Count);
    }

    /// <summary>
    /// Zero shows as "--", the same text the designer puts in the count labels.
    /// </summary>
    private static string SetText(int value) {
        if (value != 0) {
            return value.ToString();
        }
        return "--";
    }

    /// <summary>
    /// Resets the counters before tallying, so a repeated call does not add to earlier totals.
    /// Deleted elements are counted for display only; no radio button selects them.
    /// </summary>
    private void CalcQuantities() {
        this._newCount = 0;
        this._modifiedCount = 0;
        this._deletedCount = 0;
        this._unchangedCount = 0;
        foreach (JobAfterImport importedElement in this._workFlowObj.JobsAfterImport.Values) {
            switch (importedElement.Jobtype) {
                case WorkFlowType.Delete:
                    this._deletedCount++;
                    break;
                case WorkFlowType.Modify:
                    this._modifiedCount++;
                    break;
                case WorkFlowType.New:
                    this._newCount++;
                    break;
                case WorkFlowType.Unchanged:
                    this._unchangedCount++;
                    break;
                case WorkFlowType.AmbiguousData:
                case WorkFlowType.UnchangedWithOldAxisObject:
                    // Curved walls: WorkFlow lists them in AmbiguousElements, which gives the ambiguous count.
                    break;
                default:
                    // A job type outside these means the counts would be incomplete, so it
                    // fails loudly.
                    throw new InvalidOperationException();
            }
        }
    }

    /// <summary>
    /// When ticked, enables only the radio buttons whose category is non-empty. If exactly one is
    /// enabled, it checks that one; with modified at 2 and the rest at 0, rbModified becomes
    /// checked. With several enabled, the current check stays, which is rbNew at first from the
    /// designer.
    /// </summary>
    private void cbSelect_CheckedChanged(object sender, EventArgs e) {
        if (this.cbSelect.Checked) {
            this.rbNew.Enabled = ((this._newCount > 0) ? true : false);
            this.rbAmbiguous.Enabled = ((this._workFlowObj.AmbiguousElements.Count > 0) ? true : false);
            this.rbUnchanged.Enabled = ((this._unchangedCount > 0) ? true : false);
            this.rbModified.Enabled = ((this._modifiedCount > 0) ? true : false);
            if (this.rbNew.Enabled && (!this.rbAmbiguous.Enabled && (!this.rbUnchanged.Enabled && !this.rbModified.Enabled))) {
                this.rbNew.Checked = true;
            }
            if (!this.rbNew.Enabled && (this.rbAmbiguous.Enabled && (!this.rbUnchanged.Enabled && !this.rbModified.Enabled))) {
                this.rbAmbiguous.Checked = true;
            }
            if (!this.rbNew.Enabled && (!this.rbAmbiguous.Enabled && (this.rbUnchanged.Enabled && !this.rbModified.Enabled))) {
                this.rbUnchanged.Checked = true;
            }
            if (!this.rbNew.Enabled && (!this.rbAmbiguous.Enabled && (!this.rbUnchanged.Enabled && this.rbModified.Enabled))) {
                this.rbModified.Checked = true;
            }
        } else {
            this.rbNew.Enabled = false;
            this.rbAmbiguous.Enabled = false;
            this.rbUnchanged.Enabled = false;
            this.rbModified.Enabled = false;
        }
    }

    /// <summary>
    /// The radio buttons share one container and so exclude each other, so at most one of the
    /// checks below matches. If none is checked, SelectType keeps its previous value.
    /// </summary>
    private void WorkFlowResult_FormClosing(object sender, FormClosingEventArgs e) {
        if (!this.cbSelect.Checked) {
            this.SelectType = SelectAfter.Nothing;
            return;
        }

        if (this.rbNew.Checked) {
            this.SelectType = SelectAfter.New;
        }

        if (this.rbModified.Checked) {
            this.SelectType = SelectAfter.Modify;
        }

        if (this.rbUnchanged.Checked) {
            this.SelectType = SelectAfter.Unchanged;
        }

        if (this.rbAmbiguous.Checked) {
            this.SelectType = SelectAfter.Ambiguous;
        }
    }

    private void SetCaptions() {
        this.cbSelect.Text = RevitApiDLL.Resources.strings.Select;
        this.lbNew.Text = RevitApiDLL.Resources.strings.NewElements;
        this.lbModified.Text = RevitApiDLL.Resources.strings.ModifiedElements;
        this.lbUnchanged.Text = RevitApiDLL.Resources.strings.UnchangedElements;
        this.lbAmbiguous.Text = RevitApiDLL.Resources.strings.MissingElementInfo;
        this.lbDeleted.Text = RevitApiDLL.Resources.strings.ErasedElements;
    }

    protected override void Dispose(bool disposing) {
        if (disposing && (this.components != null)) {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. button1 is the AcceptButton and returns DialogResult.OK, so Enter closes
    /// the dialog. The FormClosing hook wired at the end is what records the selection.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkFlowResult));
        this.button1 = new System.Windows.Forms.Button();
        this.lbNew = new System.Windows.Forms.Label();
        this.lbDeleted = new System.Windows.Forms.Label();
        this.lbModified = new System.Windows.Forms.Label();
        this.lbAmbiguous = new System.Windows.Forms.Label();
        this.lbNewCount = new System.Windows.Forms.Label();
        this.lbDeletedCount = new System.Windows.Forms.Label();
        this.lbModifiedCount = new System.Windows.Forms.Label();
        this.lbAmbiguousCount = new System.Windows.Forms.Label();
        this.rbNew = new System.Windows.Forms.RadioButton();
        this.rbModified = new System.Windows.Forms.RadioButton();
        this.rbAmbiguous = new System.Windows.Forms.RadioButton();
        this.rbUnchanged = new System.Windows.Forms.RadioButton();
        this.lbUnchangedCount = new System.Windows.Forms.Label();
        this.lbUnchanged = new System.Windows.Forms.Label();
        this.cbSelect = new System.Windows.Forms.CheckBox();
        this.SuspendLayout();
        this.button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.button1.Location = new System.Drawing.Point(0xed, 0xa1);
        this.button1.Name = "button1";
        this.button1.Size = new System.Drawing.Size(0x4b, 0x17);
        this.button1.TabIndex = 3;
        this.button1.Text = "OK";
        this.button1.UseVisualStyleBackColor = true;
        this.lbNew.AutoSize = true;
        this.lbNew.Location = new System.Drawing.Point(12, 0x1c);
        this.lbNew.Name = "lbNew";
        this.lbNew.Size = new System.Drawing.Size(0x4d, 13);
        this.lbNew.TabIndex = 4;
        this.lbNew.Text = "New elements:";
        this.lbDeleted.AutoSize = true;
        this.lbDeleted.Location = new System.Drawing.Point(12, 0x74);
        this.lbDeleted.Name = "lbDeleted";
        this.lbDeleted.Size = new System.Drawing.Size(0x5c, 13);
        this.lbDeleted.TabIndex = 5;
        this.lbDeleted.Text = "Deleted elements:";
        this.lbModified.AutoSize = true;
        this.lbModified.Location = new System.Drawing.Point(12, 50);
        this.lbModified.Name = "lbModified";
        this.lbModified.Size = new System.Drawing.Size(0x5f, 13);
        this.lbModified.TabIndex = 6;
        this.lbModified.Text = "Modified elements:";
        this.lbAmbiguous.Location = new System.Drawing.Point(12, 0x5e);
        this.lbAmbiguous.Name = "lbAmbiguous";
        this.lbAmbiguous.Size = new System.Drawing.Size(0xad, 13);
        this.lbAmbiguous.TabIndex = 7;
        this.lbAmbiguous.Text = "Ambiguous elements:";
        this.lbNewCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0xee);
        this.lbNewCount.Location = new System.Drawing.Point(0x7d, 0x1c);
        this.lbNewCount.Name = "lbNewCount";
        this.lbNewCount.Size = new System.Drawing.Size(100, 13);
        this.lbNewCount.TabIndex = 8;
        this.lbNewCount.Text = "--";
        this.lbNewCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.lbDeletedCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0xee);
        this.lbDeletedCount.Location = new System.Drawing.Point(0x7d, 0x74);
        this.lbDeletedCount.Name = "lbDeletedCount";
        this.lbDeletedCount.Size = new System.Drawing.Size(100, 13);
        this.lbDeletedCount.TabIndex = 9;
        this.lbDeletedCount.Text = "--";
        this.lbDeletedCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.lbModifiedCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0xee);
        this.lbModifiedCount.Location = new System.Drawing.Point(0x7d, 50);
        this.lbModifiedCount.Name = "lbModifiedCount";
        this.lbModifiedCount.Size = new System.Drawing.Size(100, 13);
        this.lbModifiedCount.TabIndex = 10;
        this.lbModifiedCount.Text = "--";
        this.lbModifiedCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.lbAmbiguousCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0xee);
        this.lbAmbiguousCount.Location = new System.Drawing.Point(0xbf, 0x5e);
        this.lbAmbiguousCount.Name = "lbAmbiguousCount";
        this.lbAmbiguousCount.Size = new System.Drawing.Size(0x22, 13);
        this.lbAmbiguousCount.TabIndex = 11;
        this.lbAmbiguousCount.Text = "--";
        this.lbAmbiguousCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.rbNew.AutoSize = true;
        this.rbNew.Checked = true;
        this.rbNew.Enabled = false;
        this.rbNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.rbNew.Location = new System.Drawing.Point(0x10b, 0x1c);
        this.rbNew.Name = "rbNew";
        this.rbNew.Size = new System.Drawing.Size(13, 12);
        this.rbNew.TabIndex = 12;
        this.rbNew.TabStop = true;
        this.rbNew.UseVisualStyleBackColor = true;
        this.rbModified.AutoSize = true;
        this.rbModified.Enabled = false;
        this.rbModified.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.rbModified.Location = new System.Drawing.Point(0x10b, 50);
        this.rbModified.Name = "rbModified";
        this.rbModified.Size = new System.Drawing.Size(13, 12);
        this.rbModified.TabIndex = 14;
        this.rbModified.UseVisualStyleBackColor = true;
        this.rbAmbiguous.AutoSize = true;
        this.rbAmbiguous.Enabled = false;
        this.rbAmbiguous.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.rbAmbiguous.Location = new System.Drawing.Point(0x10b, 0x5e);
        this.rbAmbiguous.Name = "rbAmbiguous";
        this.rbAmbiguous.Size = new System.Drawing.Size(13, 12);
        this.rbAmbiguous.TabIndex = 15;
        this.rbAmbiguous.UseVisualStyleBackColor = true;
        this.rbUnchanged.AutoSize = true;
        this.rbUnchanged.Enabled = false;
        this.rbUnchanged.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.rbUnchanged.Location = new System.Drawing.Point(0x10b, 0x48);
        this.rbUnchanged.Name = "rbUnchanged";
        this.rbUnchanged.Size = new System.Drawing.Size(13, 12);
        this.rbUnchanged.TabIndex = 0x13;
        this.rbUnchanged.UseVisualStyleBackColor = true;
        this.lbUnchangedCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0xee);
        this.lbUnchangedCount.Location = new System.Drawing.Point(0x7d, 0x48);
        this.lbUnchangedCount.Name = "lbUnchangedCount";
        this.lbUnchangedCount.Size = new System.Drawing.Size(100, 13);
        this.lbUnchangedCount.TabIndex = 0x12;
        this.lbUnchangedCount.Text = "--";
        this.lbUnchangedCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.lbUnchanged.AutoSize = true;
        this.lbUnchanged.Location = new System.Drawing.Point(12, 0x48);
        this.lbUnchanged.Name = "lbUnchanged";
        this.lbUnchanged.Size = new System.Drawing.Size(0x6f, 13);
        this.lbUnchanged.TabIndex = 0x11;
        this.lbUnchanged.Text = "Unchanged elements:";
        this.cbSelect.AutoSize = true;
        this.cbSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.cbSelect.Location = new System.Drawing.Point(0xf5, 8);
        this.cbSelect.Name = "cbSelect";
        this.cbSelect.Size = new System.Drawing.Size(0x35, 0x11);
        this.cbSelect.TabIndex = 20;
        this.cbSelect.Text = "Select";
        this.cbSelect.UseVisualStyleBackColor = true;
        this.cbSelect.CheckedChanged += new System.EventHandler(this.cbSelect_CheckedChanged);
        base.AcceptButton = this.button1;
        base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        base.ClientSize = new System.Drawing.Size(0x144, 0xc4);
        base.Controls.Add(this.cbSelect);
        base.Controls.Add(this.rbUnchanged);
        base.Controls.Add(this.lbUnchangedCount);
        base.Controls.Add(this.lbUnchanged);
        base.Controls.Add(this.rbAmbiguous);
        base.Controls.Add(this.rbModified);
        base.Controls.Add(this.rbNew);
        base.Controls.Add(this.lbAmbiguousCount);
        base.Controls.Add(this.lbModifiedCount);
        base.Controls.Add(this.lbDeletedCount);
        base.Controls.Add(this.lbNewCount);
        base.Controls.Add(this.lbAmbiguous);
        base.Controls.Add(this.lbModified);
        base.Controls.Add(this.lbDeleted);
        base.Controls.Add(this.lbNew);
        base.Controls.Add(this.button1);
        base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = "WorkFlowResult";
        base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = " ";
        base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WorkFlowResult_FormClosing);
        this.ResumeLayout(false);
        base.PerformLayout();
    }
}
}
