/*
 * Sets up and drives the game's drawing. The DrawManager subclass names every texture, font,
 * sprite layer, particle emitter and shader through enums, and initialize binds those names to
 * content files and emitter settings before it builds one draw-task list per layer.
 * doInitializeShader then builds the two shaders and picks one from the current program state.
 * Each frame, update shows the decoration emitters again while the main menu is active, and draw
 * adds a tinted colour overlay on the Shader layer when the shader option is off, then hands over
 * to the base draw. getIconSource turns an icon id into its source rectangle in the icon sheet,
 * and two helpers apply one setting to every decoration emitter that Decorator lists.
 */
using System;
using System.Collections.Generic;
using LORDELOR;
using LORDELOR.common;
using LORDELOR.managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LORDELOR.managers.draw;
using LORDELOR.managers.draw.particle;
using TheLootCastle.lib.managers.map;

namespace TheLootCastle.lib.managers
{
	/// <summary>
	/// The Textures, Fonts and Particles handlers, the layer setup and drawTasks are all assigned
	/// in initialize, and Shaders in doInitializeShader. update, draw and the emitter helpers read
	/// those members, so they expect initialize to have run first.
	/// </summary>
	public class DrawManagerImpl : DrawManager
	{
		/// <summary>
		/// Width and height of one icon cell in the icon sheet; getIconSource multiplies by these
		/// values. Changing them moves every icon rectangle. At 30 by 30 with 68 icons per row, one
		/// row of the sheet spans 2040 pixels.
		/// </summary>
		public static Point IconBounds = new Point(30, 30);

		/// <summary>
		/// Names of fonts.
		/// </summary>
		public enum FontName
		{
			/// <summary>
			/// Values run from 0 to 17 with no gaps. initialize pairs each value with a font file,
			/// and it also passes Normal to FontHandler as a separate last argument.
			/// </summary>
			Normal = 0,
			Tutorial = 1,
			Testing = 2,
			Fightinfo = 3,
			Money = 4,
			Skillpoints = 5,
			Level = 6,
			SkillMenu = 7,
			TooltipTitle = 8,
			TooltipText = 9,
			WaveModifier = 10,
			WaveNumber = 11,
			NextWaveIn = 12,
			Message = 13,
			Story = 14,
			Special = 15,
			Keyboard = 16,
			Trailer = 17
		}

		/// <summary>
		/// Names of spritebatch layers. Also determines their draw order. If the text is mean to be bright than lay
		/// before the Shader.
		/// </summary>
		public enum Layer
		{
			/// <summary>
			/// Values run from Background at 0 to Debug at 33. Several later members reuse an
			/// earlier value instead of taking a new one, so two names can point to the same layer.
			/// </summary>
			Background = 0,
			Map_Background = 1,
			Map_Decoration_0 = 2,
			Map_Decoration_Particles_0 = 3,
			Trailer_0 = 4,
			Unit = 5,
			Unit_Particles = 6,
			Trailer_1 = 7,
			Map_Foreground = 8,
			Map_Decoration_1 = 9,
			Map_Decoration_Particles_1 = 10,
			Unit_Healthbar = 11,
			Interface_Map_0 = 12,
			Interface_0 = 13,
			Interface_1 = 14,
			Interface_2 = 15,
			Interface_SkillMenu_0 = 16,
			Interface_SkillMenu_1 = 17,
			/// <summary>
			/// Interface_SkillIconHighlights and Interface_Icons both equal Interface_SkillMenu_1
			/// (17), so anything drawn through either alias goes into that same layer.
			/// </summary>
			Interface_SkillIconHighlights = Interface_SkillMenu_1,
			Interface_Icons = Interface_SkillMenu_1,
			Interface_QuestMenu = 18,
			Interface_3 = 19,
			Tutorial_0 = 20,
			Tutorial_1 = 21,
			Tooltip = 22,
			/// <summary>
			/// Interface_Tooltip_1 equals Tooltip (22) and Interface_Tooltip_0 equals Tooltip_Text
			/// (23), so in layer order the _0 alias comes after the _1 alias.
			/// </summary>
			Interface_Tooltip_1 = Tooltip,
			Tooltip_Text = 23,
			Interface_Tooltip_0 = Tooltip_Text,
			Trailer_2 = 24,
			Interface_Fade = 25,
			Interface_Overlay_0 = 26,
			Interface_Overlay_1 = 27,
			Interface_Dialog = 28,
			Cursor_Attachment = 29,
			/// <summary>
			/// Interface_Draggedskill shares 29 with Cursor_Attachment, and Interface_Cursor shares
			/// 30 with Cursor, so a dragged skill is placed one layer below the cursor itself.
			/// </summary>
			Interface_Draggedskill = Cursor_Attachment,
			Cursor = 30,
			Interface_Cursor = Cursor,
			/// <summary>
			/// OffScreen, Shader and Debug are the three highest values. Shader and Debug are also
			/// passed on their own to initializeLayers after the layer list.
			/// </summary>
			OffScreen = 31,
			Shader = 32,
			Debug = 33
		}

