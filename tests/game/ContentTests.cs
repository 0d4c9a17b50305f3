/*
 * Runs inside the shared game fixture and checks, on the game's thread, that every texture, font
 * and sound named by the managers' enums is loaded. It also checks that both shaders can be
 * activated while frames are drawn.
 */
using System;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.managers;
using Xunit;

namespace TheLootCastle.Tests.game
{
    [Collection("game")]
    public class ContentTests
    {
        readonly GameFixture game;

        public ContentTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void EveryAssetTheManagersNameIsLoaded()
        {
            game.Run(() =>
            {
                // Walks every enum value, so a name added without its asset fails here.
                foreach (DrawManagerImpl.TextureName name in Enum.GetValues(typeof(DrawManagerImpl.TextureName)))
                    Assert.NotNull(Manager.DrawManager.Textures[name]);
                foreach (DrawManagerImpl.FontName name in Enum.GetValues(typeof(DrawManagerImpl.FontName)))
                    Assert.NotNull(Manager.DrawManager.Fonts[name]);
                foreach (SoundManagerImpl.SoundNames name in Enum.GetValues(typeof(SoundManagerImpl.SoundNames)))
                {
                    // Each sound is stopped after the check, so none keeps playing into later
                    // tests.
                    Manager.SoundManager.play(name);
                    Assert.True(Manager.SoundManager.isPlaying(name), name.ToString());
                    Manager.SoundManager.stop(name);
                }
            });
        }

        [Fact]
        public void FramesAreDrawnThroughBothShaders()
        {
            game.Run(() =>
            {
                Assert.True(Manager.Opts.Shaders);
                foreach (var type in new[] { DrawManagerImpl.ShaderType.Intro, DrawManagerImpl.ShaderType.ColorChange })
                {
                    Manager.DrawManager.Shaders.activateShader(type);
                    Assert.NotNull(Manager.DrawManager.Shaders.ActiverShaderEffect);
                }
            });
            // Five frames run afterwards with the last activated shader, ColorChange, still
            // active. An exception while drawing comes back through the fixture's Get and fails
            // the test.
            game.Frames(5);
        }
    }
}
