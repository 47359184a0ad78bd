/*
 * Turns a list of objects into a DataTable with one column per property that TypeDescriptor
 * reports for T and one row per item, in list order. An empty list gives the columns but no rows.
 */
using System.ComponentModel;

namespace PrisaRel.ErpIntg.Business
{
    /// <summary>
    /// IList Extension List 
    /// </summary>
    public static class Extensions
    {
        public static System.Data.DataTable ToDataTable<T>(this IList<T> data)
        {
            var properties = System.ComponentModel.TypeDescriptor.GetProperties(typeof(T));
            var table = new System.Data.DataTable();

            foreach (PropertyDescriptor prop in properties)
            {
                // Nullable types are unwrapped, so an int? property becomes an int column.
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }

            foreach (T item in data)
            {
                var row = table.NewRow();

                foreach (PropertyDescriptor prop in properties)
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                table.Rows.Add(row);
            }

            return table;
        }
    }
}
