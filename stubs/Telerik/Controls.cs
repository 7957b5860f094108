// Stand-in for Telerik UI for WinForms (commercial, served by no registry), built on WinForms' own Button, Panel and
// DataGridView, with only what the entitlement manager and its designer use. Rows keep the order they were added in
// and one full row is selected at a time. Grouping and sorting descriptors are kept, not drawn.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Data;

namespace Telerik.WinControls.UI
{
	public enum RadSortOrder { None, Ascending, Descending }

	public class RadButton : Button, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class RadPanel : Panel, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class TableViewDefinition { }

	public class GridViewDataColumn : DataGridViewTextBoxColumn
	{
		public bool AllowGroup { get; set; } = true;
		public bool AllowSort
		{
			get => SortMode != DataGridViewColumnSortMode.NotSortable;
			set => SortMode = value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
		}
		public bool EnableExpressionEditor { get; set; }
		public RadSortOrder SortOrder { get; set; }
	}

	public class GridViewTextBoxColumn : GridViewDataColumn { }

	public class GridViewDateTimeColumn : GridViewDataColumn { }

	public class GridViewTemplate : ISupportInitialize
	{
		private readonly DataGridView grid;

		internal GridViewTemplate(DataGridView grid) { this.grid = grid; }

		public bool AllowAddNewRow { get => grid.AllowUserToAddRows; set => grid.AllowUserToAddRows = value; }
		public bool AllowDeleteRow { get => grid.AllowUserToDeleteRows; set => grid.AllowUserToDeleteRows = value; }
		public bool AllowColumnReorder { get => grid.AllowUserToOrderColumns; set => grid.AllowUserToOrderColumns = value; }
		public bool AllowEditRow { get => !grid.ReadOnly; set => grid.ReadOnly = !value; }
		public bool AllowDragToGroup { get; set; }
		public bool EnableSorting { get; set; } = true;
		public bool ShowGroupedColumns { get; set; }
		public TableViewDefinition ViewDefinition { get; set; }
		public DataGridViewColumnCollection Columns => grid.Columns;
		public List<GroupDescriptor> GroupDescriptors { get; } = new List<GroupDescriptor>();
		public List<SortDescriptor> SortDescriptors { get; } = new List<SortDescriptor>();

		public void BeginInit() { }
		public void EndInit() { }
	}

	public class RadGridView : DataGridView
	{
		public RadGridView()
		{
			MasterTemplate = new GridViewTemplate(this);
			Rows = new GridViewRowCollection(this);
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			MultiSelect = false;
		}

		public GridViewTemplate MasterTemplate { get; }

		public new GridViewRowCollection Rows { get; }

		public new IEnumerable<DataGridViewRow> SelectedRows => base.SelectedRows.Cast<DataGridViewRow>();
	}

	// Rows are added with their values already in their cells, so that SelectionChanged never sees an empty row.
	public class GridViewRowCollection : IEnumerable<DataGridViewRow>
	{
		private readonly DataGridView grid;

		internal GridViewRowCollection(DataGridView grid) { this.grid = grid; }

		public DataGridViewRow this[int index] => grid.Rows[index];

		public int Add(params object[] values)
		{
			DataGridViewRow row = new DataGridViewRow();
			row.CreateCells(grid, values);
			return grid.Rows.Add(row);
		}

		public void Clear() => grid.Rows.Clear();

		public IEnumerator<DataGridViewRow> GetEnumerator() => grid.Rows.Cast<DataGridViewRow>().GetEnumerator();

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
	}
}

namespace Telerik.WinControls.Data
{
	public class SortDescriptor
	{
		public ListSortDirection Direction { get; set; }
		public string PropertyName { get; set; }
	}

	public class GroupDescriptor
	{
		public List<SortDescriptor> GroupNames { get; } = new List<SortDescriptor>();
	}
}
