/*
 * Checks that a text section's colour markup survives reconfiguration: the tag is stripped from
 * the text but kept as a red highlight.
 */
using Microsoft.Xna.Framework;
using LORDELOR.managers.gui.textbox;
using Xunit;

namespace TheLootCastle.Tests.engine
{
    public class TextSectionTests
    {
        [Fact]
        public void ApplyingAConfigurationKeepsTheWholeTextAndItsHighlights()
        {
            var section = new TextSection("[color=255,0,0]red[/] and the rest", Color.White, null, 400, 0, 0, 0, false, true, false);
            // Progress counts visible characters only, so 3 shows "red" and nothing of the tag.
            section.Progress = 3;
            Assert.Equal("red", section.CurrentProgressText);

            section.applyConfiguration(new TextConfiguration(0, 0, new TextSectionConfiguration(null)));
            Assert.Equal("red and the rest", section.TrueText);
            Assert.Equal("red and the rest", section.CurrentProgressText);
            Assert.Single(section.Highlights);
            Assert.Equal(Color.Red, section.Highlights[0].Color);
        }
    }
}
