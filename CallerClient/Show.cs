/*
 * Lists every logged call from the same number as the call whose ID is in Tag: a lookup by ID
 * gives the number and the title, then a lookup by that number fills the list.
 */
using System;
using System.Windows.Forms;

namespace CallerClient
{
    public partial class Show : System.Windows.Forms.Form
    {
        public Show()
        {
            InitializeComponent();
        }

        private void Show_Load(object sender, EventArgs e)
        {
            // Tag must hold a boxed int before the form loads, and the lookup must return a row,
            // because Rows[0] is read with no check.
            System.Data.DataTable dtLoad = DataAccess.GetCallLog((int)Tag);

            Text = string.Format("{2} ({0} {1})", dtLoad.Rows[0]["TelNumber"], dtLoad.Rows[0]["Source"], dtLoad.Rows[0]["ClientName"]);

            listView1.Items.Clear();

            dtLoad = DataAccess.GetCallLog(dtLoad.Rows[0]["TelNumber"].ToString());

            foreach (System.Data.DataRow dr in dtLoad.Rows)
            {
                ListViewItem listViewItem = new ListViewItem();

                // The item's own text stays empty to match the zero-width first column, so the
                // four sub-items fill the visible columns; the row ID is kept in Tag.
                listViewItem.Tag = (int)dr["ID"];
                listViewItem.SubItems.Add(dr["ClientName"].ToString());
                listViewItem.SubItems.Add(dr["TelNumber"].ToString());
                listViewItem.SubItems.Add(dr["DateAndTime"].ToString());
                listViewItem.SubItems.Add(dr["Source"].ToString());

                listView1.Items.Add(listViewItem);
            }
        }

    }
}
