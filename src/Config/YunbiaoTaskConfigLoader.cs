/*
 * Parses the Yunbiao task table into YunbiaoTaskConfig rows. The constructor resolves the archive
 * entry name through ConfigEntryBinder.GetStr, and Parse reads records back to back until the
 * stream is used up.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

namespace KingAssist.Config
{
	class YunbiaoTaskConfigLoader : BinaryConfigReader
	{
		public YunbiaoTaskConfigLoader()
        {
            StringBuilder str = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("aibnuy.ksaTolbt", str, str.Capacity);
            this.EntryName = str.ToString();
		}

		public override Array Parse()
		{
			List<YunbiaoTaskConfig> arr = new List<YunbiaoTaskConfig>();

			while (this.bytesAvailable)
			{
				YunbiaoTaskConfig data = new YunbiaoTaskConfig();

				data.id = this.ReadInt32();
				// Each string is a 16-bit byte count followed by that many UTF-8 bytes, read in
				// the same order as the fields below; for example, a count of 6 followed by six
				// bytes yields a six-byte quality string.
				data.quality = this.ReadString(this.ReadInt16());
				data.name = this.ReadString(this.ReadInt16());
				data.showName = this.ReadString(this.ReadInt16());
                data.time = this.ReadInt32();
				data.pathStart = this.ReadString(this.ReadInt16());
				data.showPathStart = this.ReadString(this.ReadInt16());
				data.pathEnd = this.ReadString(this.ReadInt16());
				data.showPathEnd = this.ReadString(this.ReadInt16());
				data.prize1 = this.ReadString(this.ReadInt16());
				data.prize2 = this.ReadString(this.ReadInt16());
				data.prize3 = this.ReadString(this.ReadInt16());
				data.prize4 = this.ReadString(this.ReadInt16());
                data.minLv = this.ReadInt32();
                data.maxLv = this.ReadInt32();

				arr.Add(data);
			}

			return arr.ToArray();
		}
	}
}
