/*
 * Builds and runs the map's fixed ambient dressing: looping animated sprites, a pot made of two
 * stacked sprites whose back sprite pulses in alpha, and particle emitters started at fixed map
 * points. All placement happens in the constructor, which also calls animate(0) on each sprite and
 * starts the emitters through Manager.DrawManager.Particles, so that manager must exist first.
 * After that, update advances the sprites and the pot's interpolation and writes the interpolated
 * value into potFade's alpha. draw renders the sprites, then potFade, then potOverlay.
 */
using System.Collections.Generic;
using LORDELOR.common;
using LORDELOR.agent.visual;
using LORDELOR.agent;
using static TheLootCastle.lib.managers.DrawManagerImpl;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TheLootCastle.lib.managers.map
{
	public class Decorator
	{
		/// <summary>
		/// Besides Block, Blood, Dust, Poison and Bubble, this holds all eight Deco* emitters,
		/// which are exactly the ones the constructor starts.
		/// </summary>
		public static ParticleEmitterName[] DecoEmitterNames = new ParticleEmitterName[]
		{
			ParticleEmitterName.Block,
			ParticleEmitterName.Blood,
			ParticleEmitterName.Dust,
			ParticleEmitterName.DecoBlueEmber,
			ParticleEmitterName.DecoBlueFire,
			ParticleEmitterName.DecoDust,
			ParticleEmitterName.DecoGreenFire,
			ParticleEmitterName.DecoGreenPot,
			ParticleEmitterName.DecoOutdoorFire,
			ParticleEmitterName.DecoPinkEmber,
			ParticleEmitterName.DecoYellowFire,
			ParticleEmitterName.Poison,
			ParticleEmitterName.Bubble
		};

		/// <summary>
		/// Filled only through generateDeco; the constructor casts every entry's VisualPart to
		/// VisualAnimated, so an entry built with a plain Visual would throw InvalidCastException.
		/// </summary>
		private List<Agent> decos;
		/// <summary>
		/// potFade and potOverlay share the 90x70 box at (138, 342). potFade shows the
		/// DecorationPot region starting at x 90 and gets its alpha from update. potOverlay shows
		/// the region starting at x 0 and is never recoloured here.
		/// </summary>
		private Agent potFade;
		private Agent potOverlay;
		/// <summary>
		/// Drives potFade's alpha; update restarts it each time IsEnded is true, so the fade
		/// repeats.
		/// </summary>
		private InterpolationStack potInterpolation;

		public Decorator()
		{
			decos = new List<Agent>();

			// In the six skull fires, the frame times differ only in how many leading 110s become
			// 115 (none for the first, five for the last). That gives cycle totals of 660, 665,
			// 670, 675, 680 and 685, so the flames don't stay in step.
			generateDeco(0f, 120f, 29, 56, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(29, 56), Util.Direction.Right, 7, new int[6]{ 110, 110, 110, 110, 110, 110 })},
				new Visual.BasicProperties(TextureName.DecorationSkullFires, Layer.Map_Decoration_0)));
			generateDeco(52f, 120f, 29, 56, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(29, 56), Util.Direction.Right, 7, new int[6] { 115, 110, 110, 110, 110, 110 } )},
				new Visual.BasicProperties(TextureName.DecorationSkullFires, Layer.Map_Decoration_0)));
			generateDeco(104f, 120f, 29, 56, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(29, 56), Util.Direction.Right, 7, new int[6] { 115, 115, 110, 110, 110, 110 } )},
				new Visual.BasicProperties(TextureName.DecorationSkullFires, Layer.Map_Decoration_0)));
			generateDeco(208f, 120f, 29, 56, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(29, 56), Util.Direction.Right, 7, new int[6] { 115, 115, 115, 110, 110, 110 } )},
				new Visual.BasicProperties(TextureName.DecorationSkullFires, Layer.Map_Decoration_0)));
			generateDeco(260f, 120f, 29, 56, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(29, 56), Util.Direction.Right, 7, new int[6] { 115, 115, 115, 115, 110, 110 } )},
				new Visual.BasicProperties(TextureName.DecorationSkullFires, Layer.Map_Decoration_0)));
			generateDeco(312f, 120f, 29, 56, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(29, 56), Util.Direction.Right, 7, new int[6] { 115, 115, 115, 115, 115, 110 } )},
				new Visual.BasicProperties(TextureName.DecorationSkullFires, Layer.Map_Decoration_0)));

			generateDeco(542f, 87f, 66, 92, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(66, 92), Util.Direction.Right, 6, new int[6] { 100, 100, 100, 100, 100, 100 } )},
				new Visual.BasicProperties(TextureName.DecorationBlueFires, Layer.Map_Decoration_1)));
			generateDeco(552f, 210f, 36, 24, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(36, 24), Util.Direction.Right, 5, new int[5] { 100, 100, 100, 100, 100 } )},
				new Visual.BasicProperties(TextureName.DecorationBlueEmbers, Layer.Map_Decoration_1)));
			generateDeco(558f, 375f, 45, 19, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(45, 19), Util.Direction.Right, 6, new int[6] { 100, 100, 100, 100, 100, 100 } )},
				new Visual.BasicProperties(TextureName.DecorationPinkEmbers, Layer.Map_Decoration_0)));
			generateDeco(458f, 371f, 30, 30, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(30, 30), Util.Direction.Right, 5, new int[5] { 100, 100, 100, 100, 100 } )},
				new Visual.BasicProperties(TextureName.DecorationLanterns, Layer.Map_Decoration_0)));
			generateDeco(628f, 364f, 30, 30, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(30, 30), Util.Direction.Right, 5, new int[5] { 100, 100, 100, 100, 100 } )},
				new Visual.BasicProperties(TextureName.DecorationLanterns, Layer.Map_Decoration_0)));
			// This hotplate's first frame is 218 rather than 200 (1018 against 1000 in total), and
			// the second throne fire below likewise uses 129 against 100.
			generateDeco(492f, 316f, 35, 19, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(35, 19), Util.Direction.Right, 5, new int[5] { 218, 200, 200, 200, 200 } )},
				new Visual.BasicProperties(TextureName.DecorationHotplates, Layer.Map_Decoration_0)));
			generateDeco(572f, 415f, 35, 19, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(35, 19), Util.Direction.Right, 5, new int[5] { 200, 200, 200, 200, 200 } )},
				new Visual.BasicProperties(TextureName.DecorationHotplates, Layer.Map_Decoration_0)));

			generateDeco(137f, 420f, 89, 35, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(89, 35), Util.Direction.Right, 5, new int[5] { 100, 100, 100, 100, 100 } )},
				new Visual.BasicProperties(TextureName.DecorationGreenFires, Layer.Map_Decoration_1)));
			// The pot agents use a static Visual, so they stay out of decos, which would fail the
			// animate(0) cast; update and draw handle them separately.
			potFade = new Agent("potFade", null, new Bodily(138f, 342f, 90, 70), null, null,
				new Visual(new Visual.BasicProperties(
				TextureName.DecorationPot, new Microsoft.Xna.Framework.Rectangle(90, 0, 90, 70), Layer.Map_Decoration_1)),
				null);
			potOverlay = new Agent("potOverlay", null, new Bodily(138f, 342f, 90, 70), null, null,
				new Visual(new Visual.BasicProperties(
				TextureName.DecorationPot, new Microsoft.Xna.Framework.Rectangle(0, 0, 90, 70), Layer.Map_Decoration_1)),
				null);
			potInterpolation = new InterpolationStack(1f, 0.01f, new float[] { 0.5f, 0.75f, 0.2f, 1f });

			generateDeco(178f, 585f, 70, 85, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(70, 85), Util.Direction.Right, 5, new int[5] { 100, 100, 100, 100, 100 } )},
				new Visual.BasicProperties(TextureName.DecorationBlood, Layer.Map_Decoration_0)));

			generateDeco(476f, 625f, 50, 50, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(50, 50), Util.Direction.Right, 6, new int[6] { 100, 100, 100, 100, 100, 100 } )},
				new Visual.BasicProperties(TextureName.DecorationThroneFires, Layer.Map_Decoration_1)));
			generateDeco(625f, 625f, 50, 50, new VisualAnimated(new Row[]{ new Row(
				Row.AnimationType.Looped, Point.Zero, new Point(50, 50), Util.Direction.Right, 6, new int[6] { 129, 100, 100, 100, 100, 100 } )},
				new Visual.BasicProperties(TextureName.DecorationThroneFires, Layer.Map_Decoration_1)));
            
			//INIT //START
			foreach(Agent deco in decos)
			{
				((VisualAnimated)deco.VisualPart).animate(0);
			}

			// The six outdoor-fire points sit 20 below and 11 to 15 to the right of the skull
			// fires' x origins (0 to 15, 52 to 65, 104 to 115, and so on). This class never stops
			// any emitter it starts.
			Manager.DrawManager.Particles.getEmitter(ParticleEmitterName.DecoOutdoorFire).startEmitting(new Vector2[6]
			{
				new Vector2(15f, 140f), new Vector2(65f, 140f), new Vector2(115f, 140f), new Vector2(220f, 140f), new Vector2(273f, 140f), new Vector2(325f, 140f)
			});
			// Each point is a throne fire's origin shifted by (+26, +30) and (+25, +30).
			Manager.DrawManager.Particles.getEmitter(ParticleEmitterName.DecoYellowFire).startEmitting(new Vector2[2]{
				new Vector2(502f, 655f), new Vector2(650f, 655f)
			});
			Manager.DrawManager.Particles.getEmitter(ParticleEmitterName.DecoBlueFire).startEmitting(
				new Vector2(575f, 120f)
				);
			Manager.DrawManager.Particles.getEmitter(ParticleEmitterName.DecoBlueEmber).startEmitting(new Vector2(570f, 225f));
			Manager.DrawManager.Particles.getEmitter(ParticleEmitterName.DecoPinkEmber).startEmitting(new Vector2(580f, 390f));
			Manager.DrawManager.Particles.getEmitter(ParticleEmitterName.DecoGreenFire).startEmitting(new Vector2[2]{
				new Vector2(165f, 450f), new Vector2(215f, 443f) 
			});
			Manager.DrawManager.Particles.getEmitter(ParticleEmitterName.DecoGreenPot).startEmitting(new Vector2(178f, 384f));
			Manager.DrawManager.Particles.getEmitter(ParticleEmitterName.DecoDust).startEmitting(new Vector2[5]{
				new Vector2(450f, 550f), new Vector2(515f, 590f), new Vector2(680f, 580f), new Vector2(690f, 680f), new Vector2(445f, 680f)
			});
		}

		/// <summary>
		/// Steps only the decorations, leaving the pot and its interpolation untouched.
		/// </summary>
		public void initDeco(GameTime gameTime)
		{
			foreach(Agent deco in decos)
			{
				deco.update(gameTime);
			}
		}

		public void update(GameTime gameTime)
		{
			foreach(Agent deco in decos)
			{
				deco.update(gameTime);
			}

			potFade.update(gameTime);
			potOverlay.update(gameTime);
			// The interpolation is stepped before Current is read below, so the alpha reflects
			// this frame.
			potInterpolation.update(gameTime);

			if(potInterpolation.IsEnded)
			{
				// Restarting as soon as IsEnded is reported keeps the pot pulsing; Current is read
				// only after the restart.
				potInterpolation.reset();
			}
			// R, G and B are copied from the current tint, and only the alpha comes from the
			// interpolation.
			potFade.VisualPart.TextureColor = new Color(potFade.VisualPart.TextureColor.R,
				potFade.VisualPart.TextureColor.G, potFade.VisualPart.TextureColor.B, potInterpolation.Current);
		}

		public void draw(GameTime gameTime)
		{
			foreach(Agent deco in decos)
			{
				deco.doDraw(gameTime);
			}
			potFade.doDraw(gameTime);
			potOverlay.doDraw(gameTime);
		}

		/// <summary>
		/// Every decoration agent gets the same name, a body box at (x, y), and null for its other
		/// parts.
		/// </summary>
		private void generateDeco(float x, float y, int width, int height, Visual visual)
		{
			decos.Add(new Agent("decoBlueFire", null, new Bodily(x, y, width, height),
				null, null, visual, null));
		}
	}
}
