// Stands in for Grid++ Report 6 (the COM report component gregn6Lib), which does not run here: it keeps
// only what the program calls (load a template, the FetchRecord / BeforePostRecord events, fields by name,
// DetailGrid.Recordset Append/Post, PrintPreview) and shows the records in a plain grid window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace gregn6Lib
{
    #region ----事件----
    public delegate void _IGridppReportEvents_FetchRecordEventHandler();
    public delegate void _IGridppReportEvents_BeforePostRecordEventHandler();
    #endregion

    #region ----报表接口----
    public interface IGridppReport
    {
        bool LoadFromFile(string FileName);
        IGRField FieldByName(string Name);
        IGRDetailGrid DetailGrid { get; }
        void PrintPreview(bool ShowModal);
    }
    public interface IGRField
    {
        string Name { get; }
        string AsString { get; set; }
    }
    public interface IGRDetailGrid
    {
        IGRRecordset Recordset { get; }
    }
    public interface IGRRecordset
    {
        void Append();
        void Post();
    }
    #endregion

    /// <summary>
    /// The report: fields are made on first use; Append starts an empty record, Post raises
    /// BeforePostRecord and then stores the current values as one record; PrintPreview raises
    /// FetchRecord and shows the stored records.
    /// </summary>
    public class GridppReport : IGridppReport, IGRDetailGrid, IGRRecordset
    {
        #region ----变量----
        public event _IGridppReportEvents_FetchRecordEventHandler FetchRecord;
        public event _IGridppReportEvents_BeforePostRecordEventHandler BeforePostRecord;
        /// <summary>The template's file name as given to LoadFromFile.</summary>
        public string FileName = "";
        private readonly List<string> FieldNames = new List<string>();
        private readonly Dictionary<string, GRField> Fields = new Dictionary<string, GRField>();
        private Dictionary<string, string> CurRecord = new Dictionary<string, string>();
        private readonly List<Dictionary<string, string>> Records = new List<Dictionary<string, string>>();
        #endregion

        #region ----模板----
        /// <summary>
        /// Only keeps the name and checks that the file exists, and never reads the template, so
        /// any existing file loads, even an empty one; Grid++ Report reads the template's layout
        /// from the file.
        /// </summary>
        public bool LoadFromFile(string FileName)
        {
            this.FileName = FileName == null ? "" : FileName;
            return this.FileName.Length > 0 && File.Exists(this.FileName);
        }
        #endregion

        #region ----字段与记录----
        /// <summary>
        /// Any name gives a field here, made and remembered on the first call, whereas in Grid++
        /// Report the fields are those defined in the loaded template.
        /// </summary>
        public IGRField FieldByName(string Name)
        {
            GRField oField;
            if (!Fields.TryGetValue(Name, out oField))
            {
                oField = new GRField(this, Name);
                Fields.Add(Name, oField);
                FieldNames.Add(Name);
            }
            return oField;
        }
        public IGRDetailGrid DetailGrid
        {
            get { return this; }
        }
        IGRRecordset IGRDetailGrid.Recordset
        {
            get { return this; }
        }
        void IGRRecordset.Append()
        {
            CurRecord = new Dictionary<string, string>();
        }
        void IGRRecordset.Post()
        {
            if (BeforePostRecord != null)
            {
                BeforePostRecord();
            }
            Records.Add(CurRecord);
            CurRecord = new Dictionary<string, string>();
        }
        internal string GetValue(string Name)
        {
            string s;
            return CurRecord.TryGetValue(Name, out s) ? s : "";
        }
        internal void SetValue(string Name, string Value)
        {
            CurRecord[Name] = Value == null ? "" : Value;
        }
        #endregion

        #region ----预览----
        public void PrintPreview(bool ShowModal)
        {
            Records.Clear();
            CurRecord = new Dictionary<string, string>();
            if (FetchRecord != null)
            {
                FetchRecord();
            }
            GridppPreviewForm oForm = new GridppPreviewForm();
            oForm.Text = "打印预览 - " + Path.GetFileName(FileName);
            foreach (string sName in FieldNames)
            {
                int iCol = oForm.grdPreview.Columns.Add(sName, sName);
                oForm.grdPreview.Columns[iCol].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (Dictionary<string, string> oRecord in Records)
            {
                object[] oValues = new object[FieldNames.Count];
                for (int i = 0; i < FieldNames.Count; i++)
                {
                    string s;
                    oValues[i] = oRecord.TryGetValue(FieldNames[i], out s) ? s : "";
                }
                if (oValues.Length > 0)
                {
                    oForm.grdPreview.Rows.Add(oValues);
                }
            }
            if (ShowModal)
            {
                oForm.ShowDialog();
                oForm.Dispose();
            }
            else
            {
                oForm.Show();
            }
        }
        #endregion
    }

    /// <summary>A field of the report; its value belongs to the record being built.</summary>
    public class GRField : IGRField
    {
        private readonly GridppReport oReport;
        private readonly string sName;
        internal GRField(GridppReport Report, string Name)
        {
            oReport = Report;
            sName = Name;
        }
        public string Name
        {
            get { return sName; }
        }
        public string AsString
        {
            get { return oReport.GetValue(sName); }
            set { oReport.SetValue(sName, value); }
        }
    }

    /// <summary>The plain preview window: one column a field, one row a record.</summary>
    public class GridppPreviewForm : Form
    {
        public DataGridView grdPreview;
        public GridppPreviewForm()
        {
            InitializeComponent();
        }
        private void InitializeComponent()
        {
            this.grdPreview = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)this.grdPreview).BeginInit();
            this.SuspendLayout();
            // grdPreview
            this.grdPreview.AllowUserToAddRows = false;
            this.grdPreview.AllowUserToDeleteRows = false;
            this.grdPreview.ReadOnly = true;
            this.grdPreview.Dock = DockStyle.Fill;
            this.grdPreview.Name = "grdPreview";
            this.grdPreview.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // GridppPreviewForm
            this.ClientSize = new Size(800, 500);
            this.Controls.Add(this.grdPreview);
            this.Name = "GridppPreviewForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)this.grdPreview).EndInit();
            this.ResumeLayout(false);
        }
    }
}
