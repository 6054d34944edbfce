/*
 * A panel that pages a list of item buttons, keeping all of them in Items but placing only the
 * current page's slice in Controls. Add stacks unpositioned buttons vertically by their slot on
 * the page, and setting PageIndex swaps the shown slice. Clear empties the list and returns to the
 * first page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using BradaTia.Windows.Properties;

namespace BradaTia.Windows.Forms
{
    public class ucPagePanel :ucPanel
    {
        public ucPagePanel()
        {

            Background = BradaTia.Windows.Properties.Resources.PagePanelBackground;
        }
        List<ucItemButton> items = new List<ucItemButton>();
   

        public List<ucItemButton> Items
        {
            get { return items; }
        }

        public void Add(ucItemButton btn)
        {
            if (btn == null) return;
            // An empty location means the button is unpositioned: y starts at 10 and adds height
            // plus 5 for each earlier button on the same page. For example, with 5 per page, 7
            // items and 40 px buttons, y = 10 + 45 + 45 = 100.
            if (btn.Location.IsEmpty)
            {
                int y = 10;
                int yy = items.Count%ItemsPerPage;
                for (int i = 0; i < yy; i++)
                {
                    y += items[items.Count - i - 1].Height + 5;
                }
                btn.Location = new Point(10, y);
            }
            items.Add(btn);
            // Added buttons become child controls only while the whole list fits on the first
            // page; later ones appear when PageIndex selects their page.
            if (items.Count <= itemsPerPage)
            {
                Controls.Add(btn);
                this.Refresh();
            }
        }

        public void Clear()
        {
            if (items.Count!=0)
            {
                items.Clear();
                pageIndex = 0;
                Controls.Clear();
                this.Refresh();
            }
        }

        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public ucItemButton this[int index]
        {
            get { return Item(index); }
        }

        public ucItemButton Item(int i)
        {
            // Returns null for an index at or beyond Count.
            if (i<items.Count)
            {
                return items[i];
            }
            return null;
        }

        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        int itemsPerPage = 5;
        public int ItemsPerPage
        {
            get
            {
                return itemsPerPage;
            }
            set
            {
                itemsPerPage = value;
            }
        }

        public int Pages
        {
            get
            {
                // Ceiling division: for example, 7 items at 5 per page gives (7 + 4) / 5 = 2
                // pages.
                int pages = (items.Count + ItemsPerPage - 1) / ItemsPerPage;
                return pages;
            }
        }

        int pageIndex = 0;
        public int PageIndex
        {
            get
            {
                return pageIndex;
            }
            set
            {
                // Out-of-range values are ignored. A valid one rebuilds Controls from items[index
                // * ItemsPerPage] onward, stopping early on the last, partial page.
                if (value >= 0 && value < Pages)
                {
                    pageIndex = value;
                    Controls.Clear();
                    int start = PageIndex * ItemsPerPage;
                    for (int i = 0; i < ItemsPerPage; i++)
                    {
                        if (start + i >= items.Count) break;
                        Controls.Add(items[start + i]);
                    }
                    this.Refresh();
                }
            }
        }

    }



}
