/*
 * A context-menu item that keeps a most-recently-used list of file paths and mirrors it as
 * numbered drop-down entries. Add moves a path to the front, trims the list to MaxCount and
 * rebuilds the entries. Each entry shows a shortened path and keeps the full path in its Tag, and
 * clicking it raises PathSelectedEvent with that full path. FilePathEnable enables or disables all
 * entries at once, and newly built entries take the same setting.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    [ToolStripItemDesignerAvailability( ToolStripItemDesignerAvailability.ContextMenuStrip)]
    public class FileListMenu : ToolStripMenuItem
    {
        private StringCollection files;
        private uint maxCount;
        private bool dropDownItemsEnable;

        public FileListMenu()
            : base("FileListMenu") 
        {
            files = new StringCollection();
            maxCount = 6;
            dropDownItemsEnable = true;
        }

        [Category("List")]
        public StringCollection Files
        {
            get
            {
                return files;
            }
            set
            {
                // Setting the collection rebuilds the entries; null leaves the menu empty and
                // makes Add do nothing.
                files = value;
                SynchronizeDropDownItems();
            }
        }

        [Category("List")]
        [DefaultValue(6)]
        public uint MaxCount
        {
            get
            {
                return maxCount;
            }
            set
            {
                // Drops paths from the end of the list, the least recently added, until at most
                // maxCount remain. For example, 6 paths with MaxCount set to 4 loses the last two,
                // and 0 empties the list.
                maxCount = value;
                if (files != null)
                {
                    while (files.Count > maxCount)
                    {
                        files.RemoveAt(files.Count - 1);
                    }
                }
            }
        }

        [DefaultValue(true)]
        [Category("List")]
        public bool FilePathEnable
        {
            get
            {
                return dropDownItemsEnable;
            }
            set
            {
                dropDownItemsEnable = value;
                foreach (ToolStripMenuItem item in DropDownItems)
                {
                    item.Enabled = dropDownItemsEnable;
                }
            }
        }

        /// <summary>
        /// An existing equal path, matched case-sensitively by StringCollection, is removed first.
        /// Re-adding therefore moves it to the top instead of duplicating it.
        /// </summary>
        public void Add(string path)
        {
            if (files != null)
            {
                files.Remove(path);
                files.Insert(0, path);
                while (files.Count > maxCount)
                {
                    files.RemoveAt(files.Count - 1);
                }
                SynchronizeDropDownItems();
            }
        }

        private void SynchronizeDropDownItems()
        {
            DropDownItems.Clear();            
            if (files != null)
            {
                int i = 0;
                ToolStripMenuItem menuItem;
                foreach (string file in files)
                {
                    i++;
                    // Entries are numbered from 1 in list order, and the label uses the path
                    // shortened to at most 70 characters.
                    menuItem = new ToolStripMenuItem(i + " " + GetCuttedPath(file, 70));
                    menuItem.Tag = file;
                    menuItem.Click += new System.EventHandler(item_Click);
                    menuItem.Enabled = dropDownItemsEnable;
                    DropDownItems.Add(menuItem);
                }               
            }
        }


        /// <summary>
        /// Paths up to maxLength stay as they are. Longer ones first lose middle directories
        /// through SummarizePath, and if still too long, three dots replace characters around the
        /// middle of the last segment so the result is exactly maxLength. Example: a 20-character
        /// result with its last separator at index 6 and maxLength 12 gives lengthDiff 11 and
        /// middle 8. That keeps 8 characters, "...", and the last 1.
        /// </summary>
        private string GetCuttedPath(string path, int maxLength)
        {
            string cuttedPath = path;
            if (path.Length > maxLength)
            {
                cuttedPath = SummarizePath(path, maxLength);

                if (cuttedPath.Length > maxLength)
                {
                    int directoryEnd = cuttedPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1;
                    int lengthDiff = cuttedPath.Length - maxLength + 3;
                    int middle = (cuttedPath.Length - directoryEnd - lengthDiff) / 2 + directoryEnd;

                    cuttedPath = cuttedPath.Substring(0, middle) + @"..." + cuttedPath.Substring(middle + lengthDiff, cuttedPath.Length - middle - lengthDiff);

                }
            }
            return cuttedPath;
        }

        /// <summary>
        /// Keeps everything up to the first separator and the tail from a later separator, with
        /// "..." between. It moves that separator right until firstSeparatorOccurence + 4 + tail
        /// length, the exact result length, fits. Example with a backslash separator and maxLength
        /// 12: C:\aa\bb\cc\f.txt (17 characters) becomes C:\...\f.txt (12). A path with at most one
        /// separator is returned unchanged, and the result can still exceed maxLength.
        /// </summary>
        static string SummarizePath(string path, int maxLength)
        {
            int firstSeparatorOccurence = path.IndexOf(System.IO.Path.DirectorySeparatorChar);

            int secondSlashOccurence = firstSeparatorOccurence;
            while (true)
            {
                int nextSlashOccurence = path.IndexOf(System.IO.Path.DirectorySeparatorChar, secondSlashOccurence + 1);

                if (nextSlashOccurence < 0)
                {
                    break;
                }

                secondSlashOccurence = nextSlashOccurence;
                if (firstSeparatorOccurence + 4 + (path.Length - secondSlashOccurence) <= maxLength)
                {
                    break;
                }
            }
            if (firstSeparatorOccurence != secondSlashOccurence)
            {
                return path.Substring(0, firstSeparatorOccurence + 1) + "..." + path.Substring(secondSlashOccurence, path.Length - secondSlashOccurence);
            }
            else
            {
                return path;
            }
        }


        private void item_Click(object sender, System.EventArgs e)
        {
            // The Tag holds the full path, since the label text is numbered and shortened.
            string path = (sender as ToolStripMenuItem).Tag as string;
            firePathSelectedEvent(path);           
        }

        public delegate void PathSelected(object sender, string path);
        public event PathSelected PathSelectedEvent;

        private void firePathSelectedEvent(string path)
        {
            if (PathSelectedEvent != null) 
            {
                PathSelectedEvent(this, path);            
            }

        }
    }
}
