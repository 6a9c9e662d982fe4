/*
 * Compares two files by the attribute FileOrder names (name, length, extension or one of the
 * three timestamps), in the direction FileAsc gives; FindLatestBackup sorts the startup folder
 * with it, newest write first.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace KingAssist.Config
{
    class FileSort : IComparer<FileInfo>
    {
        private FileOrder m_Order;
        private FileAsc m_Asc;

        public FileSort(FileOrder order, FileAsc asc)
        {
            m_Order = order;
            m_Asc = asc;
        }

        public int Compare(FileInfo x, FileInfo y)
        {
            int result;
            switch (m_Order)
            {
                case FileOrder.Length:
                    result = x.Length.CompareTo(y.Length);
                    break;
                case FileOrder.Extension:
                    result = string.Compare(x.Extension, y.Extension, StringComparison.OrdinalIgnoreCase);
                    break;
                case FileOrder.CreationTime:
                    result = x.CreationTime.CompareTo(y.CreationTime);
                    break;
                case FileOrder.LastAccessTime:
                    result = x.LastAccessTime.CompareTo(y.LastAccessTime);
                    break;
                case FileOrder.LastWriteTime:
                    result = x.LastWriteTime.CompareTo(y.LastWriteTime);
                    break;
                default:
                    result = string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase);
                    break;
            }
            return m_Asc == FileAsc.Desc ? -result : result;
        }
    }
}