		/// <summary>
		/// Names of particle emitters.
		/// </summary>

		public enum ParticleEmitterName
		{
			/// <summary>
			/// These members have no explicit values. Emitters are registered and looked up by
			/// name, and initialize registers them in a different order from the one declared here.
			/// </summary>
			Test,
			Blood, Block, Dust, Poison, Bubble,
			/// <summary>
			/// The Deco prefix alone does not decide which emitters the visibility and pause
			/// helpers touch. Those helpers only go through the names listed in
			/// Decorator.DecoEmitterNames.
			/// </summary>
			DecoBlueFire, DecoOutdoorFire, DecoBlueEmber, DecoPinkEmber, DecoYellowFire, DecoGreenFire, DecoGreenPot, DecoDust,
			Skillpoints, Money, LevelUp, Lottery, Unlock,
		}

		/// <summary>
		/// Names of shaders.
		/// </summary>
		public enum ShaderType
		{
			/// <summary>
			/// These are declared in the same order as the two shaders passed to the ShaderSet
			/// constructor in doInitializeShader: the colour-change effect first, then the intro
			/// effect.
			/// </summary>
			ColorChange,
			Intro
		}

		/// <summary>
		/// Names of textures.
		/// </summary>
		public enum TextureName
		{
			/// <summary>
			/// Every member except WhitePixel is paired in initialize with a file name under the
			/// images content folder.
			/// </summary>
			MapBackground,
			MapForeground,
			SkeletonBarracks,
			SkeletonKitchen,
			SkeletonLaboratory,
			SkeletonAltar,
			SkeletonThrone,
			SkeletonKing,
			Knight,
			/// <summary>
			/// WhitePixel has no file entry in the texture list. It goes to TextureHandler as a
			/// separate last argument, and most particle emitters draw with it.
			/// </summary>
			WhitePixel,
			InterfaceBar,
			InterfaceMessage,
			InterfaceTutorial,
			InterfaceButton,
			Cursor,
			Interface,
			Icons,

			DecorationBlood,
			DecorationBlueEmbers,
			DecorationBlueFires,
			DecorationGreenFires,
			DecorationHotplates,
			DecorationLanterns,
			DecorationPinkEmbers,
			DecorationPot,
			DecorationSkullFires,
			DecorationThroneFires,

			ShaderColor,
			Intro,
			TitleScreenLogo,
			TitleScreenGate,
			TitleScreenSkeleton
		}

		/// <summary>
		/// The constructor does nothing. All handlers, layers and lists are created in initialize,
		/// so a freshly built instance has none of them until initialize is called.
		/// </summary>
		public DrawManagerImpl()
		{
		}

