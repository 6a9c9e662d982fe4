/*
 * Stand-in for the game's data archive, which only the game's server can give. It packs the
 * readable tables in data/*.txt into the ZIP archive ConfigManager loads: one entry per table,
 * named as the loader's EntryName, stored with its size and CRC in the local header (the loaders
 * read each entry's length from it), holding the rows back to back as the loaders read them:
 * numbers big-endian, u8/bool one byte, strings an i16 byte length then UTF-8.
 *
 * Text format: a line "[entry name] RowClass" starts a table, the next line lists its columns as
 * name:type (types i32, i16, u8, bool, str) separated by "|", and each further line is one row,
 * cells separated by "|". Cells left out at the end of a row pack as 0 or "". Lines starting with
 * "#" and blank lines are skipped.
 *
 * GameDataPacker [dataDir] [outFile] writes the archive to a file (default: the GameData folder
 * beside this program, and config_107480 in the current folder).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace KingAssist.Stubs
{
    public static class GameDataPacker
    {
        public static byte[] Pack(string dataDir)
        {
            string[] files = Directory.GetFiles(dataDir, "*.txt");
            Array.Sort(files, StringComparer.Ordinal);

            MemoryStream zip = new MemoryStream();
            ZipOutputStream zipOut = new ZipOutputStream(zip);
            zipOut.UseZip64 = UseZip64.Off;
            foreach (string file in files)
            {
                string entryName = null;
                string[] types = null;
                MemoryStream rows = null;
                string[] lines = File.ReadAllLines(file, Encoding.UTF8);
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    if (line.StartsWith("["))
                    {
                        if (entryName != null)
                        {
                            AddEntry(zipOut, entryName, rows.ToArray());
                        }
                        entryName = line.Substring(1, line.IndexOf(']') - 1);
                        types = null;
                        rows = new MemoryStream();
                    }
                    else if (types == null)
                    {
                        types = Array.ConvertAll(line.Split('|'), c => c.Substring(c.IndexOf(':') + 1).Trim());
                    }
                    else
                    {
                        string[] cells = line.Split('|');
                        if (cells.Length > types.Length)
                        {
                            throw new InvalidDataException(string.Format("{0}:{1}: more cells than columns", file, i + 1));
                        }
                        for (int c = 0; c < types.Length; c++)
                        {
                            WriteCell(rows, types[c], c < cells.Length ? cells[c].Trim() : "");
                        }
                    }
                }
                if (entryName != null)
                {
                    AddEntry(zipOut, entryName, rows.ToArray());
                }
            }
            zipOut.Close();
            return zip.ToArray();
        }

        public static void AddEntry(ZipOutputStream zipOut, string name, byte[] data)
        {
            Crc32 crc = new Crc32();
            crc.Update(data);
            ZipEntry entry = new ZipEntry(name);
            entry.CompressionMethod = CompressionMethod.Stored;
            entry.Size = data.Length;
            entry.CompressedSize = data.Length;
            entry.Crc = crc.Value;
            zipOut.PutNextEntry(entry);
            zipOut.Write(data, 0, data.Length);
            zipOut.CloseEntry();
        }

        static void WriteCell(Stream rows, string type, string cell)
        {
            switch (type)
            {
                case "str":
                    byte[] text = Encoding.UTF8.GetBytes(cell);
                    WriteNumber(rows, text.Length, 2);
                    rows.Write(text, 0, text.Length);
                    break;
                case "i32":
                    WriteNumber(rows, cell == "" ? 0 : int.Parse(cell), 4);
                    break;
                case "i16":
                    WriteNumber(rows, cell == "" ? 0 : short.Parse(cell), 2);
                    break;
                case "u8":
                case "bool":
                    WriteNumber(rows, cell == "" ? 0 : byte.Parse(cell), 1);
                    break;
                default:
                    throw new InvalidDataException("unknown column type " + type);
            }
        }

        static void WriteNumber(Stream rows, int value, int size)
        {
            for (int shift = (size - 1) * 8; shift >= 0; shift -= 8)
            {
                rows.WriteByte((byte)(value >> shift));
            }
        }

        static int Main(string[] args)
        {
            string dataDir = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameData");
            string outFile = args.Length > 1 ? args[1] : "config_107480";
            File.WriteAllBytes(outFile, Pack(dataDir));
            Console.WriteLine("{0} written from {1}", outFile, dataDir);
            return 0;
        }
    }
}
