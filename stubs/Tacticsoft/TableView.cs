// Stand-in for the TableView list widget (Tacticsoft): ReloadData (also run in the Update after dataSource is set) asks the data source for its rows and cells and shows every row; cells are recycled by reuseIdentifier.
using System.Collections.Generic;
using UnityEngine;

namespace Tacticsoft
{
    public interface ITableViewDataSource
    {
        int GetNumberOfRowsForTableView(TableView tableView);
        float GetHeightForRowInTableView(TableView tableView, int row);
        TableViewCell GetCellForRowInTableView(TableView tableView, int row);
    }

    public class TableViewCell : MonoBehaviour
    {
        public virtual string reuseIdentifier => GetType().Name;
    }

    public class TableView : MonoBehaviour
    {
        readonly Dictionary<int, TableViewCell> visible = new Dictionary<int, TableViewCell>();
        readonly List<TableViewCell> reusable = new List<TableViewCell>();
        bool requiresReload;
        ITableViewDataSource source;
        /// <summary>Setting it reloads the rows in a later frame, as the widget does in its Update.</summary>
        public ITableViewDataSource dataSource { get => source; set { source = value; requiresReload = true; InLoop.Post(() => { if (requiresReload && this != null) ReloadData(); }); } }

        /// <summary>Rows shown now, by row number.</summary>
        public IReadOnlyDictionary<int, TableViewCell> visibleCells => visible;
        public Vector2 visibleRowRange => new Vector2(0, visible.Count);

        public void ReloadData()
        {
            requiresReload = false;
            foreach (var cell in visible.Values)
                if (cell != null) { cell.gameObject.SetActive(false); reusable.Add(cell); }
            visible.Clear();
            if (dataSource == null) return;
            int rows = dataSource.GetNumberOfRowsForTableView(this);
            float y = 0;
            for (int row = 0; row < rows; row++)
            {
                float height = dataSource.GetHeightForRowInTableView(this, row);
                var cell = dataSource.GetCellForRowInTableView(this, row);
                if (cell == null) continue;
                reusable.Remove(cell);
                cell.transform.SetParent(transform, false);
                cell.transform.localPosition = new Vector3(0, -y, 0);
                cell.gameObject.SetActive(true);
                visible[row] = cell;
                y += height;
            }
        }

        public TableViewCell GetReusableCell(string reuseIdentifier)
        {
            reusable.RemoveAll(c => c == null);
            var cell = reusable.Find(c => c.reuseIdentifier == reuseIdentifier);
            if (cell != null) reusable.Remove(cell);
            return cell;
        }

        public TableViewCell GetCellAtRow(int row) => visible.TryGetValue(row, out var c) ? c : null;
    }
}
