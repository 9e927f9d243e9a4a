/*
 * DataGrid text column with two extra plain CLR properties, an integer Index and an arbitrary Tag
 * object, that code can use to identify the column.
 */
using System.Windows.Controls;

namespace LORRIRIA.Reports.Grid
{
    public class TaggableDataGridTextColumn : DataGridTextColumn 
    {
        private int _index;
        private object _tag;

        public int Index
        {
            get
            {
                return this._index;
            }
            set
            {
                this._index = value;
            }
        }

        public object Tag
        {
            get
            {
                return this._tag;
            }
            set
            {
                this._tag = value;
            }
        }
    }
}
