using System;
using System.Collections.Generic;
using System.Windows.Forms;
using adventnet.snmp.snmp2;

namespace FenroLia
{
    /// <summary>
    /// A grid of an SNMP table: each column is bound to a parameter row (a column OID of the table)
    /// and each row holds one table entry. Every cell keeps a VariableTagInfo whose CurrentVarBind
    /// is the varbind the cell shows.
    /// </summary>
    public class CTableView : ListView
    {
        public delegate void GridCellEventHandler(ListViewItem.ListViewSubItem subitem, int col, int row);

        public event GridCellEventHandler GridCellDoubleClick;

        private readonly List<CDatabaseEngine.ParmsTableRow> _ColumnParams = new List<CDatabaseEngine.ParmsTableRow>();
        private readonly List<VariableTagInfo[]> _CellTags = new List<VariableTagInfo[]>();

        public CTableView()
        {
            this.View = View.Details;
            this.FullRowSelect = true;
            this.GridLines = true;
            this.MultiSelect = false;
            this.HideSelection = false;
        }

        /// <summary>
        /// Adds a column bound to the parameter row of miblabel, headed by its display text.
        /// </summary>
        public void AddColumn(string miblabel, int width)
        {
            CDatabaseEngine.ParmsTableRow param = CAppKernel.GetParamInfo(miblabel);
            _ColumnParams.Add(param);
            this.Columns.Add(param.ParamDispText, width);
        }

        /// <summary>
        /// Walks the columns firstcol to lastcol of the table with GETNEXT, to the target and with
        /// the community that pdu carries, and shows the rows found. Returns false on a network
        /// error, leaving the cells as they were.
        /// </summary>
        public bool GetCellValuesFromNet(int firstcol, int lastcol, SnmpPDU pdu)
        {
            pdu.VariableBindings.Clear();
            for (int col = firstcol; col <= lastcol; col++)
            {
                pdu.AddNull(new SnmpOID(_ColumnParams[col].ParamMibOID));
            }
            CAppKernel.SnmpTableInfo tableinfo = CAppKernel.AppKernel.GetMibTableVariables(pdu);
            if (tableinfo.IsNetErr)
                return false;

            List<VariableTagInfo[]> rows = new List<VariableTagInfo[]>();
            for (int row = 0; row < tableinfo.RowNum; row++)
            {
                VariableTagInfo[] tags = new VariableTagInfo[_ColumnParams.Count];
                for (int col = firstcol; col <= lastcol; col++)
                {
                    tags[col] = new VariableTagInfo(_ColumnParams[col]);
                    tags[col].CurrentVarBind = tableinfo.TableCells[row * tableinfo.ColNum + col - firstcol];
                }
                rows.Add(tags);
            }

            // The device view reads the table on a worker thread; the cells change on the
            // control's own thread.
            if (this.InvokeRequired)
                this.BeginInvoke(new MethodInvoker(delegate { ShowCells(firstcol, lastcol, rows); }));
            else
                ShowCells(firstcol, lastcol, rows);
            return true;
        }

        private void ShowCells(int firstcol, int lastcol, List<VariableTagInfo[]> rows)
        {
            if (this.IsDisposed)
                return;
            this.BeginUpdate();
            while (this.Items.Count > rows.Count)
            {
                this.Items.RemoveAt(this.Items.Count - 1);
                _CellTags.RemoveAt(_CellTags.Count - 1);
            }
            for (int row = 0; row < rows.Count; row++)
            {
                if (row == this.Items.Count)
                {
                    ListViewItem item = new ListViewItem();
                    for (int col = 1; col < _ColumnParams.Count; col++)
                        item.SubItems.Add(string.Empty);
                    this.Items.Add(item);
                    _CellTags.Add(new VariableTagInfo[_ColumnParams.Count]);
                }
                for (int col = firstcol; col <= lastcol; col++)
                {
                    VariableTagInfo tag = rows[row][col];
                    this.Items[row].SubItems[col].Text = tag.ToDispString(tag.CurrentVarBind);
                    _CellTags[row][col] = tag;
                }
            }
            this.EndUpdate();
        }

        /// <summary>
        /// The VariableTagInfo of a cell, or null outside the rows and columns shown.
        /// </summary>
        public object GetGridCellTag(int col, int row)
        {
            if ((row < 0) || (row >= _CellTags.Count) || (col < 0) || (col >= _ColumnParams.Count))
                return null;
            return _CellTags[row][col];
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            ListViewHitTestInfo hit = this.HitTest(e.X, e.Y);
            if ((hit.Item == null) || (hit.SubItem == null))
                return;
            if (GridCellDoubleClick != null)
                GridCellDoubleClick(hit.SubItem, hit.Item.SubItems.IndexOf(hit.SubItem), hit.Item.Index);
        }
    }
}
