/*
 * Runs Parser.parseLua on a fixed Lua profile and compares the XML it writes with the expected
 * markup. It also checks single cases of Parser.cutContent.
 */
using System.IO;
using System.Xml;
using Xunit;

namespace luaParser.Tests
{
    public class ParserTests
    {
        /// <summary>
        /// Covers names with umlauts, spaces and a colon, blank lines, nested talents and
        /// professions, a numeric index and a quoted value wrapped in markup.
        /// </summary>
        public const string Lua = @"-- gespeicherte Variablen
myProfile = {
	[""Aegwynn""] = {
		[""Anton""] = {
			[""Name""] = ""Anton"",
			[""Level""] = 70,

			[""Größe""] = ""groß"",
			[""Gilden Rang""] = ""Offizier"",
			[""Talents""] = {
				[""Heilig""] = {

					[""Heilung""] = {
						[""Rank""] = ""5/5"",
					},
				},
			},
			[""Professions""] = {
				[""Schmiedekunst""] = {
					[""Waffen""] = {
						[""Klinge""] = {
							[""Rang: Meister""] = ""375"",
						},
					},
				},
			},
			[""Inventory""] = {
				[""Bag1""] = {
					[1] = {
						[""Name""] = ""|cff00ff00<Schwert>|r"",
					},
				},
			},
		},
	},
}
";

        /// <summary>
        /// How the keys should map: "Größe" becomes Groesse, "Gilden Rang" becomes Gilden_Rang,
        /// "Rang: Meister" becomes Meister, [1] becomes item1, and the angle brackets around
        /// Schwert become braces, while values keep their umlauts.
        /// </summary>
        const string Expected = "<Server name=\"Aegwynn\"><Character name=\"Anton\">"
            + "<Name>Anton</Name><Level>70</Level><Groesse>groß</Groesse><Gilden_Rang>Offizier</Gilden_Rang>"
            + "<Talents><Talent name=\"Heilig\"><Skill name=\"Heilung\"><Rank>5/5</Rank></Skill></Talent></Talents>"
            + "<Professions><Profession name=\"Schmiedekunst\"><SubProfession name=\"Waffen\"><Skill name=\"Klinge\"><Meister>375</Meister></Skill></SubProfession></Profession></Professions>"
            + "<Inventory><Bag1><item1><Name>{Schwert}</Name></item1></Bag1></Inventory>"
            + "</Character></Server>";

        /// <summary>
        /// Writes the Lua file and stores settings that parse it into folder\profile.xml.
        /// </summary>
        public static string StoreSettings(string folder, string stylesheet, string mode)
        {
            string lua = Path.Combine(folder, "profile.lua");
            File.WriteAllText(lua, Lua);
            // The values follow Config's index order, with the stylesheet at 3 and the mode at 8;
            // host, user, password and the "web" folder match the FtpServer fixture, so
            // UploadTests can reuse this.
            Config.saveConfig(new string[] { lua, folder, "profile.xml", stylesheet, "127.0.0.1", "luaparser", "geheim", "web", mode });
            return Path.Combine(folder, "profile.xml");
        }

        [Fact]
        public void ParseLuaWritesTheProfileAsXml()
        {
            string xml = StoreSettings(TestHelpers.NewFolder(), "profil.xsl", "Passive");
            TestHelpers.OnNewThread(() => new Parser().parseLua());

            XmlDocument doc = new XmlDocument();
            doc.Load(xml);
            // The stylesheet name from the settings ends up in the processing instruction.
            Assert.Equal("type=\"text/xsl\" href=\"profil.xsl\"", ((XmlProcessingInstruction)doc.SelectSingleNode("processing-instruction('xml-stylesheet')")).Data);
            XmlElement profile = doc.DocumentElement;
            Assert.Equal("LastUpdated", profile.LastChild.Name);
            // Expected has no LastUpdated element, so it is removed before the comparison.
            profile.RemoveChild(profile.LastChild);
            Assert.Equal(Expected, profile.InnerXml);

            // no stylesheet: no instruction
            xml = StoreSettings(TestHelpers.NewFolder(), "", "Passive");
            TestHelpers.OnNewThread(() => new Parser().parseLua());
            Assert.DoesNotContain("xml-stylesheet", File.ReadAllText(xml));
        }

        [Fact]
        public void CutContentKeepsQuotedTextOrDigits()
        {
            // The second argument is 1 for values and 0 for names in brackets; here the quotes and
            // the trailing comma are cut away.
            Assert.Equal("Anton", Parser.cutContent("\"Anton\",", 1));
            // The escaped quotes inside the value are dropped along with the outer ones.
            Assert.Equal("Der Held", Parser.cutContent("\"Der \\\"Held\\\"\",", 1));
            Assert.Equal("70", Parser.cutContent("70,", 1));
            Assert.Equal("12", Parser.cutContent("[12]", 1));
            // umlauts and parentheses go from names only
            Assert.Equal("Groesse 2", Parser.cutContent("[\"Größe (2)\"]", 0));
            Assert.Equal("Größe (2)", Parser.cutContent("\"Größe (2)\"", 1));
            Assert.Equal("{Heilung} für°alle", Parser.cutContent("\"|cff00ff00<Heilung>|r für<br>alle\"", 1));
            // A value that is neither quoted nor digits yields "_error".
            Assert.Equal("_error", Parser.cutContent("true,", 1));
        }
    }
}
