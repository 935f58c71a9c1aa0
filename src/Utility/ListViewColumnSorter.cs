/*
 * Orders ListView rows by the text of one column, ascending or descending, for use as an
 * IComparer. SortColumn and Order only store settings; the comparer applies them the next time the
 * items are compared, and an order of None makes every pair compare equal.
 */
using System.Collections;
using System.Windows.Forms;

namespace DRScannerAdministrationTool.Utility
{
    /// リストビューの列ヘッダーをクリックしたときに列をソートするクラス
    public class ListViewColumnSorter : IComparer
    {
        /// 並び替える列番号
        private int ColumnToSort;
        /// 並び替えの昇順、降順
        private SortOrder OrderOfSort;
        /// 比較用オブジェクト
        private CaseInsensitiveComparer ObjectCompare;

        /// コンストラクタ
        public ListViewColumnSorter()
        {
            // 既定では、最初の列で並び替えます
            ColumnToSort = 0;

            // 既定では、並び替えを行いません
            OrderOfSort = SortOrder.None;

            // 文字列の比較方法を宣言します
            ObjectCompare = new CaseInsensitiveComparer();
        }

        /// リストコントロールの各列を並び替えます
        /// <param name="x">比較対象の１つ目のオブジェクト</param>
        /// <param name="y">比較対象の２つ目のオブジェクト</param>
        /// <returns>xがyより小さいときは負の数、xとyが等しいときは0、
        /// xがyより大きいときは正の数</returns>
        public int Compare(object x, object y)
        {
            int compareResult;
            ListViewItem listviewX, listviewY;

            // The casts assume both arguments are ListViewItem; any other type throws
            // InvalidCastException.
            listviewX = (ListViewItem)x;
            listviewY = (ListViewItem)y;

            // Cells are compared as text without regard to case, so numeric columns sort as
            // strings: "10" comes before "9". A column index beyond an item's subitem count throws
            // ArgumentOutOfRangeException.
            compareResult = this.ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);

            // 計算結果を返します
            if (OrderOfSort == SortOrder.Ascending)
            {

                // 並び順が昇順なので、比較結果をそのまま返します
                return compareResult;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                // 並び順が降順なので、比較結果の反数を返します
                return (-compareResult);
            }
            else
            {
                // 比較を行いません
                return 0;
            }
        }

        /// <summary>
        /// ソートする列を指定または取得する
        /// </summary>
        public int SortColumn
        {
            // Setting this does not re-sort the list by itself; the new column is used by later
            // calls to Compare.
            set
            {
                this.ColumnToSort = value;
            }
            get
            {
                return this.ColumnToSort;
            }
        }

        /// <summary>
        /// ソート方法を取得または設定する
        /// </summary>
        public SortOrder Order
        {
            // As with SortColumn, the new order takes effect only on the next comparisons.
            set
            {
                this.OrderOfSort = value;
            }
            get
            {
                return this.OrderOfSort;
            }
        }
    }
}
