using System.Data;

namespace SCDialogs
{
    // Data of the area balance report: key, name, area in square metres, running number and the
    // area in hectares.
    public class DataSetBalanceArea : DataSet
    {
        public DataSetBalanceArea()
        {
            DataSetName = "DataSetBalanceArea";
            DataTableBalanceArea = Tables.Add("DataTableBalanceArea");
            DataTableBalanceArea.Columns.Add("Schluessel", typeof(string));
            DataTableBalanceArea.Columns.Add("Bezeichnung", typeof(string));
            DataTableBalanceArea.Columns.Add("Flaeche", typeof(double));
            DataTableBalanceArea.Columns.Add("LfdNummer", typeof(string));
            DataTableBalanceArea.Columns.Add("Hektar", typeof(double));
        }
        public DataTable DataTableBalanceArea { get; }
    }

    // Data of the line balance report: key, name, length in metres and in kilometres.
    public class DataSetBalanceLine : DataSet
    {
        public DataSetBalanceLine()
        {
            DataSetName = "DataSetBalanceLine";
            DataTableBalanceLine = Tables.Add("DataTableBalanceLine");
            DataTableBalanceLine.Columns.Add("Schluessel", typeof(string));
            DataTableBalanceLine.Columns.Add("Bezeichnung", typeof(string));
            DataTableBalanceLine.Columns.Add("Laenge", typeof(double));
            DataTableBalanceLine.Columns.Add("Kilometer", typeof(double));
        }
        public DataTable DataTableBalanceLine { get; }
    }

    // Data of the quantity balance report: key, name and count.
    public class DataSetBalancePoint : DataSet
    {
        public DataSetBalancePoint()
        {
            DataSetName = "DataSetBalancePoint";
            DataTableBalancePoint = Tables.Add("DataTableBalancePoint");
            DataTableBalancePoint.Columns.Add("Schluessel", typeof(string));
            DataTableBalancePoint.Columns.Add("Bezeichnung", typeof(string));
            DataTableBalancePoint.Columns.Add("Anzahl", typeof(int));
        }
        public DataTable DataTableBalancePoint { get; }
    }
}
