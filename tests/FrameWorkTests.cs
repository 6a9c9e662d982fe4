/*
 * The base layers: JsonModel parsing and encoding through the DecryptApi stand-in, and the
 * RequestMessage envelope.
 */
using System;
using KingAssist.FrameWork;
using Xunit;

namespace KingAssist.Tests
{
    public class FrameWorkTests
    {
        class Inner : JsonModel
        {
            public int idx;
            public string nm;
        }

        class Outer : JsonModel
        {
            public string name;
            public int lv;
            public bool ok;
            public Inner hero;
            public Array ids;
            public Array heros;

            public Outer()
            {
                m_ArrayDict.Add("ids", typeof(int));
                m_ArrayDict.Add("heros", typeof(Inner));
            }
        }

        [Fact]
        public void JsonModelParsesNestedObjectWithArraysAndEncodesItBack()
        {
            Outer vo = new Outer();
            vo.Parse("{\"name\":\"张飞\",\"LV\":12,\"ok\":true,\"hero\":{\"idx\":3,\"nm\":\"a b\"},\"ids\":[1,2,3],\"heros\":[{\"idx\":1,\"nm\":\"x\"},{\"idx\":2,\"nm\":\"y\"}]}");

            Assert.Equal("张飞", vo.name);
            Assert.Equal(12, vo.lv);
            Assert.True(vo.ok);
            Assert.Equal(3, vo.hero.idx);
            Assert.Equal("a b", vo.hero.nm);
            Assert.Equal(new object[] { 1, 2, 3 }, (object[])vo.ids);
            Assert.Equal(2, vo.heros.Length);
            Assert.Equal("y", ((Inner)vo.heros.GetValue(1)).nm);

            Outer back = new Outer();
            back.Parse(vo.Encode());
            Assert.Equal("张飞", back.name);
            Assert.Equal(3, back.hero.idx);
            Assert.Equal(new object[] { 1, 2, 3 }, (object[])back.ids);
            Assert.Equal("x", ((Inner)back.heros.GetValue(0)).nm);

            // a standard encoder's escapes
            Outer esc = new Outer();
            esc.Parse("{\"name\":\"\\u5f20\\u98de a\\/b\",\"lv\":7}");
            Assert.Equal("张飞 a/b", esc.name);
            Assert.Equal(7, esc.lv);
        }

        [Fact]
        public void RequestMessageBuildsAndReadsAnEnvelope()
        {
            RequestMessage req = new RequestMessage();
            req.Action = "World.citySituationDetail";
            req.Session = "S1";
            req.AppendParam("cityId", 5);
            req.AppendField("nm", "洛阳");
            req.CloseBody();
            string text = req.Encode();
            Assert.Equal("{\"act\":\"World.citySituationDetail\",\"sid\":\"S1\",\"body\":\"{\\\"cityId\\\":5,\\\"nm\\\":\\\"洛阳\\\"}\"}", text);

            RequestMessage read = new RequestMessage(text);
            Assert.Equal("World.citySituationDetail", read.Action);
            Assert.Equal("S1", read.Session);
            Assert.Equal("{\"cityId\":5,\"nm\":\"洛阳\"}", read.Body);
        }
    }
}