		/// <summary>
		/// Builds the texture, font and particle handlers from fixed tables, registers the layer
		/// setup with the base class, creates one draw-task list per layer value, and finally
		/// prepares the screen texts. Steps later in the method read state set earlier: the
		/// particle emitters name textures by TextureName, and the draw-task lists are sized from
		/// the same Layer enum that initializeLayers is given.
		/// </summary>
		public override void initialize(Game2D gameRef)
		{
			// The base setup runs first so the handlers built below work on a base manager whose
			// own initialization is complete.
			base.initialize(gameRef);

			// Each entry binds a TextureName to a file name under the images folder. The entries
			// are listed in a different order from the enum. Some entries pass an extra true flag:
			// the button, the knight and the six skeleton textures. The rest leave it out.
			// WhitePixel is given separately as the last argument rather than as a file entry.
			Textures = new TextureHandler(gameRef, "images", new TextureHandler.IdTexture[]
				{
					new TextureHandler.IdTexture(TextureName.Cursor, "cursor"),
					new TextureHandler.IdTexture(TextureName.Icons, "icons"),
					new TextureHandler.IdTexture(TextureName.Interface, "interface_misc"),
					new TextureHandler.IdTexture(TextureName.InterfaceBar, "interface_bar"),
					new TextureHandler.IdTexture(TextureName.InterfaceMessage, "interface_message"),
					new TextureHandler.IdTexture(TextureName.InterfaceTutorial, "interface_tutorial_2"),
					new TextureHandler.IdTexture(TextureName.InterfaceButton, "interface_button", true),
					new TextureHandler.IdTexture(TextureName.Knight, "knight", true),
					new TextureHandler.IdTexture(TextureName.MapBackground, "map_0"),
					new TextureHandler.IdTexture(TextureName.MapForeground, "map_1"),
					new TextureHandler.IdTexture(TextureName.SkeletonBarracks, "skeleton_barracks", true),
					new TextureHandler.IdTexture(TextureName.SkeletonKitchen, "skeleton_kitchen", true),
					new TextureHandler.IdTexture(TextureName.SkeletonLaboratory, "skeleton_laboratory", true),
					new TextureHandler.IdTexture(TextureName.SkeletonAltar, "skeleton_altar", true),
					new TextureHandler.IdTexture(TextureName.SkeletonThrone, "skeleton_throne", true),
					new TextureHandler.IdTexture(TextureName.SkeletonKing, "skeleton_king", true),

					new TextureHandler.IdTexture(TextureName.DecorationBlood, "decoration_blood"),
					new TextureHandler.IdTexture(TextureName.DecorationBlueEmbers, "decoration_blueembers"),
					new TextureHandler.IdTexture(TextureName.DecorationBlueFires, "decoration_bluefires"),
					new TextureHandler.IdTexture(TextureName.DecorationGreenFires, "decoration_greenfires"),
					new TextureHandler.IdTexture(TextureName.DecorationHotplates, "decoration_hotplates"),
					new TextureHandler.IdTexture(TextureName.DecorationLanterns, "decoration_lanterns"),
					new TextureHandler.IdTexture(TextureName.DecorationPinkEmbers, "decoration_pinkembers"),
					new TextureHandler.IdTexture(TextureName.DecorationPot, "decoration_pot"),
					new TextureHandler.IdTexture(TextureName.DecorationSkullFires, "decoration_skullfires"),
					new TextureHandler.IdTexture(TextureName.DecorationThroneFires, "decoration_thronefires"),


					new TextureHandler.IdTexture(TextureName.ShaderColor, "shader_color"),
					new TextureHandler.IdTexture(TextureName.Intro, "intro"),
					new TextureHandler.IdTexture(TextureName.TitleScreenLogo, "titlescreen_logo"),
					new TextureHandler.IdTexture(TextureName.TitleScreenGate, "titlescreen_gate"),
					new TextureHandler.IdTexture(TextureName.TitleScreenSkeleton, "titlescreen_skeleton")
				}, TextureName.WhitePixel);

			// Binds each FontName to a font file under the fonts folder, one entry per enum
			// member. Color.White and FontName.Normal follow the table as extra arguments for the
			// whole handler.
			Fonts = new FontHandler(gameRef, "fonts", new FontHandler.IdFont[]
				{
					new FontHandler.IdFont(FontName.Normal, "normal"),
					new FontHandler.IdFont(FontName.Tutorial, "tutorial"),
					new FontHandler.IdFont(FontName.Testing, "testing"),
					new FontHandler.IdFont(FontName.Fightinfo, "fightinfo"),
					new FontHandler.IdFont(FontName.Money, "money"),
					new FontHandler.IdFont(FontName.Skillpoints, "skillpoints"),
					new FontHandler.IdFont(FontName.Level, "level"),
					new FontHandler.IdFont(FontName.SkillMenu, "skillmenu"),
					new FontHandler.IdFont(FontName.TooltipTitle, "tooltip_title"),
					new FontHandler.IdFont(FontName.TooltipText, "tooltip_text"),
					new FontHandler.IdFont(FontName.WaveModifier, "wavemodifier"),
					new FontHandler.IdFont(FontName.WaveNumber, "wavenumber"),
					new FontHandler.IdFont(FontName.NextWaveIn, "nextwavein"),
					new FontHandler.IdFont(FontName.Message, "message"),
					new FontHandler.IdFont(FontName.Story, "story"),
					new FontHandler.IdFont(FontName.Special, "special_characters"),
					new FontHandler.IdFont(FontName.Keyboard, "keyfont"),
					new FontHandler.IdFont(FontName.Trailer, "trailer")
				}, Color.White, FontName.Normal);

			// Each emitter pairs a particle source with emission settings and a target layer. The
			// source is either WhitePixel or a sub-rectangle of the Interface texture. Since XNA's
			// y axis points down, a negative y velocity starts a particle upward, and a positive y
			// acceleration pulls it back down. Blood, for example, starts at y -0.5 and gains 0.03
			// per step. A displacement range such as (-18, -30) to (18, 30) spreads spawn points
			// across a 36 by 60 box. Test and Poison share identical settings. DecoDust is the
			// only emitter given an EmittingChance. The short one-off effects pass EmittingTime
			// with no argument.
			Particles = new ParticleHandler(
				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Test,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.Interface, new Rectangle(504, 462, 10, 9)),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(3),
				                                      		new EmitterType.EmittingTime(4000),
				                                      		new EmitterType.EmittingLifespan(4000, 6000, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(0, -0.07f), new Vector2(0, -0.07f)),
				                                      		new EmitterType.EmittingAcceleration(),
				                                      		new EmitterType.EmittingColor(new Color(35, 63, 58)),
				                                      		new EmitterType.EmittingScale(0.8f),
				                                      		new EmitterType.EmittingRotation(),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-18, -30), new Vector2(18, 30))),
				                                      	Layer.Unit_Particles)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Blood,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(8),
				                                      		new EmitterType.EmittingTime(),
				                                      		new EmitterType.EmittingLifespan(800, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(0.0f, -0.5f), new Vector2(-0.9f, -0.5f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.03f)),
				                                      		new EmitterType.EmittingColor(new Color(29, 4, 4), new Color(73, 17, 17)),
				                                      		new EmitterType.EmittingScale(3, 4),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-2, -2), new Vector2(2, 2))),
				                                      	Layer.Unit_Particles)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Block,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(6),
				                                      		new EmitterType.EmittingTime(),
				                                      		new EmitterType.EmittingLifespan(1000, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.5f, -0.7f), new Vector2(0.5f, -0.7f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.04f)),
				                                      		new EmitterType.EmittingColor(new Color(200, 200, 200), new Color(255, 255, 255)),
				                                      		new EmitterType.EmittingScale(1.5f, 2),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-2, -2), new Vector2(2, 2))),
				                                      	Layer.Unit_Particles)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Dust,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(2),
				                                      		new EmitterType.EmittingTime(),
				                                      		new EmitterType.EmittingLifespan(600, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f)),
				                                      		new EmitterType.EmittingAcceleration(Vector2.Zero),
				                                      		new EmitterType.EmittingColor(new Color(47, 42, 39), new Color(58, 49, 51)),
				                                      		new EmitterType.EmittingScale(3, 4),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-2, -2), new Vector2(2, 2))),
				                                      	Layer.Unit_Particles)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Poison,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.Interface, new Rectangle(504, 462, 10, 9)),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(3),
				                                      		new EmitterType.EmittingTime(4000),
				                                      		new EmitterType.EmittingLifespan(4000, 6000, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(0, -0.07f), new Vector2(0, -0.07f)),
				                                      		new EmitterType.EmittingAcceleration(),
				                                      		new EmitterType.EmittingColor(new Color(35, 63, 58)),
				                                      		new EmitterType.EmittingScale(0.8f),
				                                      		new EmitterType.EmittingRotation(),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-18, -30), new Vector2(18, 30))),
				                                      	Layer.Unit_Particles)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Bubble,
				                                      new ParticleEmitter(

				                                      	new ParticleType(TextureName.Interface, new Rectangle(523, 463, 13, 13)),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(3),
				                                      		new EmitterType.EmittingTime(4000),
				                                      		new EmitterType.EmittingLifespan(4000, 6000, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(0, -0.07f), new Vector2(0, -0.07f)),
				                                      		new EmitterType.EmittingAcceleration(),
				                                      		new EmitterType.EmittingColor(new Color(255, 255, 255)),
				                                      		new EmitterType.EmittingScale(0.8f),
				                                      		new EmitterType.EmittingRotation(),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-18, -30), new Vector2(18, 30))),
				                                      	Layer.Unit_Particles)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.DecoOutdoorFire,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(1),
				                                      		new EmitterType.EmittingTime(400),
				                                      		new EmitterType.EmittingLifespan(3000, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.05f, -0.2f), new Vector2(0.05f, -0.5f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.0005f)),
				                                      		new EmitterType.EmittingColor(new Color(208, 164, 5), new Color(204, 99, 14)),
				                                      		new EmitterType.EmittingScale(1.5f, 3),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-7, 10), new Vector2(7, 10))),
				                                      	Layer.Map_Decoration_Particles_0)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.DecoBlueFire,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(1),
				                                      		new EmitterType.EmittingTime(500),
				                                      		new EmitterType.EmittingLifespan(4000, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.05f, -0.2f), new Vector2(0.05f, -0.4f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.0005f)),
				                                      		new EmitterType.EmittingColor(new Color(0, 176, 208), new Color(0, 64, 208)),
				                                      		new EmitterType.EmittingScale(2, 3.5f),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-15, -15), new Vector2(15, 15))),
				                                      	Layer.Map_Decoration_Particles_1)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.DecoBlueEmber,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(1),
				                                      		new EmitterType.EmittingTime(1200),
				                                      		new EmitterType.EmittingLifespan(4000, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.05f, -0.2f), new Vector2(0.05f, -0.3f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.0005f)),
				                                      		new EmitterType.EmittingColor(new Color(34, 107, 181), new Color(12, 44, 181)),
				                                      		new EmitterType.EmittingScale(2, 3.5f),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-20, -6), new Vector2(20, 6))),
				                                      	Layer.Map_Decoration_Particles_1)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.DecoPinkEmber,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(1),
				                                      		new EmitterType.EmittingTime(1000),
				                                      		new EmitterType.EmittingLifespan(4000, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.1f, -0.2f), new Vector2(0.1f, -0.3f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.0005f)),
				                                      		new EmitterType.EmittingColor(new Color(102, 26, 62), new Color(160, 9, 51)),
				                                      		new EmitterType.EmittingScale(2, 3.5f),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-15, -4), new Vector2(15, 4))),
				                                      	Layer.Map_Decoration_Particles_0)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.DecoGreenFire,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(1),
				                                      		new EmitterType.EmittingTime(800),
				                                      		new EmitterType.EmittingLifespan(3000, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.3f, -0.2f), new Vector2(0.3f, -0.3f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.0005f)),
				                                      		new EmitterType.EmittingColor(new Color(130, 167, 3), new Color(66, 152, 4)),
				                                      		new EmitterType.EmittingScale(1.5f, 2.5f),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-5, -3), new Vector2(5, 3))),
				                                      	Layer.Map_Decoration_Particles_1)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.DecoGreenPot,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(1),
				                                      		new EmitterType.EmittingTime(100),
				                                      		new EmitterType.EmittingLifespan(1000, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.3f, -0.2f), new Vector2(0.3f, -0.3f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.0005f)),
				                                      		new EmitterType.EmittingColor(new Color(43, 84, 9), new Color(102, 184, 22)),
				                                      		new EmitterType.EmittingScale(2, 4),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-26, -15), new Vector2(26, 15))),
				                                      	Layer.Map_Decoration_Particles_1)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.DecoYellowFire,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(1),
				                                      		new EmitterType.EmittingTime(500),
				                                      		new EmitterType.EmittingLifespan(4000, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.05f, -0.2f), new Vector2(0.05f, -0.4f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.0005f)),
				                                      		new EmitterType.EmittingColor(new Color(200, 159, 15), new Color(208, 59, 1)),
				                                      		new EmitterType.EmittingScale(2, 3.5f),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-10, -15), new Vector2(10, 15))),
				                                      	Layer.Map_Decoration_Particles_1)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.DecoDust,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(1),
				                                      		new EmitterType.EmittingChance(0.5f),
				                                      		new EmitterType.EmittingTime(4000),
				                                      		new EmitterType.EmittingLifespan(10000, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.01f, -0.01f), new Vector2(0.01f, -0.01f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(-0.0001f, -0.0001f), new Vector2(0.0001f, 0.0005f)),
				                                      		new EmitterType.EmittingColor(new Color(174, 165, 89), new Color(225, 210, 84)),
				                                      		new EmitterType.EmittingScale(1, 2),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement(new Vector2(-5, -40), new Vector2(5, 40))),
				                                      	Layer.Map_Decoration_Particles_1)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Money,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(20),
				                                      		new EmitterType.EmittingTime(),
				                                      		new EmitterType.EmittingLifespan(2500, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.8f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.01f)),
				                                      		new EmitterType.EmittingColor(new Color(255, 198, 0)),
				                                      		new EmitterType.EmittingScale(2, 3),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement()),
				                                      	Layer.Interface_2)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Skillpoints,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(20),
				                                      		new EmitterType.EmittingTime(),
				                                      		new EmitterType.EmittingLifespan(2500, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.8f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.01f)),
				                                      		new EmitterType.EmittingColor(new Color(44, 74, 139)),
				                                      		new EmitterType.EmittingScale(2, 3),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement()),
				                                      	Layer.Interface_2)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.LevelUp,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(30),
				                                      		new EmitterType.EmittingTime(),
				                                      		new EmitterType.EmittingLifespan(4000, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.8f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.01f)),
				                                      		new EmitterType.EmittingColor(new Color(112, 24, 19)),
				                                      		new EmitterType.EmittingScale(2, 3),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement()),
				                                      	Layer.Interface_2)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Lottery,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(20),
				                                      		new EmitterType.EmittingTime(),
				                                      		new EmitterType.EmittingLifespan(2500, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.8f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.01f)),
				                                      		new EmitterType.EmittingColor(new Color(255, 198, 0)),
				                                      		new EmitterType.EmittingScale(2, 3),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement()),
				                                      	Layer.Interface_3)),

				new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Unlock,
				                                      new ParticleEmitter(
				                                      	new ParticleType(TextureName.WhitePixel),
				                                      	new EmitterType(
				                                      		new EmitterType.EmittingAmount(20),
				                                      		new EmitterType.EmittingTime(),
				                                      		new EmitterType.EmittingLifespan(2500, true),
				                                      		new EmitterType.EmittingVelocity(new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.8f)),
				                                      		new EmitterType.EmittingAcceleration(new Vector2(0, 0.01f)),
				                                      		new EmitterType.EmittingColor(new Color(255, 198, 0)),
				                                      		new EmitterType.EmittingScale(2, 3),
				                                      		new EmitterType.EmittingRotation(0, MathHelper.TwoPi),
				                                      		new EmitterType.EmittingDisplacement()),
				                                      	Layer.Interface_3)));

			// Registers every layer from Interface_Map_0 (12) upward, except Tutorial_0,
			// Tutorial_1 and Trailer_2. It also passes the total member count of Layer and the
			// Debug and Shader values. Layers 0 to 11 are not in this list.
			base.initializeLayers(new int[]
				{
					(int) Layer.Interface_Map_0,
					(int) Layer.Interface_0,
					(int) Layer.Interface_1,
					(int) Layer.Interface_2,
					(int) Layer.Interface_SkillMenu_0,
					(int) Layer.Interface_SkillMenu_1,
					(int) Layer.Interface_QuestMenu,
					(int) Layer.Interface_3,
					(int) Layer.Tooltip,
					(int) Layer.Tooltip_Text,
					(int) Layer.Interface_Fade,
					(int) Layer.Interface_Overlay_0,
					(int) Layer.Interface_Overlay_1,
					(int) Layer.Interface_Dialog,
					(int) Layer.Cursor_Attachment,
					(int) Layer.Cursor,
					(int) Layer.OffScreen,
					(int) Layer.Shader,
					(int) Layer.Debug
				}, Enum.GetValues(typeof (Layer)).Length, (int) Layer.Debug, (int) Layer.Shader);

			// One list per Layer member count. That count is at least one more than the highest
			// value, 33, so indexing with any (int)Layer value lands on a valid list.
			drawTasks = new List<Drawable>[Enum.GetValues(typeof (Layer)).Length];
			for (int i = 0; i < drawTasks.Length; i++)
			{
				// Each slot gets its own empty list, so tasks queued for one layer never show up
				// in another.
				drawTasks[i] = new List<Drawable>();
			}

			// Called last, after the textures, fonts, particles and layers above have been set up.
			Manager2D.ScreenManager.initializeScreenTexts();
		}

		/// <summary>
		/// Loads the two effects, turns the shader set on, and activates the intro shader when the
		/// program is in the main menu, or the colour-change shader in any other state. The
		/// selection only reflects the program state at the moment this runs.
		/// </summary>
		protected override void doInitializeShader()
		{
			// The arguments follow the ShaderType order. The colour-change effect is wrapped in a
			// ShaderIntensity with an InterpolationStack and a true flag. The intro effect is
			// wrapped in a ShaderTimed with no further settings.
			Shaders = new ShaderSet(
				new ShaderIntensity(Game2D.content.Load<Effect>(@"effects/colorchange"),  new InterpolationStack(1f, new float[]{0.001f}, new float[] {0.8f, 1f}), true),
				new ShaderTimed(Game2D.content.Load<Effect>(@"effects/intro"))
			);
			// The set is switched on before one shader is chosen, so a shader is active from the
			// first frame after this method.
			Shaders.Active = true;

			// MainMenu is the only state that selects Intro; every other program state, Playing
			// included, falls to ColorChange.
			if (Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.MainMenu)
				Shaders.activateShader(ShaderType.Intro);
			else
				Shaders.activateShader(ShaderType.ColorChange);
		}

		/// <summary>
		/// Maps an icon id to its cell in the icon sheet, filling rows of 68 icons left to right
		/// and then top to bottom. Only the id and IconBounds feed the result; nothing is checked
		/// against the real size of the sheet.
		/// </summary>
		public Rectangle getIconSource(int iconId)
		{
			// This actually calculates the X and Y coordinates of the icon in the icons texture
			//  based on the iconIDs and IconBounds.
			// As an example, we will use iconId 105, with Bounds.X = 30 and Bounds.Y = 30:
			//   the iconSetWidth = 68. iconId (105) % iconSetWidth (68) = 37.
			//    we then times that number by the Bounds.X, to get the left-most spot of the tile: (37 * 30 = 1110).
			//     *NOTE:* If you need to get only the X on a single line texture (like a row of hearts)
			//      modify this function to return only the X value.
			//   We then need to know which row of the Icon Set the ID is on. 
			//    This would be calculated by: iconId / iconSetWidth = 1 (this is truncated, not rounded)
			//     We then times that number (1) by the Bounds.Y (30) to get the Y coordinate (also the Top-most
			//      point of the Rectangle) = 30.
			int iconSetWidth = 68;
			// The integer % and / split the id into column and row. Id 67 gives column 67 and row
			// 0, so the rectangle is (2010, 0, 30, 30). Id 68 wraps to column 0 and row 1, giving
			// (0, 30, 30, 30). A negative id produces negative coordinates, because C# % and /
			// keep the sign.
			return new Rectangle(iconId % iconSetWidth * IconBounds.X, iconId / iconSetWidth * IconBounds.Y, IconBounds.X, IconBounds.Y);
		}

		/// <summary>
		/// Runs the base update, then makes sure the decoration emitters are visible whenever the
		/// main menu is the current program state.
		/// </summary>
		public override void update(GameTime gameTime)
		{
			// The base update runs before the visibility check, so the check sees emitter state as
			// the base update left it.
			base.update(gameTime);

			// The first entry of Decorator.DecoEmitterNames stands in for the whole group. If it
			// is hidden, all entries are assumed hidden, and the check expects the list to hold at
			// least one name.
			if (Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.MainMenu
			    && !Particles.getEmitter(Decorator.DecoEmitterNames[0]).Visible)
			{
				// Turns every listed decoration emitter visible again. After that, the check above
				// finds the first one visible and skips this call on later frames until something
				// hides it.
				toggleDecoEmitterVisibility(true);
			}
		}

		/// <summary>
		/// Sets Visible to the same value on every emitter named in Decorator.DecoEmitterNames.
		/// Emitters outside that list, such as Blood or Money, are left as they are.
		/// </summary>
		public void toggleDecoEmitterVisibility(bool visible)
		{
			foreach (ParticleEmitterName pEN in Decorator.DecoEmitterNames)
			{
				// The name is passed straight to Particles.getEmitter, so every listed name has to
				// be one of the emitters registered in initialize.
				Particles.getEmitter(pEN).Visible = visible;
			}
		}

		/// <summary>
		/// Pauses the decoration emitters only while the game is both paused and in the Playing
		/// state. In any other combination, including a pause in the main menu, they are set to
		/// unpaused. Each call recomputes this from GameStateManager, so it has to be called again
		/// after either value changes.
		/// </summary>
		public void setEmitterPause()
		{
			foreach (ParticleEmitterName pEN in Decorator.DecoEmitterNames)
			{
				// Every listed emitter gets the same Paused value, worked out from the same two
				// checks on each pass through the loop.
				Particles.getEmitter(pEN).Paused = (Manager.GameStateManager.Paused
				                                    && Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.Playing);
			}
		}

		/// <summary>
		/// When the shader option is off, queues a tinted colour overlay on the Shader layer as a
		/// substitute for the shader, then runs the base draw. When the option is on, only the base
		/// draw runs.
		/// </summary>
		public override void draw(GameTime gameTime)
		{
			// Manager2D.Opts.Shaders is read every frame, so switching the option takes effect on
			// the next draw call.
			if (!Manager2D.Opts.Shaders)
			{
				// Switches the Shader layer to additive blending, so the texture below adds its
				// colour to what has already been drawn instead of covering it.
				spriteBatchOperation(BlendState.Additive, (int) Layer.Shader);
				// Draws the shader_color texture at the origin, unrotated and unscaled. The float
				// tint (1, 0.6, 0.6, 1) becomes bytes (255, 153, 153, 255), which keeps red and
				// lowers green and blue before the colours are added.
				drawSpriteExt(Textures.get(TextureName.ShaderColor), Vector2.Zero, null, new Color(1f, 0.6f, 0.6f, 1f), 0f, Vector2.Zero, Vector2.One, SpriteEffects.None,
				              (int) Layer.Shader);
				// Restores NonPremultiplied blending on the Shader layer after the additive
				// overlay, so later draws on that layer use NonPremultiplied rather than additive
				// blending.
				spriteBatchOperation(BlendState.NonPremultiplied, (int) Layer.Shader);
			}

			// The base draw runs after the overlay calls above, so the overlay is already queued
			// on the Shader layer by the time the base draw handles the layers.
			base.draw(gameTime);
		}
	}
}
