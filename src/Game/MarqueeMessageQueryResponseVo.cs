/*
 * Data model whose constructor registers MarqueeMessageVo as the element type under key "messages"
 * in m_ArrayDict, matching the messages field.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class MarqueeMessageQueryResponseVo : JsonModel
	{
		public System.Array messages;

		public MarqueeMessageQueryResponseVo()
		{
			m_ArrayDict.Add("messages", typeof(MarqueeMessageVo));
		}
	}
}
